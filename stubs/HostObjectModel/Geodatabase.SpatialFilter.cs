// Stand-in for the GIS host's spatial filter and geographic dataset interfaces
// (ESRI.ArcGIS.Geodatabase), which can't be had here: a spatial filter keeps its where clause, fields,
// geometry and relation; applying it to data is the in-memory geodatabase's search.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriSpatialRelEnum
    {
        esriSpatialRelIntersects,
        esriSpatialRelContains,
    }

    /// <summary>A query filter that also selects by geometry.</summary>
    public interface ISpatialFilter : IQueryFilter
    {
        IGeometry Geometry { get; set; }
        string GeometryField { get; set; }
        esriSpatialRelEnum SpatialRel { get; set; }
    }

    public class SpatialFilter : QueryFilter, ISpatialFilter
    {
        public IGeometry Geometry { get; set; }
        public string GeometryField { get; set; }
        public esriSpatialRelEnum SpatialRel { get; set; }

        /// <summary>A copy with a copy of the geometry.</summary>
        public override object Clone()
        {
            SpatialFilter copy = (SpatialFilter)base.Clone();
            IClone geometry = Geometry as IClone;
            if (geometry != null)
                copy.Geometry = (IGeometry)geometry.Clone();
            return copy;
        }
    }

    public class SpatialFilterClass : SpatialFilter
    {
    }

    public interface IGeoDataset
    {
        ISpatialReference SpatialReference { get; }
    }
}
