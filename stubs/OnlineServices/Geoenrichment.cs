// Stand-in for the geoenrichment service, the portal's helper service "geoenrichment" (served
// under /geoenrichment): countries, service limits, data collections, standard geography levels and
// enrich. It holds a small table per country: an extent, hierarchies of levels, data collections
// whose count variables have a density per square kilometre (rates are ratios of two counts), and
// standard geography units as rectangles in longitude/latitude. Enrich computes every value from
// the study area it is sent: its area on the sphere times the density.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace OnlineServices
{
    public class GeoenrichmentService : IOnlineService
    {
        public const double EarthRadiusKm = 6371.0088;

        /// <summary>The share of the straight-line reach that a trip on roads covers, and the speed on roads.</summary>
        public const double RoadFactor = 0.7, RoadKmPerMinute = 1.0;

        public readonly int MaxStudyAreas = 100, OptimalBatch = 50;

        private readonly List<Country> m_countries = new List<Country>
        {
            new Country("US", "United States", new[] { -125.0, 24, -66, 50 })
            {
                Hierarchies =
                {
                    { "main", new[] { "USA_2024" }, new[] { "US.WholeUSA", "US.States", "US.Counties" } },
                    { "census", new[] { "USA_ACS_2022" }, new[] { "US.WholeUSA", "US.States" } },
                },
                Collections =
                {
                    new Collection("KeyFacts", "Key facts") { { "TOTPOP_CY", 40 }, { "TOTHH_CY", 16 }, { "AVGHHSZ_CY", "TOTPOP_CY/TOTHH_CY" }, { "POPDENS_CY", "TOTPOP_CY/", true } },
                    new Collection("Age", "Age") { { "TOTPOP_CY", 40 }, { "POP65_CY", 6 } },
                },
                Units =
                {
                    { "US.WholeUSA", "01", "United States", -125.0, 24, -66, 50 },
                    { "US.States", "04", "Arizona", -114.8, 31.3, -109.0, 37.0 },
                    { "US.States", "06", "California", -124.4, 32.5, -114.1, 42.0 },
                    { "US.States", "32", "Nevada", -120.0, 35.0, -114.0, 42.0 },
                    { "US.Counties", "06037", "Los Angeles County", -118.9, 33.7, -117.6, 34.8 },
                    { "US.Counties", "06073", "San Diego County", -117.6, 32.5, -116.1, 33.5 },
                },
            },
            new Country("", "World", new[] { -180.0, -90, 180, 90 })
            {
                Collections = { new Collection("WorldFacts", "World facts") { { "TOTPOP", 15 }, { "TOTHH", 5 } } },
            },
        };

        public void Register(OnlineServer server)
        {
            PortalService portal = server.Service<PortalService>();
            Func<Func<OnlineRequest, object>, Func<OnlineRequest, object>> signedIn = handler => request =>
                string.IsNullOrEmpty(request["token"]) ? OnlineServer.Error(499, "Token Required")
                : portal.UserOf(request["token"], request.Headers["Referer"]) == null ? OnlineServer.Error(498, "Invalid token.")
                : handler(request);
            const string root = "/geoenrichment/Geoenrichment/";
            server.Map("POST", root + "countries", signedIn(Countries));
            server.Map("POST", root + "ServiceLimits", signedIn(request => new { serviceLimits = new { value = new[]
            {
                new { paramName = "maximumStudyAreasNumber", value = MaxStudyAreas },
                new { paramName = "optimalBatchStudyAreasNumber", value = OptimalBatch },
            } } }));
            server.Map("POST", root + "dataCollections", signedIn(DataCollections));
            server.Map("POST", root + "dataCollections/{country}", signedIn(DataCollections));
            server.Map("POST", root + "StandardGeographyLevels/{country}", signedIn(Levels));
            server.Map("POST", root + "enrich", signedIn(Enrich));
        }

        /// <summary>The density per square kilometre of a count variable of a country.</summary>
        public double Density(string country, string variable)
        {
            return (double)Find(country).Collections.SelectMany(c => c.Variables).First(v => v.ID == variable).Density;
        }

        /// <summary>The area in square kilometres of rings of longitude/latitude on the sphere (holes wound the other way).</summary>
        public static double AreaKm2(double[][][] rings)
        {
            double sum = 0;
            foreach (double[][] ring in rings)
                for (int i = 0; i < ring.Length; i++)
                {
                    double[] a = ring[i], b = ring[(i + 1) % ring.Length];
                    sum += Rad(b[0] - a[0]) * (2 + Math.Sin(Rad(a[1])) + Math.Sin(Rad(b[1])));
                }
            return Math.Abs(sum) * EarthRadiusKm * EarthRadiusKm / 2;
        }

        private static double Rad(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        private Country Find(string id)
        {
            return m_countries.FirstOrDefault(c => string.Equals(c.ID, id ?? "", StringComparison.OrdinalIgnoreCase));
        }

        private object Countries(OnlineRequest request)
        {
            return new
            {
                countries = m_countries.Where(c => c.ID != "").Select(c => new
                {
                    id = c.ID,
                    name = c.Name,
                    defaultDatasetID = c.Hierarchies[0].Datasets[0],
                    datasets = c.Hierarchies.SelectMany(h => h.Datasets).ToArray(),
                    hierarchies = c.Hierarchies.Select(h => new { id = h.ID, datasets = h.Datasets }),
                }),
            };
        }

        private object DataCollections(OnlineRequest request)
        {
            string id;
            request.RouteValues.TryGetValue("country", out id);
            Country country = Find(id);
            if (country == null)
                return OnlineServer.Error(400, "Invalid country: " + id);
            string[] fields = string.IsNullOrEmpty(request["outFields"]) ? null : new JavaScriptSerializer().Deserialize<string[]>(request["outFields"]);
            return new
            {
                DataCollections = country.Collections.Select(c => new
                {
                    dataCollectionID = c.ID,
                    metadata = new { title = c.Title },
                    data = c.Variables.Select(v => new Dictionary<string, object>
                    {
                        { "id", v.ID }, { "alias", v.ID.Replace('_', ' ') }, { "type", "esriFieldTypeDouble" },
                        { "precision", v.Density == null ? 2 : 0 }, { "hideInDataBrowser", v.Hidden },
                    }.Where(p => fields == null || fields.Contains(p.Key, StringComparer.OrdinalIgnoreCase)).ToDictionary(p => p.Key, p => p.Value)),
                }),
            };
        }

        private object Levels(OnlineRequest request)
        {
            Country country = Find(request.RouteValues["country"]);
            if (country == null || country.ID == "")
                return OnlineServer.Error(400, "Invalid country: " + request.RouteValues["country"]);
            return new
            {
                geographyLevels = new[]
                {
                    new
                    {
                        countryID = country.ID,
                        hierarchies = country.Hierarchies.Select(h => new
                        {
                            ID = h.ID,
                            levels = h.Levels.Select((l, i) => new { id = l, isWholeCountry = i == 0 }),
                        }),
                    },
                },
            };
        }

        private object Enrich(OnlineRequest request)
        {
            var json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            Func<string, object> parse = name => string.IsNullOrEmpty(request[name]) ? null : json.DeserializeObject(request[name]);
            var useData = parse("usedata") as Dictionary<string, object>;
            string countryID = useData != null ? (string)useData["sourceCountry"] : "";
            Country country = Find(countryID);
            if (country == null)
                return OnlineServer.Error(400, "Invalid sourceCountry: " + countryID);
            object[] studyAreas = parse("studyareas") as object[] ?? new object[0];
            if (studyAreas.Length > MaxStudyAreas)
                return OnlineServer.Error(400, "Too many study areas: " + studyAreas.Length);
            var options = parse("studyareasoptions") as Dictionary<string, object>;
            var variables = new List<Variable>();
            foreach (object name in parse("AnalysisVariables") as object[] ?? new object[0])
            {
                string[] parts = (name as string ?? "").Split('.');
                Variable v = country.Collections.Where(c => parts.Length == 1 || c.ID == parts[0]).SelectMany(c => c.Variables).FirstOrDefault(x => x.ID == parts.Last());
                if (v == null)
                    return OnlineServer.Error(400, "Invalid analysis variable: " + json.Serialize(name));
                variables.Add(v);
            }
            var intersections = (parse("intersectinggeographies") as object[] ?? new object[0]).Cast<Dictionary<string, object>>().ToArray();

            var features = new List<Dictionary<string, object>>();
            for (int i = 0; i < studyAreas.Length; i++)
            {
                var area = (Dictionary<string, object>)studyAreas[i];
                List<Shape> shapes;
                string error = Shapes(country, area, options, out shapes);
                if (error != null)
                    return OnlineServer.Error(400, "Study area " + i + ": " + error);
                foreach (Shape shape in shapes)
                {
                    var attributes = new Dictionary<string, object>
                    {
                        { "ID", i }, { "OBJECTID", features.Count + 1 }, { "sourceCountry", country.ID }, { "aggregationMethod", shape.Method },
                    };
                    if (shape.Units != null)
                    {
                        attributes["StdGeographyLevel"] = shape.Units[0].Layer;
                        attributes["StdGeographyID"] = string.Join(",", shape.Units.Select(u => u.ID));
                        attributes["StdGeographyName"] = string.Join(", ", shape.Units.Select(u => u.Name));
                    }
                    foreach (Variable v in variables)
                        attributes[v.ID] = v.Value(country, shape.AreaKm2);
                    foreach (var g in intersections)
                    {
                        bool contains = (g["intersectionInfo"] as Dictionary<string, object>)?["spatialRel"] as string == "esriSpatialRelContains";
                        double[] box = Box(shape.Rings);
                        // Intersecting geographies are matched on bounding boxes only. With
                        // esriSpatialRelContains, a unit counts when its box lies inside the study
                        // area's box; otherwise any overlap of the two boxes counts. The public
                        // service tests the actual geometries, so this can list units the shape
                        // itself does not touch.
                        IEnumerable<Unit> hits = country.Units.Where(u => u.Layer == (string)g["geographyLayer"] && (contains
                            ? u.Box[0] >= box[0] && u.Box[1] >= box[1] && u.Box[2] <= box[2] && u.Box[3] <= box[3]
                            : u.Box[0] <= box[2] && u.Box[2] >= box[0] && u.Box[1] <= box[3] && u.Box[3] >= box[1]));
                        attributes[string.Format("geocontext_{0}_ID", g["name"])] = string.Join(",", hits.Select(u => u.ID));
                    }
                    var feature = new Dictionary<string, object> { { "attributes", attributes } };
                    if (string.Equals(request["returngeometry"], "true", StringComparison.OrdinalIgnoreCase))
                        feature["geometry"] = new { rings = shape.Rings };
                    features.Add(feature);
                }
            }
            return new
            {
                results = new[] { new { paramName = "GeoEnrichmentResult", value = new { FeatureSet = new[] { new { spatialReference = new { wkid = 4326 }, features } } } } },
                messages = new object[0],
            };
        }

        /// <summary>The areas a study area stands for: a polygon, rings about a point, or standard geography units.</summary>
        private static string Shapes(Country country, Dictionary<string, object> area, Dictionary<string, object> options, out List<Shape> shapes)
        {
            shapes = new List<Shape>();
            object value;
            var geometry = area.TryGetValue("geometry", out value) ? value as Dictionary<string, object> : null;
            if (geometry != null && geometry.ContainsKey("rings"))
            {
                double[][][] rings = ((object[])geometry["rings"]).Select(r => ((object[])r).Select(p => ((object[])p).Select(Convert.ToDouble).ToArray()).ToArray()).ToArray();
                shapes.Add(new Shape { Rings = rings, AreaKm2 = AreaKm2(rings), Method = "BlockApportionment" });
            }
            else if (geometry != null && geometry.ContainsKey("x"))
            {
                double x = Convert.ToDouble(geometry["x"]), y = Convert.ToDouble(geometry["y"]);
                string type = options != null ? (string)options["areaType"] : "RingBuffer";
                string units = options != null ? (string)options["bufferUnits"] : "esriMiles";
                object[] radii = options != null ? (object[])options["bufferRadii"] : new object[] { 1 };
                foreach (double radius in radii.Select(Convert.ToDouble))
                {
                    // Drive-time radii become kilometres at RoadKmPerMinute and are then cut by
                    // RoadFactor. For example, 10 with esriDriveTimeUnitsMinutes gives 10 × 1 × 1
                    // = 10 km, then 7 km, drawn as a plain circle. The public service instead
                    // builds drive-time polygons along the road network, so their shape and area
                    // differ. Distance units are tried first, so a DriveTimeBuffer in esriMiles is
                    // read as miles and still shortened by RoadFactor.
                    double km = radius * (Kilometres(units) ?? (type == "DriveTimeBuffer" ? Minutes(units) * RoadKmPerMinute : null) ?? double.NaN);
                    if (double.IsNaN(km))
                        return "Invalid bufferUnits: " + units;
                    if (type == "DriveTimeBuffer")
                        km *= RoadFactor;
                    double[][] ring = Enumerable.Range(0, 65).Select(k => new[]
                    {
                        x + km / (111.32 * Math.Cos(Rad(y))) * Math.Sin(2 * Math.PI * (k % 64) / 64), y + km / 111.32 * Math.Cos(2 * Math.PI * (k % 64) / 64),
                    }).ToArray();
                    shapes.Add(new Shape { Rings = new[] { ring }, AreaKm2 = Math.PI * km * km, Method = "BlockApportionment" });
                }
            }
            else if (area.ContainsKey("ids"))
            {
                string layer = area["layer"] as string;
                foreach (string ids in (object[])area["ids"])
                {
                    Unit[] units = ids.Split(',').Select(id => country.Units.FirstOrDefault(u => u.Layer == layer && u.ID == id.Trim())).ToArray();
                    if (units.Contains(null))
                        return "Invalid geography IDs '" + ids + "' of layer " + layer;
                    double[][][] rings = units.Select(u => new[] { new[] { u.Box[0], u.Box[1] }, new[] { u.Box[0], u.Box[3] }, new[] { u.Box[2], u.Box[3] }, new[] { u.Box[2], u.Box[1] }, new[] { u.Box[0], u.Box[1] } }).ToArray();
                    shapes.Add(new Shape { Rings = rings, AreaKm2 = rings.Sum(r => AreaKm2(new[] { r })), Method = "Query:" + layer, Units = units });
                }
            }
            else
                return "No geometry or standard geography";
            double[] extent = country.Extent;
            foreach (Shape shape in shapes)
            {
                double[] box = Box(shape.Rings);
                if (box[0] > extent[2] || box[2] < extent[0] || box[1] > extent[3] || box[3] < extent[1])
                    return "outside of " + country.Name;
            }
            return null;
        }

        private static double[] Box(double[][][] rings)
        {
            double[][] points = rings.SelectMany(r => r).ToArray();
            return new[] { points.Min(p => p[0]), points.Min(p => p[1]), points.Max(p => p[0]), points.Max(p => p[1]) };
        }

        private static double? Kilometres(string units)
        {
            switch (units)
            {
                case "esriMeters": return 0.001;
                case "esriKilometers": return 1;
                case "esriFeet": return 0.0003048;
                case "esriYards": return 0.0009144;
                case "esriMiles": return 1.609344;
                case "esriNauticalMiles": return 1.852;
                default: return null;
            }
        }

        private static double? Minutes(string units)
        {
            switch (units)
            {
                case "esriDriveTimeUnitsSeconds": return 1 / 60.0;
                case "esriDriveTimeUnitsMinutes": return 1;
                case "esriDriveTimeUnitsHours": return 60;
                default: return null;
            }
        }

        private class Shape
        {
            public double[][][] Rings;
            public double AreaKm2;
            public string Method;
            public Unit[] Units;
        }

        private class Country
        {
            public readonly string ID, Name;
            public readonly double[] Extent;
            public readonly HierarchyList Hierarchies = new HierarchyList();
            public readonly List<Collection> Collections = new List<Collection>();
            public readonly UnitList Units = new UnitList();

            public Country(string id, string name, double[] extent)
            {
                ID = id;
                Name = name;
                Extent = extent;
            }
        }

        private class Hierarchy
        {
            public string ID;
            public string[] Datasets, Levels;
        }

        private class HierarchyList : List<Hierarchy>
        {
            public void Add(string id, string[] datasets, string[] levels)
            {
                Add(new Hierarchy { ID = id, Datasets = datasets, Levels = levels });
            }
        }

        private class Unit
        {
            public string Layer, ID, Name;
            public double[] Box;
        }

        private class UnitList : List<Unit>
        {
            public void Add(string layer, string id, string name, double xMin, double yMin, double xMax, double yMax)
            {
                Add(new Unit { Layer = layer, ID = id, Name = name, Box = new[] { xMin, yMin, xMax, yMax } });
            }
        }

        /// <summary>A variable: a count (Density per square kilometre) or a rate "A/B" of two counts ("A/" for per square kilometre).</summary>
        private class Variable
        {
            public string ID, Ratio;
            public double? Density;
            public bool Hidden;

            public object Value(Country country, double areaKm2)
            {
                if (Density != null)
                    return Math.Round(Density.Value * areaKm2);
                string[] parts = Ratio.Split('/');
                double top = Convert.ToDouble(Find(country, parts[0]).Value(country, areaKm2));
                double bottom = parts[1] == "" ? areaKm2 : Convert.ToDouble(Find(country, parts[1]).Value(country, areaKm2));
                return bottom == 0 ? null : (object)Math.Round(top / bottom, 2);
            }

            private static Variable Find(Country country, string id)
            {
                return country.Collections.SelectMany(c => c.Variables).First(v => v.ID == id);
            }
        }

        private class Collection : IEnumerable<Variable>
        {
            public readonly string ID, Title;
            public readonly List<Variable> Variables = new List<Variable>();

            public Collection(string id, string title)
            {
                ID = id;
                Title = title;
            }

            public void Add(string id, double density)
            {
                Variables.Add(new Variable { ID = id, Density = density });
            }

            public void Add(string id, string ratio, bool hidden = false)
            {
                Variables.Add(new Variable { ID = id, Ratio = ratio, Hidden = hidden });
            }

            public IEnumerator<Variable> GetEnumerator()
            {
                return Variables.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
