using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.ReportTemplates
{
    /// <summary>
    /// Geodatabase helpers for data element dialogs.
    /// </summary>
    public interface IDEGdbUtilities
    {
        string GetFieldTypeDescription(esriFieldType fieldType);
    }
}
