using System;
using System.Linq;
using BADatasetsManagerLib;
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

        /// <summary>A signed-in session whose online reports service and data set are the stand-in's.</summary>
        public static OnlineSession ReportsSession()
        {
            var session = new OnlineSession();
            session.Set("OnlineTasksURL", OnlineSession.Server.Url);
            session.Set("DefaultOnlineDatasetID", StdGeographiesService.DatasetID);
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

    /// <summary>
    /// The host's part at a new start, made in an application domain of its own: statics of the
    /// library (its debug log's options among them) begin anew there.
    /// </summary>
    public class FreshStart : MarshalByRefObject
    {
        /// <summary>Enriches squares (x, y, size) as features of the data collection; the number of results.</summary>
        public int Enrich(double[][] squares)
        {
            IFeatureClass fc = EnrichmentData.Polygons(squares.Select(s => (IGeometry)EnrichmentData.Square(s[0], s[1], s[2])).ToArray());
            IArray wanted = new ArrayClass();
            wanted.Add(EnrichmentData.Var("KeyFacts", "TOTPOP_CY"));
            return ((BADataCollectionCalcResults)new GEClient.GEDataCollection().CalculateFeatures(fc.Search(null, false), wanted, null, null)).Count;
        }
    }

    /// <summary>
    /// A data set that the dataset manager lists and the session makes current, whose standard
    /// geography task has the levels st (units sorted by co) and di (by st), and di in the branch
    /// Admin; unlisted on dispose, with the caches of data set facts put back.
    /// </summary>
    sealed class StdGeoDataset : IDisposable
    {
        readonly DSDataset m_dataset = new DSDataset { ID = "G6_" + Guid.NewGuid().ToString("N") };
        readonly bool m_notAvailable = DatasetUtilities.bDatasetNotAvailable;

        public StdGeoDataset(OnlineSession session)
        {
            var tables = new DSArrayProperty { Name = "GeographyUnitTables" };
            tables.Add(Property("LevelID", "st", "SortedByLevelID", "co", "GeographyUnitTableID", "st_by_co"));
            tables.Add(Property("LevelID", "di", "SortedByLevelID", "st", "GeographyUnitTableID", "di_by_st"));
            DSComplexProperty step = Property("GeographyUnitTableID", "st_by_co"), admin = Property("BranchID", "Admin");
            step.ComplexProperties.Add(Property("GeographyUnitTableID", "di_by_st"));
            admin.ComplexProperties.Add(step);
            DSComplexProperty layer = Property("LevelID", "di", "IsWholeCountry", "false");
            layer.ArrayProperties.Add(new DSArrayProperty { Name = "GeographyTreeBranches" });
            layer.ArrayProperties[0].Add(admin);
            var task = new DSTask { ID = "GeographyLevelCategory.StandartGeographyTA" };
            task.ArrayProperties.Add(tables);
            task.ArrayProperties.Add(new DSArrayProperty { Name = "GeographyLevelLayers" });
            task.ArrayProperties[1].Add(layer);
            var category = new DSTask { ID = "GeographyLevelCategory" };
            category.SubTasks.Add(task);
            m_dataset.Tasks.Add(category);
            DSManagerFactoryClass.Datasets.Add(m_dataset);
            session.Set("Default Dataset ID", m_dataset.ID);
            DatasetUtilities.bDatasetNotAvailable = false;
            GeoLevelBranchesInfo.geoLevelIDToInfo_ = null;
        }

        static DSComplexProperty Property(params string[] namesAndValues)
        {
            var property = new DSComplexProperty();
            for (int i = 0; i < namesAndValues.Length; i += 2)
                property.SimpleProperties.Add(namesAndValues[i], namesAndValues[i + 1]);
            return property;
        }

        public void Dispose()
        {
            DSManagerFactoryClass.Datasets.Remove(m_dataset);
            GeoLevelBranchesInfo.geoLevelIDToInfo_ = null;
            DatasetUtilities.bDatasetNotAvailable = m_notAvailable;
        }
    }
}
