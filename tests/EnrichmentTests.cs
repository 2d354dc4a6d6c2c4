/*
 * Tests of the enrichment client: credit estimates, online enrichment of shapes, points with radii
 * and standard geography IDs, the data collection's chunked requests and failure reports, the
 * retries debug log, boundary JSON for reports, and the standard geography lookups. Each test
 * opens a session in a using block, sets what it needs with Set, and calls the library. Expected
 * numbers come from the service's Density for a variable times the area in square kilometres,
 * rounded, through the EnrichmentData helpers. The server records every request, so tests also
 * check what was sent, using the last request or a count taken before the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BABusinessObjectsLib;
using dalraRa.BAOClient;
using dalraRa.Common.GEClient;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using OnlineServices;
using Xunit;
using static dalraRa.Common.Tests.EnrichmentData;

namespace dalraRa.Common.Tests
{
    public class EnrichmentTests
    {
        /// <summary>
        /// The same server object serves every test, and its Requests keep growing, so a test
        /// compares counts it took itself or looks only at Last().
        /// </summary>
        static OnlineServer Server { get { return OnlineSession.Server; } }

        [Fact]
        public void CreditEstimateSumsThePortalRatesOfTheSetCountsAndIsCached()
        {
            using (var session = new OnlineSession())
            {
                // With these counts the estimate must be 3 * 10 + 250 * 0.01 = 32.5 credits.
                var parameters = new CreditConsumptionParameters { ReportCount = 3, VariableCount = 250, AddressCount = 0 };

                CreditCalculationCompletedResult result = new CreditConsumptionCalculator().GetCreditConsumption(parameters);
                // The count is taken after the first call. The second call uses a copy of the
                // parameters and must add no request, so the cache matches equal values, not the
                // same object.
                int requests = Server.Requests.Length;
                CreditCalculationCompletedResult again = new CreditConsumptionCalculator().GetCreditConsumption(new CreditConsumptionParameters(parameters));

                Assert.Null(result.Error);
                Assert.Equal(3 * 10 + 250 * 0.01, result.CreditsConsumption, 6);
                // The counts go out in the body of the last request, with f=json at its end.
                Assert.EndsWith("&enrichReportCount=3&enrichVariableCount=250&f=json", Server.Requests[requests - 1].Body);
                Assert.Equal(result.CreditsConsumption, again.CreditsConsumption);
                Assert.Equal(requests, Server.Requests.Length);

                // The portal address's own trailing slashes add to the one the library puts before "sharing".
                session.Set("AGO_Portal", Server.Url + "//");
                // Four service areas must cost 2 credits, that is 0.5 each, even when the portal
                // address ends in extra slashes.
                Assert.Equal(2, new CreditConsumptionCalculator().GetCreditConsumption(new CreditConsumptionParameters { ServiceAreaCount = 4 }).CreditsConsumption);
            }
        }

        /// <summary>
        /// The false case fails because the service refuses the forged token
        /// (BaoResponseException). The true case is cancelled before it ends (WebException). Both
        /// must give -1.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FailedOrCancelledCreditEstimateGivesMinusOneAndIsNotCached(bool cancel)
        {
            using (var session = new OnlineSession())
            {
                session.Set("AGO_Token", "forged");
                session.Set("AGO_Referer", Server.Url);
                var token = new CancellationToken();
                if (cancel)
                    token.Cancel();
                // Seven and eight keep the two runs' parameters apart, so neither run can reuse an
                // estimate from the other.
                var parameters = new CreditConsumptionParameters { ServiceAreaCount = cancel ? 7 : 8 };

                CreditCalculationCompletedResult result = new CreditConsumptionCalculator().GetCreditConsumption(parameters, token);
                // This second call has no token to cancel it. It must ask again and fail again on
                // the forged token, which shows the failure was not cached.
                CreditCalculationCompletedResult again = new CreditConsumptionCalculator().GetCreditConsumption(parameters);

                Assert.Equal(-1, result.CreditsConsumption);
                Assert.Equal(cancel, result.Cancelled);
                Assert.IsType(cancel ? typeof(System.Net.WebException) : typeof(BaoResponseException), result.Error);
                Assert.NotNull(again.Error);
            }
        }

        [Fact]
        public void OnlineMethodEnrichesGeometriesWithValuesOfTheirArea()
        {
            using (Session())
            {
                var method = new OnlineDemoCalcMethodGE(new[] { Var("KeyFacts", "TOTPOP_CY"), Var("KeyFacts", "AVGHHSZ_CY") });

                // The squares are 0.5 and 1 degree wide. Counts scale with their km² area, and the
                // second assertion expects density times that area, rounded.
                IBADemoCalcSummary[] summaries = method.CalculateGeoms(new IGeometry[] { Square(-117, 33, 0.5), Square(-112, 34, 1) }, false, false);

                Assert.Equal(2, summaries.Length);
                Assert.Equal(Count("US", "TOTPOP_CY", -117, 33, 0.5), summaries[0].get_Value("TOTPOP_CY"));
                Assert.Equal(Count("US", "TOTPOP_CY", -112, 34, 1), summaries[1].get_Value("TOTPOP_CY"));
                // AVGHHSZ_CY is a rate: it stays 2.5 whatever the area, unlike the counts.
                Assert.Equal(2.5, summaries[1].get_Value("AVGHHSZ_CY"), 2);
            }
        }

        /// <summary>
        /// Each unit is turned into kilometres: 1.609344 km per mile, or the road speed per minute
        /// times the road factor for drive times. For example, 3 miles is a radius of 4.828 km,
        /// about 73.2 km².
        /// </summary>
        [Theory]
        [InlineData(esriDistanceCalcType.esriDistanceCalcStraightLine, (int)esriUnits.esriMiles, 1.609344)]
        [InlineData(esriDistanceCalcType.esriDistanceCalcMaximumDriveTime, (int)esriDriveTimeUnits.esriDriveTimeUnitsMinutes, GeoenrichmentService.RoadKmPerMinute * GeoenrichmentService.RoadFactor)]
        public void PointsAreEnrichedOnceForEveryRadiusOfTheirAreas(esriDistanceCalcType calcType, int units, double kmPerUnit)
        {
            using (Session())
            {
                var method = new OnlineDemoCalcMethodGE(new[] { Var("Age", "POP65_CY") });
                var points = new IPoint[] { new PointClass { X = -117, Y = 33 }, new PointClass { X = -112, Y = 34 } };

                // Each point gets one result per radius, point by point: first point at 1 and 3,
                // then second point at 1 and 3. This is the order of the expected array.
                IBADemoCalcSummary[] summaries = method.CalculateDriveTimes(points, false, true, calcType, units, new[] { 1.0, 3.0 });

                double density = Service.Density("US", "POP65_CY");
                Func<double, double> expected = r => Math.Round(density * Math.PI * r * kmPerUnit * r * kmPerUnit);
                Assert.Equal(new[] { expected(1), expected(3), expected(1), expected(3) }, summaries.Select(s => s.get_Value("POP65_CY")));
                // Besides the values, the last enrich request must carry forStorage=false.
                Assert.Equal("false", Server.Requests.Last().Form["forStorage"]);
            }
        }

        [Fact]
        public void StandardGeographiesAreEnrichedByTheirIDsAndCommaJoinedIDsMakeOneArea()
        {
            using (Session())
            {
                // "06,32" is one area made of two states. Its value is the density times the sum
                // of both rectangles, and its shape has two parts in WGS 84 (4326).
                OnlineDemocalcFeature[] features = GeoenrichmentDemoCalc.CalculateBoundaries("US", "US.States", new[] { "04", "06,32" }, new[] { Var("KeyFacts", "TOTHH_CY") }, false, true).ToArray();

                double density = Service.Density("US", "TOTHH_CY");
                Assert.Equal(2, features.Length);
                Assert.Equal(Math.Round(density * Area(-114.8, 31.3, -109.0, 37.0)), features[0].Summary.get_Value("TOTHH_CY"));
                Assert.Equal(Math.Round(density * (Area(-124.4, 32.5, -114.1, 42.0) + Area(-120.0, 35.0, -114.0, 42.0))), features[1].Summary.get_Value("TOTHH_CY"));
                Assert.Equal(2, ((IGeometryCollection)features[1].Geometry).GeometryCount);
                Assert.Equal(4326, features[1].Geometry.SpatialReference.FactoryCode);

                // This feature's metadata pairs OID 1 with state 04. It must be enriched by that
                // ID rather than by its own square, so its value equals that of features[0].
                IFeatureClass fc = Polygons(Square(-114, 32, 1));
                using (var md = new MetadataValues(fc) { StdGeoLevelMetadata = new MetadataValues.StdGeoLevelsMd { DSLayerID = "US.States", OnlineDatasetID = "USA_ACS_2022" } })
                {
                    md.StdGeoLevelMetadata.AddPair("1", null, "04");
                    md.Serialize();
                }
                IBADemoCalcSummary[] summaries = new OnlineDemoCalcMethodGE(new[] { Var("KeyFacts", "TOTHH_CY") }).CalculateFeatures(new[] { fc.GetFeature(1) }, false, true);
                Assert.Equal(features[0].Summary.get_Value("TOTHH_CY"), summaries.Single().get_Value("TOTHH_CY"));
                Assert.Equal("false", Server.Requests.Last().Form["forStorage"]);
                // The request names the census hierarchy in usedata even though the metadata sets
                // no OnlineHierarchy.
                Assert.Contains("\"hierarchy\":\"census\"", Server.Requests.Last().Form["usedata"]);
            }
        }

        [Fact]
        public void StandardGeographiesOfAnExtentAreThoseTheServiceFindsIntersectingIt()
        {
            using (Session())
            {
                // The service finds only county 06037 intersecting the one-degree square. The
                // value comes from the county's own rectangle, not from the square.
                OnlineDemocalcFeature[] features = GeoenrichmentDemoCalc.GetStandardGeographiesByExtent(Square(-119, 34, 1), "US.Counties", new[] { Var("KeyFacts", "TOTPOP_CY") }).ToArray();

                Assert.Single(features);
                Assert.Equal("06037", features[0].Summary.Values["StdGeographyID"]);
                Assert.Equal(Math.Round(Service.Density("US", "TOTPOP_CY") * Area(-118.9, 33.7, -117.6, 34.8)), features[0].Summary.get_Value("TOTPOP_CY"));
                Assert.NotNull(features[0].Geometry);
            }
        }

        [Fact]
        public void WholeWorldIsEnrichedWithoutSourceCountryAndMissingRatesOfFloatingVariablesAreNaN()
        {
            using (Session(""))
            {
                // With no default country, the request carries no usedata at all, and the value
                // uses the world density.
                double world = GeoenrichmentDemoCalc.CalculateGeometries(new IGeometry[] { Square(10, 50, 1) }, new[] { Var("WorldFacts", "TOTPOP") }).Single().get_Value("TOTPOP");

                Assert.Equal(Count("", "TOTPOP", 10, 50, 1), world);
                Assert.Null(Server.Requests.Last().Form["usedata"]);
            }
            using (Session())
            {
                // The field types decide the empty result. A zero-size square has no area, so the
                // integer count comes out 0.0, while the double rate has no value and comes out
                // NaN.
                var rate = new Variable("AVGHHSZ_CY", "", "") { DataCollection = "KeyFacts", FieldType = esriFieldType.esriFieldTypeDouble };
                var count = new Variable("TOTHH_CY", "", "") { DataCollection = "KeyFacts", FieldType = esriFieldType.esriFieldTypeInteger };

                var summary = (SimpleDemoCalcSummary)GeoenrichmentDemoCalc.CalculateGeometries(new IGeometry[] { Square(-117, 33, 0) }, new[] { rate, count }).Single();

                Assert.True(double.IsNaN((double)summary.get_ValueAsObject("AVGHHSZ_CY")));
                Assert.Equal(0.0, summary.get_ValueAsObject("TOTHH_CY"));
            }
        }

        [Theory]
        [InlineData(null, "US.WholeUSA,US.States,US.Counties")]
        [InlineData("census", "US.WholeUSA,US.States")]
        public void UsableLevelsOfACountryAreThoseOfTheHierarchyOfTheSettings(string hierarchy, string levels)
        {
            using (var session = Session())
            {
                // With no hierarchy set, all three levels are usable. With census, US.Counties
                // drops out.
                session.Set("HierarchyForGeoEnrichmentCountry", hierarchy);

                Assert.Equal(levels, string.Join(",", Geoenrichment.DefaultCountryInfo.UsableLevelIDs));
            }
        }

        [Fact]
        public void DataCollectionOfDefaultCountryListsVisibleVariablesOnceAndCalculatesFeaturesByOID()
        {
            using (Session())
            {
                var collection = new GEDataCollection();
                // The data collection is checked first, and with no name it takes the default
                // country, US.
                collection.CheckDataAvailable();
                Variable[] variables = collection.GetListOfVariables().ToEnumerable<Variable>().ToArray();
                IFeatureClass fc = Polygons(Square(-117, 33, 0.5), Square(-112, 34, 1));
                IArray wanted = new ArrayClass();
                wanted.Add(variables.First(v => v.Name == "TOTPOP_CY"));
                var messages = new GPMessages();

                var results = (BADataCollectionCalcResults)collection.CalculateFeatures(fc.Search(null, false), wanted, null, messages);

                Assert.Equal("US", collection.CollectionName);
                // The four visible variables are each listed once, in this order.
                Assert.Equal(new[] { "TOTPOP_CY", "TOTHH_CY", "AVGHHSZ_CY", "POP65_CY" }, variables.Select(v => v.Name));
                Assert.Equal("KeyFacts", variables[0].DataCollection);
                Assert.Equal(2, results.Count);
                Assert.Equal(Count("US", "TOTPOP_CY", -112, 34, 1), results.GetResultByOID(2).Value("TOTPOP_CY"));
                // There are only two features, so OID 3 has no result. A clean run leaves no
                // messages.
                Assert.Null(results.GetResultByOID(3));
                Assert.Equal(0, messages.Count);
            }
        }

        [Fact]
        public void FeaturesTheServiceRefusesAreFoundByHalvingTheirChunkAndReported()
        {
            using (var session = Session())
            {
                // A limit of 2 study areas per request splits the five features into chunks [1,2],
                // [3,4] and [5], which is three requests.
                session.Set("MaxStudyAreasInEnrichRequest", "2");
                // The fourth square, at (10, 50), lies outside US data, and the service refuses
                // it. Its chunk [3,4] fails and is halved into [3] and [4], which is two more
                // requests and five in all. OID 4 alone is dropped and reported.
                IFeatureClass fc = Polygons(Square(-117, 33, 1), Square(-112, 34, 1), Square(-100, 40, 1), Square(10, 50, 1), Square(-90, 35, 1));
                IArray wanted = new ArrayClass();
                wanted.Add(Var("KeyFacts", "TOTPOP_CY"));
                var messages = new GPMessages();
                int before = Server.Requests.Count(r => r.Path.EndsWith("/enrich"));

                var results = (BADataCollectionCalcResults)new GEDataCollection().CalculateFeatures(fc.Search(null, false), wanted, null, messages);

                Assert.Equal(new[] { 1, 2, 3, 5 }, Enumerable.Range(0, results.Count).Select(i => results.GetResult(i).ObjectID));
                Assert.Equal(Count("US", "TOTPOP_CY", -100, 40, 1), results.GetResultByOID(3).Value("TOTPOP_CY"));
                Assert.Equal(5, Server.Requests.Count(r => r.Path.EndsWith("/enrich")) - before);
                Assert.Equal(new[] { "The enrichment service could not process the feature OBJECTID: 4.", "Number of features that could not be processed: 1." },
                    Enumerable.Range(0, messages.Count).Select(i => messages.GetMessage(i).Description));
            }
        }

        [Fact]
        public void DataCollectionRefusesOtherCountriesAndStopsWhenCancelled()
        {
            using (Session())
            {
                var collection = new GEDataCollection { CollectionName = "CA" };
                // A country other than the session's default is refused with this COM error before
                // any request is made.
                Assert.Equal(-2147220139, Assert.Throws<COMException>(() => collection.CheckDataAvailable()).ErrorCode);

                collection.CollectionName = "";
                IArray wanted = new ArrayClass();
                wanted.Add(Var("KeyFacts", "TOTPOP_CY"));
                // Continue of Cancelled returns false, so the calculation stops with a different
                // COM error instead of returning results.
                var e = Assert.Throws<COMException>(() => collection.CalculateFeatures(Polygons(Square(-117, 33, 1)).Search(null, false), wanted, new Cancelled(), null));
                Assert.Equal(-2147467260, e.ErrorCode);
            }
            // Standard geographies with the whole world are refused as such, not failed by the service.
            using (Session(""))
            {
                IFeatureClass fc = Polygons(Square(-114, 32, 1));
                using (var md = new MetadataValues(fc) { StdGeoLevelMetadata = new MetadataValues.StdGeoLevelsMd { DSLayerID = "US.States" } })
                {
                    md.StdGeoLevelMetadata.AddPair("1", null, "04");
                    md.Serialize();
                }
                IArray wanted = new ArrayClass();
                wanted.Add(Var("KeyFacts", "TOTPOP_CY"));
                var e = Assert.Throws<BAUserInfoException>(() => new GEDataCollection().CalculateFeatures(fc.Search(null, false), wanted, null, null));
                Assert.Contains("Choose a country", e.Message);
            }
        }

        [Fact]
        public void RetriesDebugLogFollowsTheOptionsFileFoundAtStart()
        {
            // The log path is written into the options file, so the test can read the log back.
            string folder = Path.Combine(Path.GetTempPath(), "g6_" + Guid.NewGuid().ToString("N")), log = Path.Combine(folder, "retries.log");
            string workingFolder = Directory.GetCurrentDirectory();
            AppDomain domain = null;
            Directory.CreateDirectory(folder);
            try
            {
                using (var session = Session())
                {
                    string token, referer;
                    // A token fetched from the server signs the requests made in the new domain.
                    AGOUtilities.GetToken(out token, out referer);
                    session.Set("AGO_Token", token);
                    session.Set("AGO_Referer", referer);
                    // The old content must be gone: the first line read back is the start message.
                    File.WriteAllText(log, "from an earlier run");
                    // The logger names a Windows path: here a file of that name in the working folder.
                    File.WriteAllLines(Path.Combine(folder, @"C:\Temp\_GERetriesLogOptions_"), new[] { log + "  # log file", "yes", "no // no times", "yes", "no" });
                    // The options file name is relative, so the new domain finds it only if the
                    // working folder is this one.
                    Directory.SetCurrentDirectory(folder);
                    // A domain of its own gives fresh statics, so the log options are read anew at
                    // its start.
                    domain = AppDomain.CreateDomain("g6", null, AppDomain.CurrentDomain.SetupInformation);
                    var start = (FreshStart)domain.CreateInstanceAndUnwrap(typeof(FreshStart).Assembly.FullName, typeof(FreshStart).FullName);

                    // The middle square, at (10, 50), is refused. Its chunk is split until the
                    // single feature OID 2 fails, leaving 2 results.
                    int results = start.Enrich(new[] { new[] { -117, 33, 1.0 }, new[] { 10, 50, 1.0 }, new[] { -100, 40, 1.0 } });

                    string[] lines = File.ReadAllLines(log);
                    Assert.Equal(2, results);
                    Assert.Equal("Start the processing of 3 input features (features in the current extent).", lines[0]);
                    Assert.Contains("    Start processing chunk with retries: [0..2] (3 features, OBJECTID: 1 - OBJECTID: 3)", lines);
                    Assert.Contains("        chunk.LeftHalf: [1..1] (1 features, OBJECTID: 2 - OBJECTID: 2)", lines);
                    Assert.Contains("            !Failure! 1 item in chunk - cannot split anymore.", lines);
                    Assert.Contains(lines, l => l.Contains("Feature OBJECTID: 2 failed"));
                    Assert.Contains("            !Success! After that the number of sucessfully processed features is 2", lines);
                    // Five enrich request addresses appear in the log, one per request.
                    Assert.Equal(5, lines.Count(l => l.StartsWith(Server.Url + "/geoenrichment/Geoenrichment/enrich?")));
                    Assert.Equal(">>> End processing chunk", lines.Last());
                }
            }
            finally
            {
                // The working folder is restored and the domain unloaded before the folder is
                // deleted.
                Directory.SetCurrentDirectory(workingFolder);
                if (domain != null)
                    AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void BoundariesOfALayerCarryTheSettingsFieldsUpToTheFeatureLimit()
        {
            using (var session = new OnlineSession())
            {
                // With a limit of 2, only the first two of the three features are sent.
                session.Set("OnlineReportsFeatureLimit", 2);
                IFeatureClass fc = Areas(new object[] { Square(-117, 33, 1), "A1", "North", 7, "1 Main St\nSuite 2" },
                    new object[] { Square(-112, 34, 1), "A2", "South \"Side\"", 8, null }, new object[] { Square(-100, 40, 1), "A3", "East", 9, "" });
                // The class has no LAT field. The settings built from this one therefore lose
                // LatitudeField, and each feature gets an empty LAT value.
                var settings = new BoundariesSettings { AreaIdField = "AREA", AreaDescField = "NAME", StoreIdField = "STORE", StoreAddressField = "ADDR", LatitudeField = "LAT", SiteName = "Site" };
                var builder = new BoundariesBuilder(settings, null, true);

                builder.Append(new FeatureLayerClass { FeatureClass = fc }, settings);
                Boundaries boundaries = builder.BuildBoundaries();

                // The JSON is URL-encoded and must be decoded before it is parsed.
                var recordSet = (Dictionary<string, object>)Json.Deserialize<Dictionary<string, object>>(System.Net.WebUtility.UrlDecode(boundaries.Json))["RecordSet"];
                var features = ((System.Collections.IEnumerable)recordSet["features"]).Cast<Dictionary<string, object>>().Select(f => (Dictionary<string, object>)f["attributes"]).ToArray();
                Assert.Equal("esriGeometryPolygon", recordSet["geometryType"]);
                Assert.Equal(2, features.Length);
                // The attribute order and values are fixed. NAME is copied to AREA_DESC, the
                // address keeps its line break, and SITE_NAME takes the settings' site name.
                Assert.Equal(new object[] { 0, "A1", "1 Main St\nSuite 2", "North", "North", 7, "", "Site" }, features[0].Values);
                Assert.Equal(new[] { "OID", "AREA", "address", "NAME", "AREA_DESC", "STORE_ID", "LAT", "SITE_NAME" }, features[0].Keys);
                // The second feature's NAME joins the area ID and the name with " - ", and keeps
                // the quotes.
                Assert.Equal("A2 - South \"Side\"", features[1]["NAME"]);
                Assert.Null(boundaries.Settings.LatitudeField);
                Assert.Equal("STORE", boundaries.StoreIdField);
            }
        }

        [Fact]
        public void StandardGeographyBoundariesJoinTheGeographyIDsOfEachFeature()
        {
            using (Session())
            {
                var metadata = new MetadataValues.StdGeoLevelsMd { DSLayerID = "US.States", OnlineDatasetID = "USA_2024", OnlineHierarchy = "main" };
                // Two pairs for OID 1 become one comma-joined ID, "06,32". OID 2 gets 04.
                metadata.AddPair("1", null, "06");
                metadata.AddPair("1", null, "32");
                metadata.AddPair("2", null, "04");
                IFeatureClass fc = Polygons(Square(-120, 35, 5), Square(-112, 33, 2));

                StdGeoLevelBoundaries boundaries = StdGeoLevelBoundaries.Create(new[] { fc.GetFeature(1), fc.GetFeature(2) }, metadata);

                Assert.Equal("[{\"sourceCountry\":\"US\",\"layer\":\"US.States\",\"ids\":[\"06,32\",\"04\"],\"hierarchy\":\"main\"}]", boundaries.Json);
                Assert.Equal(new[] { "US.States", "USA_2024", "main", "AREA_ID", "std.geo" },
                    new[] { boundaries.LayerID, boundaries.DatasetID, boundaries.OnlineHierarchy, boundaries.AreaIdField, boundaries.LayerName });
            }
        }

        [Fact]
        public void StandardGeographyTreeGivesUsableLevelsAndTheirChainsFromTheCountryDown()
        {
            // The lookups below may set the data set flag, so it is put back straight after them,
            // before the asserts.
            bool notAvailable = DatasetUtilities.bDatasetNotAvailable;
            using (ReportsSession())
            {
                StandardGeographyLevelInfo[] levels = BAOUtilities.GetUsableLevels().ToArray();
                List<HierarchyInfo> hierarchies = BAOUtilities.GetHierarchies("pc");
                DatasetUtilities.bDatasetNotAvailable = notAvailable;

                // All five levels are usable. Only the country level is the whole country.
                Assert.Equal(new[] { "co:Country:True", "st:States:False", "di:Districts:False", "pa:Postal regions:False", "pc:Postcodes:False" },
                    levels.Select(l => l.Level.ID + ":" + l.Level.Name + ":" + l.IsWholeCountry));
                // Both chains reaching pc start at the country with depth 0. The country itself
                // ends no chain, so it has no hierarchy.
                Assert.Equal(new[] { "Administrative: co/0 st/1 di/2 pc/3", "Postal: co/0 pa/1 pc/2" },
                    hierarchies.Select(h => h.Name + ":" + string.Concat(h.Hierarchy.Select(l => " " + l.ID + "/" + l.Depth))));
                Assert.Empty(BAOUtilities.GetHierarchies("co"));
            }
        }

        [Fact]
        public void StandardGeographiesAreFoundByNameLevelAndExtent()
        {
            using (var session = ReportsSession())
            {
                Func<IEnumerable<FeatureInfo>, string> ids = features => string.Join(",", features.Select(f => f.FeatureID));
                var extent = new BAOPolygon { rings = new[] { Corners(11, 48, 1) }, spatialReference = new BAOSpatialReference { wkid = 4326 } };

                // Names are given as comma-ended prefixes. "Stutt," matches units on the di and pc
                // levels only.
                Assert.Equal("di,pc", ids(BAOUtilities.GetStdGeoLevelsWithSpecificGeoUnits(null, "Stutt,").results[0].FeaturesAsArray));
                Assert.Equal("70173,80331", ids(BAOUtilities.BaseStdGeographiesByAttributes("pc", "Stutt,Muen,", null).results[0].Feature));
                Assert.Equal("08,09", ids(BAOUtilities.AllStdGeographyFeatures("st")));
                Assert.Equal("09162", ids(BAOUtilities.BaseStdGeographiesFromExtent("di", extent)));
                Assert.Equal("co,st,di,pa,pc", string.Join(",", BAOUtilities.BaseBAOGetStandardGeographies().Select(l => l.ID)));
                session.Set("DefaultOnlineDatasetID", "FRA_2024");
                // Once the default data set is one the service does not know, the lookup throws
                // with the service's message.
                Assert.Equal("Unknown data set: FRA_2024", Assert.Throws<BaoResponseException>(() => BAOUtilities.AllStdGeographyFeatures("st")).Message);
            }
        }

        [Fact]
        public void ChildUnitsOfALevelAreThoseUnderTheNamedParentsInTheDataSetsBranch()
        {
            using (var session = ReportsSession())
            using (new StdGeoDataset(session))
            {
                // The data set's Admin branch goes from st to di. Units of di under the st unit
                // named "Bay" give 09162.
                StdGeoUnitsInfo units = BAOUtilities.GetChildGeoUnitsOfGivenStdGeoLevel("di", "Bay,", "st");

                Assert.Equal(new[] { "09162" }, units.results[0].FeaturesAsArray.Select(f => f.FeatureID));
                // The parent level pa is not on the branch, so the lookup gives null.
                Assert.Null(BAOUtilities.GetChildGeoUnitsOfGivenStdGeoLevel("di", "Bay,", "pa"));
            }
        }

        /// <summary>
        /// Continue always returns false, so any loop that checks it stops at its first check.
        /// </summary>
        class Cancelled : ITrackCancel
        {
            public IProgressor Progressor { get { return null; } }
            public bool Continue() { return false; }
        }
    }
}
