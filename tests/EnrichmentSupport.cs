using System;
using System.Linq;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using OnlineServices;

namespace dalraRa.Common.Tests
{
    static class EnrichmentData
    {
        public static GeoenrichmentService Service { get { return OnlineSession.Server.Service<GeoenrichmentService>(); } }

        /// <summary>A signed-in session whose default enrichment country is the one given ("" for the whole world).</summary>
        public static OnlineSession Session(string country = "US")
        {
            var session = new OnlineSession();
            session.Set("DefaultGeoenrichmentCountry", country);
            return session;
        }

        public static Variable Var(string collection, string name)
        {
            return new Variable(name, name, collection) { DataCollection = collection };
        }

        /// <summary>A square of longitude/latitude with its south-west corner at (x, y).</summary>
        public static IPolygon Square(double x, double y, double size)
        {
            var polygon = new PolygonClass { SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem(4326) };
            object missing = Type.Missing;
            foreach (double[] p in Corners(x, y, size))
                polygon.AddPoint(new PointClass { X = p[0], Y = p[1] }, ref missing, ref missing);
            return polygon;
        }

        public static double[][] Corners(double x, double y, double size)
        {
            return new[] { new[] { x, y }, new[] { x, y + size }, new[] { x + size, y + size }, new[] { x + size, y }, new[] { x, y } };
        }

        /// <summary>The area in square kilometres of a rectangle of longitude/latitude.</summary>
        public static double Area(double xMin, double yMin, double xMax, double yMax)
        {
            return GeoenrichmentService.AreaKm2(new[] { new[] { new[] { xMin, yMin }, new[] { xMin, yMax }, new[] { xMax, yMax }, new[] { xMax, yMin } } });
        }

        /// <summary>What the service gives for a count variable of a square.</summary>
        public static double Count(string country, string variable, double x, double y, double size)
        {
            return Math.Round(Service.Density(country, variable) * Area(x, y, x + size, y + size));
        }

        /// <summary>A polygon feature class of a new in-memory workspace, one feature per shape.</summary>
        public static IFeatureClass Polygons(params IGeometry[] shapes)
        {
            return Areas(shapes.Select(shape => new object[] { shape }).ToArray());
        }

        /// <summary>Polygon features of the values (Shape, AREA, NAME, STORE, ADDR) of each row.</summary>
        public static IFeatureClass Areas(params object[][] rows)
        {
            var ws = (IFeatureWorkspace)new FileGDBWorkspaceFactoryClass().OpenFromFile("g6_" + Guid.NewGuid().ToString("N") + ".gdb", 0);
            var fields = new FieldsClass();
            fields.AddField(new FieldClass { Name = "OBJECTID", Type = esriFieldType.esriFieldTypeOID });
            fields.AddField(new FieldClass { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry, GeometryDef = new GeometryDefClass { GeometryType_2 = esriGeometryType.esriGeometryPolygon } });
            foreach (string name in new[] { "AREA", "NAME", "STORE", "ADDR" })
                fields.AddField(new FieldClass { Name = name, Type = name == "STORE" ? esriFieldType.esriFieldTypeInteger : esriFieldType.esriFieldTypeString, Length = 50 });
            IFeatureClass fc = ws.CreateFeatureClass("areas", fields, new UIDClass(), null, esriFeatureType.esriFTSimple, "Shape", "");
            foreach (object[] row in rows)
            {
                IFeature feature = fc.CreateFeature();
                feature.Shape = (IGeometry)row[0];
                for (int i = 1; i < row.Length; i++)
                    feature.set_Value(i + 1, row[i]);
                feature.Store();
            }
            return fc;
        }
    }
}
