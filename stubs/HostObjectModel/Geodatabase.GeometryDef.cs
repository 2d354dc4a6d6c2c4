// Stand-in for the GIS host's geometry definition of a shape field (ESRI.ArcGIS.Geodatabase), which
// can't be had here: it keeps what is set on it.
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// Unlike the host's IGeometryDef, which also reads HasM, HasZ, AvgNumPoints, GridCount and
    /// GridSize, this stub's interface gives only the geometry type and spatial reference.
    /// </summary>
    public interface IGeometryDef
    {
        esriGeometryType GeometryType { get; }
        ISpatialReference SpatialReference { get; }
    }

    public interface IGeometryDefEdit : IGeometryDef
    {
        esriGeometryType GeometryType_2 { set; }
        new ISpatialReference SpatialReference { get; set; }
        ISpatialReference SpatialReference_2 { set; }
        bool HasM_2 { set; }
        bool HasZ_2 { set; }
        int AvgNumPoints_2 { set; }
        int GridCount_2 { set; }
        void set_GridSize(int Index, double size);
    }

    public class GeometryDefClass : IGeometryDefEdit
    {
        private double[] gridSizes = new double[0];

        public esriGeometryType GeometryType { get; private set; }
        public ISpatialReference SpatialReference { get; set; }
        public bool HasM { get; private set; }
        public bool HasZ { get; private set; }
        public int AvgNumPoints { get; private set; }
        public int GridCount { get { return gridSizes.Length; } }

        public esriGeometryType GeometryType_2 { set { GeometryType = value; } }
        public ISpatialReference SpatialReference_2 { set { SpatialReference = value; } }
        public bool HasM_2 { set { HasM = value; } }
        public bool HasZ_2 { set { HasZ = value; } }
        public int AvgNumPoints_2 { set { AvgNumPoints = value; } }
        public int GridCount_2 { set { System.Array.Resize(ref gridSizes, value); } }

        public double get_GridSize(int Index)
        {
            return gridSizes[Index];
        }

        public void set_GridSize(int Index, double size)
        {
            gridSizes[Index] = size;
        }
    }
}
