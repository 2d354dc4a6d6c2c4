// Stand-in for the GIS host's ESRI.ArcGIS.Carto namespace (layers, maps, layer files, map
// documents), which can't be had here. Maps and group layers hold their layers; drawing and
// reading map documents are the host's work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Carto
{
    public interface ILayer
    {
        string Name { get; set; }
    }

    public interface ICompositeLayer
    {
        int Count { get; }
        ILayer get_Layer(int index);
    }

    /// <summary>The interface id is the one the files pass to IMap.get_Layers to find group layers.</summary>
    [Guid("EDAD6644-1810-11D1-86AE-0000F8751720")]
    public interface IGroupLayer
    {
        void Delete(ILayer layer);
    }

    public interface GroupLayer : IGroupLayer
    {
    }

    public interface ILayerExtensions
    {
        int ExtensionCount { get; }
        object get_Extension(int index);
        void AddExtension(object extension);
    }

    public interface ILayerEffects
    {
        int Transparency { get; set; }
    }

    public interface IFeatureSelection
    {
        ISelectionSet SelectionSet { get; }
    }

    /// <summary>A layer made of the layers added to it, in order.</summary>
    public class GroupLayerClass : GroupLayer, ILayer, ICompositeLayer, ILayerExtensions
    {
        private readonly List<ILayer> m_layers = new List<ILayer>();
        private readonly List<object> m_extensions = new List<object>();

        public string Name { get; set; }

        public int Count
        {
            get { return m_layers.Count; }
        }

        public ILayer get_Layer(int index)
        {
            return m_layers[index];
        }

        public void Add(ILayer layer)
        {
            m_layers.Add(layer);
        }

        public void Delete(ILayer layer)
        {
            m_layers.Remove(layer);
        }

        public int ExtensionCount
        {
            get { return m_extensions.Count; }
        }

        public object get_Extension(int index)
        {
            return m_extensions[index];
        }

        public void AddExtension(object extension)
        {
            m_extensions.Add(extension);
        }
    }

    public interface IMap
    {
        int LayerCount { get; }
        void AddLayer(ILayer layer);
        IEnumLayer get_Layers(UID uid, bool recursive);
        ISpatialReference SpatialReference { get; set; }
        esriUnits MapUnits { get; set; }
        esriUnits DistanceUnits { get; set; }
        double ComputeDistance(IPoint point1, IPoint point2);
    }

    /// <summary>A map holding its layers, with the units it measures distances in.</summary>
    public class MapClass : IMap
    {
        private const double EarthRadiusMeters = 6371008.8;

        private readonly List<ILayer> m_layers = new List<ILayer>();

        public ISpatialReference SpatialReference { get; set; }
        public esriUnits MapUnits { get; set; }
        public esriUnits DistanceUnits { get; set; }

        public int LayerCount
        {
            get { return m_layers.Count; }
        }

        public void AddLayer(ILayer layer)
        {
            m_layers.Add(layer);
        }

        /// <summary>
        /// Walks the layers in order, into group layers when recursive. A uid keeps only the layers
        /// whose class implements an interface of that id; a null uid keeps every layer.
        /// </summary>
        public IEnumLayer get_Layers(UID uid, bool recursive)
        {
            Guid? id = uid == null ? (Guid?)null : new Guid(uid.Value);
            var found = new List<ILayer>();
            Collect(m_layers, recursive, found);
            return new EnumLayer(found.Where(layer => id == null || layer.GetType().GetInterfaces().Any(i => i.GUID == id)).ToList());
        }

        /// <summary>
        /// The distance between two points given in the map units, in the distance units. Points
        /// in decimal degrees are measured along a great circle of a spherical earth.
        /// </summary>
        public double ComputeDistance(IPoint point1, IPoint point2)
        {
            double meters;
            if (MapUnits == esriUnits.esriDecimalDegrees)
            {
                double lat1 = point1.Y * Math.PI / 180, lat2 = point2.Y * Math.PI / 180;
                double dLat = lat2 - lat1, dLon = (point2.X - point1.X) * Math.PI / 180;
                double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
                meters = 2 * EarthRadiusMeters * Math.Asin(Math.Min(1, Math.Sqrt(a)));
            }
            else
            {
                double dx = point2.X - point1.X, dy = point2.Y - point1.Y;
                meters = Math.Sqrt(dx * dx + dy * dy) * MetersPerUnit(MapUnits);
            }
            return meters / MetersPerUnit(DistanceUnits);
        }

        private static double MetersPerUnit(esriUnits units)
        {
            switch (units)
            {
                case esriUnits.esriMeters: return 1;
                case esriUnits.esriKilometers: return 1000;
                case esriUnits.esriDecimeters: return 0.1;
                case esriUnits.esriCentimeters: return 0.01;
                case esriUnits.esriMillimeters: return 0.001;
                case esriUnits.esriMiles: return 1609.344;
                case esriUnits.esriNauticalMiles: return 1852;
                case esriUnits.esriYards: return 0.9144;
                case esriUnits.esriFeet: return 0.3048;
                default: throw new ArgumentException("No linear length for units " + units + ".");
            }
        }

        private static void Collect(IEnumerable<ILayer> layers, bool recursive, List<ILayer> found)
        {
            foreach (ILayer layer in layers)
            {
                found.Add(layer);
                var composite = layer as ICompositeLayer;
                if (recursive && composite != null)
                {
                    Collect(Enumerable.Range(0, composite.Count).Select(composite.get_Layer), true, found);
                }
            }
        }

        private class EnumLayer : IEnumLayer
        {
            private readonly List<ILayer> m_layers;
            private int m_next;

            public EnumLayer(List<ILayer> layers)
            {
                m_layers = layers;
            }

            public ILayer Next()
            {
                return m_next < m_layers.Count ? m_layers[m_next++] : null;
            }

            public void Reset()
            {
                m_next = 0;
            }
        }
    }

    public interface IMaps
    {
        int Count { get; }
        IMap this[int index] { get; }
    }

    public interface IMapReader
    {
        void Open(string path);
        int MapCount { get; }
        IMap get_Map(int index);
    }

    /// <summary>
    /// Reading the maps of a map document is the host's work: an opened document shows no maps
    /// here, which callers take as a document without a map.
    /// </summary>
    public class MapReaderClass : IMapReader
    {
        public void Open(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("No map document at " + path, path);
            }
        }

        public int MapCount
        {
            get { return 0; }
        }

        public IMap get_Map(int index)
        {
            throw new ArgumentOutOfRangeException("index");
        }
    }

    public interface ILayerFile
    {
        void New(string path);
        void Open(string path);
        ILayer Layer { get; }
        void ReplaceContents(ILayer layer);
        void SaveAs(string path);
        void Close();
    }

    /// <summary>
    /// Saving writes the layer's name to the file and keeps the layer, by full path, for this
    /// process; opening gives back the layer last saved to that path here. Reading a layer file
    /// written elsewhere is the host's work.
    /// </summary>
    public class LayerFileClass : ILayerFile
    {
        private static readonly Dictionary<string, ILayer> s_saved = new Dictionary<string, ILayer>(StringComparer.OrdinalIgnoreCase);

        public ILayer Layer { get; private set; }

        public void New(string path)
        {
            Layer = null;
        }

        public void Open(string path)
        {
            ILayer layer;
            lock (s_saved)
            {
                if (!File.Exists(path) || !s_saved.TryGetValue(Path.GetFullPath(path), out layer))
                {
                    throw new FileNotFoundException("No layer file saved at " + path, path);
                }
            }
            Layer = layer;
        }

        public void ReplaceContents(ILayer layer)
        {
            Layer = layer;
        }

        public void SaveAs(string path)
        {
            File.WriteAllText(path, Layer == null ? "" : Layer.Name);
            lock (s_saved)
            {
                s_saved[Path.GetFullPath(path)] = Layer;
            }
        }

        public void Close()
        {
        }
    }

    /// <summary>The host's view of a document; drawing into it is the host's work.</summary>
    public interface IActiveView
    {
        IEnvelope Extent { get; set; }
        IMap FocusMap { get; }
        void Output(int hDC, int dpi, ref tagRECT pixelBounds, object visibleBounds, object trackCancel);
    }

    public interface IPageLayout
    {
    }

    public interface IDELayer
    {
    }

    public interface IRecordSet
    {
        ITable Table { get; }
    }

    public interface IMdElement
    {
        IEnumMdElement GetDependents(esriMdDirection direction, esriMdConnectionType connectionType);
    }

    public interface IMdProcess
    {
        IGPTool Tool { get; }
    }

    public interface IMdVariable
    {
    }

    public enum esriMdDirection
    {
        esriMdDirectionForward,
    }

    public enum esriMdConnectionType
    {
        esriMdCTModelContainsVariable,
    }

    public interface IWGS84CirclesBuilder
    {
        IPolygon BuildCircleWOCaching(IPoint center, double radius);
    }

    /// <summary>
    /// Builds a circle of the radius in metres around a point in decimal degrees, as a ring of 72
    /// points on a spherical earth.
    /// </summary>
    public class WGS84CirclesBuilderClass : IWGS84CirclesBuilder
    {
        private const double EarthRadiusMeters = 6371008.8;

        public IPolygon BuildCircleWOCaching(IPoint center, double radius)
        {
            IPolygon circle = new PolygonClass() as IPolygon;
            var points = circle as IPointCollection;
            double lat = center.Y * Math.PI / 180, lon = center.X * Math.PI / 180, d = radius / EarthRadiusMeters;
            object missing = Type.Missing;
            for (int i = 0; i <= 72; i++)
            {
                double bearing = i % 72 * 5 * Math.PI / 180;
                double lat2 = Math.Asin(Math.Sin(lat) * Math.Cos(d) + Math.Cos(lat) * Math.Sin(d) * Math.Cos(bearing));
                double lon2 = lon + Math.Atan2(Math.Sin(bearing) * Math.Sin(d) * Math.Cos(lat), Math.Cos(d) - Math.Sin(lat) * Math.Sin(lat2));
                IPoint point = new PointClass() as IPoint;
                point.PutCoords(lon2 * 180 / Math.PI, lat2 * 180 / Math.PI);
                points.AddPoint(point, ref missing, ref missing);
            }
            circle.SpatialReference = center.SpatialReference;
            return circle;
        }
    }
}
