// Stand-in for the GIS host's row buffer interface (ESRI.ArcGIS.Geodatabase), which can't be had
// here; the in-memory geodatabase's tables create and insert the buffers.

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>The field values of a row that is being built.</summary>
    public interface IRowBuffer
    {
        object get_Value(int Index);
        void set_Value(int Index, object Value);
    }
}
