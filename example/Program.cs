/*
 * Runs the library end to end on data made here. It writes chart preferences to XML in the temp
 * folder, reads them back, and prints them. It builds a file geodatabase with four point stores
 * and copies the ones with the highest sales into an in-memory feature class. It then starts a
 * local online server and writes sign-in settings to the global properties. With those in place it
 * solves drive-time areas, and afterwards it puts the earlier property values back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using dalraRa.Common;
using dalraRa.Common.GEClient;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using OnlineServices;

namespace Example
{
    /// <summary>
    /// Does the host's part: creates the library's classes as the GIS host would and runs a few jobs
    /// on data made here, online ones against the local stand-in of the online services.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            // Chart preferences written to and read back from XML.
            var prefs = new ChartPreferences { ShowLabels = true };
            // Index 1 is the second trend line, so the read-back check below asks
            // IsTrendLineShow(1).
            prefs.ShowTrendLine(1, true);
            string file = prefs.SerializeToXml(Path.Combine(Path.GetTempPath(), ChartPreferences.DefaultFileName));
            ChartPreferences read = ChartPreferences.DeserializeFromXml(file);
            Console.WriteLine("Chart preferences in {0}: labels {1}, {2} trend lines, second shown {3}",
                file, read.ShowLabels, read.TrendLinesCount, read.IsTrendLineShow(1));

            // A feature class of stores in a new geodatabase, and a copy of the big ones.
            string gdb = Path.Combine(Path.GetTempPath(), "example_" + Guid.NewGuid().ToString("N") + ".gdb");
            // The GUID in the folder name gives each run a fresh geodatabase, so earlier runs
            // can't clash with it.
            IWorkspace workspace = DBUtilities.CreateWorkspace(gdb, DBUtilities.WorkspaceType.FileBasedGeodatabase);
            IFeatureClass stores = DBUtilities.CreateFeatureClass((IFeatureWorkspace)workspace, "stores", StoreFields(), out _);
            int sales = stores.FindField("SALES");
            // Sales come out as 250, 500, 750 and 1000, at x 1000 to 4000 in Web Mercator metres.
            for (int i = 1; i <= 4; i++)
            {
                IFeature store = stores.CreateFeature();
                store.Shape = new PointClass { X = i * 1000, Y = 0 };
                store.set_Value(sales, i * 250.0);
                store.Store();
            }
            // The strict "> 500" filter passes only the 750 and 1000 stores, so the copy should
            // count 2 of 4.
            IFeatureClass big = InMemoryFeatureClass.Fill(stores, stores.Search(new QueryFilterClass { WhereClause = "SALES > 500" }, false), new[] { "SALES" });
            Console.WriteLine("Stores: {0}, with sales over 500: {1}", stores.FeatureCount(null), big.FeatureCount(null));

            // Online: sign in to the local portal through the settings, then solve drive-time areas.
            var saved = new Dictionary<string, object>();
            using (OnlineServer server = new OnlineServer().Start())
            {
                server.Service<PortalService>().AddUser("analyst", "pw-analyst", "2");
                // Accepts a server certificate only when its hash matches the local server's
                // certificate; the callback applies to the whole process.
                ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) => cert.GetCertHashString() == server.Certificate.GetCertHashString();
                // A null AGO_Token clears any token already stored, so the sign-in uses the user
                // and password set here.
                foreach (var setting in new Dictionary<string, object> { { "AGO_IsSignedInExternally", "True" }, { "AGO_Portal", server.Url }, { "AGO_User", "analyst" }, { "AGO_Password", "pw-analyst" }, { "AGO_Token", null } })
                {
                    // Keeps each old value before overwriting it, so the finally block can restore
                    // the host's settings.
                    saved[setting.Key] = BARegistryUtilities.GetGlobalProperty(setting.Key);
                    BARegistryUtilities.SetGlobalProperty(setting.Key, setting.Value);
                }
                try
                {
                    Console.WriteLine("Signed in to {0} as {1}", AGOUtilities.Portal, AGOUtilities.AGOUserName);
                    // Two radii around one facility at the Web Mercator origin should give two
                    // result polygons.
                    var solver = new AGOServiceAreaSolver { Radii = new double[] { 5, 10 }, Facilities = new object[] { new PointClass { X = 0, Y = 0, SpatialReference = new SpatialReferenceEnvironmentClass().CreateSpatialReference(3857) } } };
                    solver.Solve();
                    // Each result must be a polygon, or the cast throws InvalidCastException.
                    foreach (IPolygon area in ((IGeometry[])solver.ResultServiceAreas).Cast<IPolygon>())
                        Console.WriteLine("Drive-time area {0:0} m across", area.Envelope.Height);
                }
                finally
                {
                    // Runs even when Solve throws, so the real sign-in settings always come back.
                    foreach (var setting in saved)
                        BARegistryUtilities.SetGlobalProperty(setting.Key, setting.Value);
                }
            }
        }

        /// <summary>
        /// Gives a point Shape field in spatial reference 3857 and a double SALES field, which Main
        /// looks up by name.
        /// </summary>
        static IFields StoreFields()
        {
            IFieldsEdit fields = new FieldsClass();
            IGeometryDefEdit shape = new GeometryDefClass();
            shape.GeometryType_2 = esriGeometryType.esriGeometryPoint;
            shape.SpatialReference_2 = new SpatialReferenceEnvironmentClass().CreateSpatialReference(3857);
            fields.AddField(new FieldClass { Name_2 = "Shape", Type_2 = esriFieldType.esriFieldTypeGeometry, GeometryDef_2 = shape });
            fields.AddField(new FieldClass { Name_2 = "SALES", Type_2 = esriFieldType.esriFieldTypeDouble });
            return fields;
        }
    }
}
