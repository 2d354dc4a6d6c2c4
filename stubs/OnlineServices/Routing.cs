// Stand-in for the online routing services the portal names as helper services: service areas
// (network description and solve), the routing utilities (travel modes, tool limits), and the
// asynchronous origin-destination cost matrix and location-allocation jobs. There are no roads
// here: the way between two points is the straight line (on the sphere for geographic
// coordinates, in metres otherwise), driven at 60 km/h or walked at 5 km/h, so a service area is a
// circle about its facility. Jobs are solved when submitted and kept by id with their status,
// messages and results.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;

namespace OnlineServices
{
    /// <summary>
    /// Maps each routing path to a handler that first checks any token sent against the
    /// PortalService found at Register. Inputs arrive as feature-set JSON, which Points reads into
    /// Point records; each point takes its own spatial reference, or else the set's. SubmitJob
    /// solves a job as soon as it is submitted and turns a JobFailure into a failed state. It then
    /// stores the Job under a new id. JobOf finds that Job again only under the same service and
    /// task path, and passes it to Status or Result.
    /// </summary>
    public class RoutingService : IOnlineService
    {
        /// <summary>Metres covered by one unit of each cost unit the services take (time is driven).</summary>
        private static readonly Dictionary<string, double> s_metresPerUnit = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
        {
            { "Meters", 1 }, { "Kilometers", 1000 }, { "Miles", 1609.344 }, { "Feet", 0.3048 }, { "Yards", 0.9144 }, { "NauticalMiles", 1852 },
            { "Seconds", 1000.0 / 60 }, { "Minutes", 1000 }, { "Hours", 60000 }, { "Days", 1440000 },
        };

        /// <summary>The network's cost attributes: name, units, metres one unit covers.</summary>
        private static readonly object[][] s_costAttributes =
        {
            new object[] { "TravelTime", "esriNAUMinutes", 1000.0 },
            new object[] { "WalkTime", "esriNAUMinutes", 5000.0 / 60 },
            new object[] { "Miles", "esriNAUMiles", 1609.344 },
            new object[] { "Kilometers", "esriNAUKilometers", 1000.0 },
        };

        /// <summary>Travel modes: id, name, impedance attribute.</summary>
        private static readonly string[][] s_travelModes =
        {
            new[] { "drive-time", "Driving Time", "TravelTime" },
            new[] { "drive-distance", "Driving Distance", "Kilometers" },
            new[] { "walk-time", "Walking Time", "WalkTime" },
        };

        private readonly Dictionary<string, Job> m_jobs = new Dictionary<string, Job>();
        private PortalService m_portal;

        /// <summary>The limits GetToolInfo reports for the origin-destination cost matrix.</summary>
        public int MaximumOrigins = 1000;
        public int MaximumDestinations = 1000;

        public void Register(OnlineServer server)
        {
            m_portal = server.Service<PortalService>();
            server.Map("POST", "/routing/serviceArea", r => Authorized(r, true) ?? NetworkDescription());
            server.Map("POST", "/routing/serviceArea/solveServiceArea", r => Authorized(r, true) ?? SolveServiceArea(r));
            server.Map("POST", "/routing/utilities/GetTravelModes/execute", r => Authorized(r, true) ?? TravelModes());
            server.Map("POST", "/routing/utilities/GetToolInfo/execute", r => Authorized(r, false) ?? ToolInfo(r));
            server.Map("POST", "/routing/{service}/{task}/submitJob", SubmitJob);
            server.Map("POST", "/routing/{service}/{task}/jobs/{id}", r => JobOf(r, j => j.Status()));
            server.Map("POST", "/routing/{service}/{task}/jobs/{id}/results/{name}", r => JobOf(r, j => j.Result(r.RouteValues["name"])));
        }

        /// <summary>
        /// Null when the request may go on: a token sent must be valid for its referer, and where
        /// one is required it must be sent. The matrix client asks its service without a token.
        /// </summary>
        private object Authorized(OnlineRequest request, bool required)
        {
            string token = request["token"];
            if (string.IsNullOrEmpty(token))
                return required ? OnlineServer.Error(499, "Token Required") : null;
            return m_portal.UserOf(token, request.Headers["Referer"] ?? "") == null ? OnlineServer.Error(498, "Invalid token.") : null;
        }

        private static object NetworkDescription()
        {
            return new
            {
                impedance = "TravelTime",
                networkDataset = new { networkAttributes = s_costAttributes.Select(a => new { name = a[0], units = a[1], usageType = "esriNAUTCost" }) },
            };
        }

        private static object TravelModes()
        {
            var rows = s_travelModes.Select(m => new
            {
                attributes = new Dictionary<string, object> { { "Name", m[1] }, { "TravelModeId", m[0] }, { "TravelMode", Serialize(new { id = m[0], name = m[1], impedanceAttributeName = m[2] }) } },
            });
            return new
            {
                results = new object[]
                {
                    new { paramName = "supportedTravelModes", dataType = "GPRecordSet", value = new { features = rows } },
                    new { paramName = "defaultTravelMode", dataType = "GPString", value = s_travelModes[0][0] },
                },
            };
        }

        private object ToolInfo(OnlineRequest request)
        {
            // Only the origin-destination matrix tool is answered, and only its origin and
            // destination limits are reported. The online utilities service also gives tool info
            // for its other routing tools and reports more limits than these two.
            if (request["serviceName"] != "asyncODCostMatrix" || request["toolName"] != "GenerateOriginDestinationCostMatrix")
                return OnlineServer.Error(400, "Unable to complete operation.", "Unknown tool " + request["serviceName"] + "/" + request["toolName"] + ".");
            var limits = new { maximumOrigins = MaximumOrigins, maximumDestinations = MaximumDestinations };
            return new { results = new[] { new { paramName = "toolInfo", dataType = "GPString", value = new { serviceLimits = limits } } } };
        }

        /// <summary>
        /// Circles of each break about each facility, all breaks by the impedance attribute named
        /// (directly or through the travel mode), rings between breaks when split at breaks. The
        /// features come largest break first, as the service lists them.
        /// </summary>
        private static object SolveServiceArea(OnlineRequest request)
        {
            string attributeName = request["travelMode"] != null
                ? (string)Deserialize(request["travelMode"])["impedanceAttributeName"]
                : request["impedanceAttributeName"] ?? "TravelTime";
            object[] attribute = s_costAttributes.FirstOrDefault(a => (string)a[0] == attributeName);
            if (attribute == null)
                return OnlineServer.Error(400, "Unable to complete operation.", "Invalid impedance attribute " + attributeName + ".");
            double[] breaks = (request["defaultBreaks"] ?? "5").Split(',').Select(b => double.Parse(b, CultureInfo.InvariantCulture)).OrderBy(b => b).ToArray();
            bool split = string.Equals(request["splitPolygonsAtBreaks"], "true", StringComparison.OrdinalIgnoreCase);
            List<Point> facilities = Points(request["facilities"]);
            if (facilities.Count == 0)
                return OnlineServer.Error(400, "Unable to complete operation.", "Facilities: at least one is required.");

            var features = new List<object>();
            for (int b = breaks.Length - 1; b >= 0; b--)
            {
                for (int f = 0; f < facilities.Count; f++)
                {
                    double from = split && b > 0 ? breaks[b - 1] : 0;
                    var rings = new List<double[][]> { facilities[f].Circle(breaks[b] * (double)attribute[2], false) };
                    if (from > 0)
                        rings.Add(facilities[f].Circle(from * (double)attribute[2], true));
                    features.Add(new
                    {
                        attributes = new Dictionary<string, object>
                        {
                            { "ObjectID", features.Count + 1 }, { "FacilityID", f + 1 }, { "Name", facilities[f].Name + " : " + from + " - " + breaks[b] },
                            { "FromBreak", from }, { "ToBreak", breaks[b] },
                        },
                        geometry = new { rings },
                    });
                }
            }
            return new { saPolygons = new { geometryType = "esriGeometryPolygon", spatialReference = new { wkid = facilities[0].Wkid }, features } };
        }

        private object SubmitJob(OnlineRequest request)
        {
            string task = request.RouteValues["service"] + "/" + request.RouteValues["task"];
            bool la = task == "locationAllocation/SolveLocationAllocation";
            if (!la && task != "odCostMatrix/GenerateOriginDestinationCostMatrix")
                return OnlineServer.Error(404, "No such task: " + task);
            object refused = Authorized(request, la);
            if (refused != null)
                return refused;

            var job = new Job { Id = Guid.NewGuid().ToString("N"), Task = task };
            try
            {
                if (la)
                    SolveLocationAllocation(request, job);
                else
                    SolveODCostMatrix(request, job);
                job.Results["Solve_Succeeded"] = true;
                job.State = "esriJobSucceeded";
            }
            catch (JobFailure e)
            {
                job.Messages.Add(new { type = "esriJobMessageTypeError", description = e.Message });
                job.State = "esriJobFailed";
            }
            lock (m_jobs)
                m_jobs[job.Id] = job;
            // The reply says submitted, but the job is already finished. The first status request
            // gives its final state. The online service instead passes through waiting and
            // executing states while it works.
            return new { jobId = job.Id, jobStatus = "esriJobSubmitted" };
        }

        private object JobOf(OnlineRequest request, Func<Job, object> answer)
        {
            Job job;
            lock (m_jobs)
                m_jobs.TryGetValue(request.RouteValues["id"], out job);
            if (job == null || job.Task != request.RouteValues["service"] + "/" + request.RouteValues["task"])
                return OnlineServer.Error(400, "Invalid jobId.");
            return Authorized(request, job.Task.StartsWith("location")) ?? answer(job);
        }

        /// <summary>Every origin to every destination: OIDs are 1-based in the order sent.</summary>
        private void SolveODCostMatrix(OnlineRequest request, Job job)
        {
            List<Point> origins = Points(request["origins"]), destinations = Points(request["destinations"]);
            if (origins.Count == 0 || destinations.Count == 0)
                throw new JobFailure("Origins and destinations must each hold at least one feature.");
            if (origins.Count > MaximumOrigins || destinations.Count > MaximumDestinations)
                throw new JobFailure("The number of origins or destinations exceeds the limit of the service.");
            // A travel mode sent with the request is ignored here, unlike the online service,
            // which costs by it. Total_Time is always driving minutes at 1000 metres per minute,
            // so 3 km gives 3 minutes, and Total_Distance defaults to kilometres.
            double metresPerUnit = UnitOf(request["distance_units"] ?? "Kilometers");

            var lines = new List<object>();
            for (int o = 0; o < origins.Count; o++)
                for (int d = 0; d < destinations.Count; d++)
                {
                    double metres = origins[o].DistanceTo(destinations[d]);
                    var attributes = new Dictionary<string, object>
                    {
                        { "ObjectID", lines.Count + 1 }, { "OriginOID", o + 1 }, { "DestinationOID", d + 1 },
                        { "Total_Time", metres / s_metresPerUnit["Minutes"] }, { "Total_Distance", metres / metresPerUnit },
                    };
                    lines.Add(new { attributes, geometry = new { paths = new[] { new[] { origins[o].XY, destinations[d].XY } } } });
                }
            job.Results["output_origin_destination_lines"] = FeatureSet("esriGeometryPolyline", origins[0].Wkid, lines);
            job.Results["output_origins"] = FeatureSet("esriGeometryPoint", origins[0].Wkid, PointFeatures(origins));
            job.Results["output_destinations"] = FeatureSet("esriGeometryPoint", origins[0].Wkid, PointFeatures(destinations));
        }

        /// <summary>
        /// Minimize Impedance and Maximize Coverage: the required facilities, then one candidate at
        /// a time that most raises the weight allocated within the cutoff, and then most lowers the
        /// weighted, transformed impedance; each demand goes to its nearest chosen facility.
        /// </summary>
        private void SolveLocationAllocation(OnlineRequest request, Job job)
        {
            // Only these two problem types are solved here. The online service also offers others,
            // such as maximizing attendance or market share, and any of those fails as a job.
            string problem = request["Problem_Type"];
            if (problem != "Minimize Impedance" && problem != "Maximize Coverage")
                throw new JobFailure("Problem_Type " + problem + " is not solved by this service.");
            List<Point> facilities = Points(request["Facilities"]), demands = Points(request["Demand_Points"]);
            if (facilities.Count == 0 || demands.Count == 0)
                throw new JobFailure("Facilities and Demand_Points must each hold at least one feature.");
            double metresPerUnit = UnitOf(request["Measurement_Units"]);
            double cutoff, factor;
            if (!double.TryParse(request["Default_Measurement_Cutoff"], NumberStyles.Float, CultureInfo.InvariantCulture, out cutoff) || cutoff <= 0)
                cutoff = double.MaxValue;
            double.TryParse(request["Measurement_Transformation_Factor"], NumberStyles.Float, CultureInfo.InvariantCulture, out factor);
            string model = request["Measurement_Transformation_Model"] ?? "Linear";
            if (model != "Linear" && model != "Power" && model != "Exponential")
                throw new JobFailure("Invalid value for the measurement transformation model: " + model + ".");
            Func<double, double> transform = c => model == "Power" ? Math.Pow(c, factor) : model == "Exponential" ? Math.Exp(factor * c) : c;
            double[,] cost = new double[facilities.Count, demands.Count];
            for (int f = 0; f < facilities.Count; f++)
                for (int d = 0; d < demands.Count; d++)
                    cost[f, d] = facilities[f].DistanceTo(demands[d]) / metresPerUnit;

            // Nearest chosen facility of each demand within the cutoff, or -1.
            Func<List<int>, int[]> allocate = chosen => Enumerable.Range(0, demands.Count)
                .Select(d => chosen.Where(f => cost[f, d] <= cutoff).OrderBy(f => cost[f, d]).DefaultIfEmpty(-1).First()).ToArray();
            Func<List<int>, Tuple<double, double>> score = chosen =>
            {
                int[] to = allocate(chosen);
                var served = Enumerable.Range(0, demands.Count).Where(d => to[d] >= 0).ToList();
                return Tuple.Create(served.Sum(d => demands[d].Weight), -served.Sum(d => demands[d].Weight * transform(cost[to[d], d])));
            };
            var picked = Enumerable.Range(0, facilities.Count).Where(f => facilities[f].FacilityType == 1).ToList();
            int wanted = int.Parse(request["Number_of_Facilities_to_Find"] ?? "1", CultureInfo.InvariantCulture);
            while (picked.Count < wanted)
            {
                int best = Enumerable.Range(0, facilities.Count).Where(f => !picked.Contains(f))
                    .OrderByDescending(f => score(picked.Concat(new[] { f }).ToList())).DefaultIfEmpty(-1).First();
                if (best < 0)
                    break;
                picked.Add(best);
            }
            int[] allocation = allocate(picked);

            var facilityFeatures = facilities.Select((p, f) => new
            {
                attributes = new Dictionary<string, object>
                {
                    { "OID", f + 1 }, { "Name", p.Name }, { "FacilityOID", f + 1 }, { "Weight", p.Weight },
                    { "FacilityType", picked.Contains(f) && p.FacilityType == 0 ? 3 : p.FacilityType },
                    { "DemandCount", allocation.Count(a => a == f) },
                },
                geometry = new { x = p.X, y = p.Y },
            }).ToList<object>();
            var demandFeatures = demands.Select((p, d) => new
            {
                attributes = new Dictionary<string, object>
                {
                    { "OID", d + 1 }, { "Name", p.Name }, { "DemandOID", d + 1 }, { "Weight", p.Weight },
                    { "FacilityOID", allocation[d] >= 0 ? (object)(allocation[d] + 1) : null },
                },
                geometry = new { x = p.X, y = p.Y },
            }).ToList<object>();
            bool straight = request["allocation_line_shape"] == "Straight Line";
            var lines = Enumerable.Range(0, demands.Count).Where(d => allocation[d] >= 0).Select((d, i) => new
            {
                attributes = new Dictionary<string, object>
                {
                    { "OID", i + 1 }, { "FacilityOID", allocation[d] + 1 }, { "DemandOID", d + 1 },
                    { "Total_Cost", cost[allocation[d], d] }, { "Total_Weighted_Cost", demands[d].Weight * transform(cost[allocation[d], d]) },
                },
                geometry = straight ? new { paths = new[] { new[] { facilities[allocation[d]].XY, demands[d].XY } } } : null,
            }).ToList<object>();
            int wkid = facilities[0].Wkid;
            job.Results["Output_Facilities"] = FeatureSet("esriGeometryPoint", wkid, facilityFeatures,
                "OID", "OID", "Name", "String", "FacilityOID", "Integer", "Weight", "Double", "FacilityType", "SmallInteger", "DemandCount", "Integer");
            job.Results["Output_Demand_Points"] = FeatureSet("esriGeometryPoint", wkid, demandFeatures,
                "OID", "OID", "Name", "String", "DemandOID", "Integer", "Weight", "Double", "FacilityOID", "Integer");
            job.Results["Output_Allocation_Lines"] = FeatureSet("esriGeometryPolyline", wkid, lines,
                "OID", "OID", "FacilityOID", "Integer", "DemandOID", "Integer", "Total_Cost", "Double", "Total_Weighted_Cost", "Double");
        }

        private static double UnitOf(string name)
        {
            double metres;
            if (name == null || !s_metresPerUnit.TryGetValue(name, out metres))
                throw new JobFailure("Invalid value for the measurement units: " + name + ".");
            return metres;
        }

        /// <summary>A feature set value; fields as pairs of name and type (without the esriFieldType prefix).</summary>
        private static object FeatureSet(string geometryType, int wkid, List<object> features, params string[] fields)
        {
            return new
            {
                displayFieldName = "",
                geometryType,
                spatialReference = new { wkid },
                fields = Enumerable.Range(0, fields.Length / 2).Select(i => new { name = fields[2 * i], type = "esriFieldType" + fields[2 * i + 1], alias = fields[2 * i] }),
                features,
                exceededTransferLimit = false,
            };
        }

        private static List<object> PointFeatures(List<Point> points)
        {
            return points.Select((p, i) => (object)new { attributes = new { ObjectID = i + 1, Name = p.Name }, geometry = new { x = p.X, y = p.Y } }).ToList();
        }

        /// <summary>The points of a feature set sent as JSON text (null or empty gives none).</summary>
        private static List<Point> Points(string featureSet)
        {
            var points = new List<Point>();
            if (string.IsNullOrEmpty(featureSet))
                return points;
            Dictionary<string, object> set = Deserialize(featureSet);
            int setWkid = WkidOf(set.ContainsKey("spatialReference") ? set["spatialReference"] : null);
            foreach (Dictionary<string, object> feature in (object[])set["features"])
            {
                var geometry = (Dictionary<string, object>)feature["geometry"];
                var attributes = feature.ContainsKey("attributes") ? (Dictionary<string, object>)feature["attributes"] : new Dictionary<string, object>();
                int wkid = WkidOf(geometry.ContainsKey("spatialReference") ? geometry["spatialReference"] : null);
                points.Add(new Point
                {
                    X = Convert.ToDouble(geometry["x"], CultureInfo.InvariantCulture),
                    Y = Convert.ToDouble(geometry["y"], CultureInfo.InvariantCulture),
                    Wkid = wkid != 0 ? wkid : setWkid,
                    Name = attributes.ContainsKey("Name") ? Convert.ToString(attributes["Name"], CultureInfo.InvariantCulture) : "Location " + (points.Count + 1),
                    Weight = attributes.ContainsKey("Weight") && attributes["Weight"] != null ? Convert.ToDouble(attributes["Weight"], CultureInfo.InvariantCulture) : 1,
                    FacilityType = attributes.ContainsKey("FacilityType") ? Convert.ToInt32(attributes["FacilityType"], CultureInfo.InvariantCulture) : 0,
                });
            }
            return points;
        }

        private static int WkidOf(object spatialReference)
        {
            var sr = spatialReference as Dictionary<string, object>;
            return sr != null && sr.ContainsKey("wkid") ? Convert.ToInt32(sr["wkid"], CultureInfo.InvariantCulture) : 0;
        }

        private static Dictionary<string, object> Deserialize(string json)
        {
            return (Dictionary<string, object>)new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.DeserializeObject(json);
        }

        private static string Serialize(object value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }

        private sealed class Point
        {
            private const double MetresPerDegree = 6371008.8 * Math.PI / 180;

            public double X, Y, Weight;
            public int Wkid, FacilityType;
            public string Name;

            public double[] XY { get { return new[] { X, Y }; } }

            /// <summary>Geographic codes (4000 to 4999) are degrees on the sphere; other coordinates are metres.</summary>
            private bool Geographic { get { return Wkid >= 4000 && Wkid <= 4999; } }

            public double DistanceTo(Point other)
            {
                if (!Geographic)
                    return Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
                double rad = Math.PI / 180, dLat = (other.Y - Y) * rad, dLon = (other.X - X) * rad;
                double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Y * rad) * Math.Cos(other.Y * rad) * Math.Pow(Math.Sin(dLon / 2), 2);
                return 2 * Math.Asin(Math.Sqrt(h)) * MetresPerDegree * 180 / Math.PI;
            }

            /// <summary>A closed ring of 36 vertices at the distance, clockwise (an outer ring) or not (a hole).</summary>
            public double[][] Circle(double metres, bool hole)
            {
                double dy = Geographic ? metres / MetresPerDegree : metres;
                double dx = Geographic ? dy / Math.Cos(Y * Math.PI / 180) : metres;
                return Enumerable.Range(0, 37).Select(i => 2 * Math.PI * (i % 36) / 36 * (hole ? -1 : 1))
                    .Select(a => new[] { X + dx * Math.Sin(a), Y + dy * Math.Cos(a) }).ToArray();
            }
        }

        private sealed class Job
        {
            public string Id, Task, State = "esriJobSubmitted";
            public readonly List<object> Messages = new List<object>();
            public readonly Dictionary<string, object> Results = new Dictionary<string, object>();

            public object Status()
            {
                return new
                {
                    jobId = Id,
                    jobStatus = State,
                    messages = Messages,
                    results = Results.Keys.ToDictionary(k => k, k => new { paramUrl = "results/" + k }),
                };
            }

            public object Result(string name)
            {
                object value;
                if (!Results.TryGetValue(name, out value))
                    return OnlineServer.Error(400, "Invalid result parameter " + name + ".");
                return new { paramName = name, dataType = value is bool ? "GPBoolean" : "GPFeatureRecordSetLayer", value };
            }
        }

        private sealed class JobFailure : Exception
        {
            public JobFailure(string message) : base(message) { }
        }
    }
}
