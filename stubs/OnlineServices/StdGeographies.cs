// Stand-in for the standard geography part of the online reports service (rest/report/*, on the
// host of the OnlineTasksURL setting): the level tree of a data set, and searches of its geography
// units by level, tree branch, name and extent. It holds one data set: levels with the branches
// (chains of levels from the whole country down) they sit in, and units with their parent unit in
// each branch and their extent in longitude/latitude.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace OnlineServices
{
    public class StdGeographiesService : IOnlineService
    {
        public const string DatasetID = "DEU_2024";

        /// <summary>Branches: their caption and their levels from the whole country (depth 0) down.</summary>
        private readonly Dictionary<string, Tuple<string, string[]>> m_branches = new Dictionary<string, Tuple<string, string[]>>
        {
            { "Admin", Tuple.Create("Administrative", new[] { "co", "st", "di", "pc" }) },
            { "Postal", Tuple.Create("Postal", new[] { "co", "pa", "pc" }) },
        };

        private readonly Dictionary<string, string> m_levels = new Dictionary<string, string>
        {
            { "co", "Country" }, { "st", "States" }, { "di", "Districts" }, { "pa", "Postal regions" }, { "pc", "Postcodes" },
        };

        /// <summary>Units: level, ID, name, extent, and the parent ID in each branch ("Admin:08").</summary>
        private readonly object[][] m_units =
        {
            new object[] { "co", "d", "Germany", new[] { 5.9, 47.3, 15.0, 55.1 } },
            new object[] { "st", "08", "Baden-Wuerttemberg", new[] { 7.5, 47.5, 10.5, 49.8 }, "Admin:d" },
            new object[] { "st", "09", "Bayern", new[] { 9.0, 47.3, 13.8, 50.6 }, "Admin:d" },
            new object[] { "di", "08111", "Stuttgart", new[] { 9.0, 48.7, 9.3, 48.9 }, "Admin:08" },
            new object[] { "di", "09162", "Muenchen", new[] { 11.4, 48.0, 11.7, 48.3 }, "Admin:09" },
            new object[] { "pa", "7", "Postal region 7", new[] { 8.0, 48.0, 10.0, 49.5 }, "Postal:d" },
            new object[] { "pa", "8", "Postal region 8", new[] { 10.5, 47.5, 12.5, 48.8 }, "Postal:d" },
            new object[] { "pc", "70173", "Stuttgart-Mitte", new[] { 9.16, 48.77, 9.19, 48.79 }, "Admin:08111", "Postal:7" },
            new object[] { "pc", "80331", "Muenchen-Altstadt", new[] { 11.56, 48.13, 11.59, 48.15 }, "Admin:09162", "Postal:8" },
        };

        public void Register(OnlineServer server)
        {
            PortalService portal = server.Service<PortalService>();
            Action<string, Func<OnlineRequest, object>> map = (name, handler) => server.Map("POST", "/rest/report/" + name, request =>
                portal.UserOf(request["token"], null) == null ? OnlineServer.Error(498, "Invalid token.")
                : name != "GetStandardGeographyLevels" && request["DatasetID"] != DatasetID ? OnlineServer.Error(400, "Unknown data set: " + request["DatasetID"])
                : handler(request));
            map("GetStandardGeographyLevels", request => new { Result = m_levels.Select(l => new { ID = l.Key, Name = l.Value }) });
            map("StdGeographiesTree", request => Results(new { StdGeoLevelsHierarchy = new { Level = m_levels.Select(l => Level(l.Key, l.Value)) } }));
            // The units of the level below the given depth of a branch whose parents are at that depth and match the criteria.
            map("StdGeographiesFromTree", request =>
            {
                string[] chain = m_branches[request["BranchID"]].Item2;
                int depth = int.Parse(request["Depth"]);
                var parents = new HashSet<object>(Units(chain[depth], request["Criterion"], request["IDCriterion"]).Select(u => request["BranchID"] + ":" + u[1]));
                return Features(Units(chain[depth + 1], null, null).Where(u => u.Skip(4).Any(parents.Contains)));
            });
            // The levels (as features) holding units that match the search.
            map("StdGeographiesList", request =>
                Features(m_levels.Where(l => Units(l.Key, request["SearchString"], null).Any()).Select(l => new object[] { l.Key, l.Key, l.Value })));
            map("StdGeographiesByAttributes", request => Features(Units(request["GeoLevelID"], request["SearchString"], null)));
            map("StdGeographiesFromExtent", request =>
            {
                double[][] points = new JavaScriptSerializer().Deserialize<Extent>(request["AnalysisExtent"]).rings.SelectMany(r => r).ToArray();
                double[] box = { points.Min(p => p[0]), points.Min(p => p[1]), points.Max(p => p[0]), points.Max(p => p[1]) };
                return Features(Units(request["GeoLevelID"], null, null).Where(u =>
                {
                    double[] b = (double[])u[3];
                    return b[0] <= box[2] && b[2] >= box[0] && b[1] <= box[3] && b[3] >= box[1];
                }));
            });
        }

        private object Level(string id, string caption)
        {
            var branches = m_branches.Where(b => Array.IndexOf(b.Value.Item2, id) > 0)
                .Select(b => new { ID = b.Key, Caption = b.Value.Item1, Depth = Array.IndexOf(b.Value.Item2, id) }).ToArray();
            var level = new Dictionary<string, object> { { "ID", id }, { "Caption", caption } };
            // A level in one branch names it as an object, in several as an array.
            if (branches.Length > 0)
                level["Branch"] = branches.Length == 1 ? (object)branches[0] : branches;
            return level;
        }

        /// <summary>Units of the level whose name begins with one of the comma-separated names, or whose ID is one of the IDs.</summary>
        private IEnumerable<object[]> Units(string level, string names, string ids)
        {
            string[] prefixes = (names ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] idList = (ids ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return m_units.Where(u => (string)u[0] == level && (prefixes.Length + idList.Length == 0
                || prefixes.Any(p => ((string)u[2]).StartsWith(p.Trim(), StringComparison.OrdinalIgnoreCase)) || idList.Contains((string)u[1])));
        }

        private class Extent
        {
            public double[][][] rings = null;
        }

        private static object Features(IEnumerable<object[]> units)
        {
            return Results(new { Feature = units.Select(u => new { FeatureID = u[1], FeatureName = u[2] }) });
        }

        private static object Results(object result)
        {
            return new { results = new[] { result } };
        }
    }
}
