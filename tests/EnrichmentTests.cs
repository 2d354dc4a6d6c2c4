using System;
using System.Linq;
using System.Runtime.InteropServices;
using BABusinessObjectsLib;
using dalraRa.BAOClient;
using dalraRa.Common.GEClient;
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
        static OnlineServer Server { get { return OnlineSession.Server; } }

        // E8
        [Fact]
        public void OnlineMethodEnrichesGeometriesWithValuesOfTheirArea()
        {
            using (Session())
            {
                var method = new OnlineDemoCalcMethodGE(new[] { Var("KeyUSFacts", "TOTPOP_CY"), Var("KeyUSFacts", "AVGHHSZ_CY") });

                IBADemoCalcSummary[] summaries = method.CalculateGeoms(new IGeometry[] { Square(-117, 33, 0.5), Square(-112, 34, 1) }, false, false);

                Assert.Equal(2, summaries.Length);
                Assert.Equal(Count("US", "TOTPOP_CY", -117, 33, 0.5), summaries[0].get_Value("TOTPOP_CY"));
                Assert.Equal(Count("US", "TOTPOP_CY", -112, 34, 1), summaries[1].get_Value("TOTPOP_CY"));
                Assert.Equal(2.5, summaries[1].get_Value("AVGHHSZ_CY"), 2);
            }
        }

        [Theory]
        [InlineData(esriDistanceCalcType.esriDistanceCalcStraightLine, (int)esriUnits.esriMiles, 1.609344)]
        [InlineData(esriDistanceCalcType.esriDistanceCalcMaximumDriveTime, (int)esriDriveTimeUnits.esriDriveTimeUnitsMinutes, GeoenrichmentService.RoadKmPerMinute * GeoenrichmentService.RoadFactor)]
        public void PointsAreEnrichedOnceForEveryRadiusOfTheirAreas(esriDistanceCalcType calcType, int units, double kmPerUnit)
        {
            using (Session())
            {
                var method = new OnlineDemoCalcMethodGE(new[] { Var("Age", "POP65_CY") });
                var points = new IPoint[] { new PointClass { X = -117, Y = 33 }, new PointClass { X = -112, Y = 34 } };

                IBADemoCalcSummary[] summaries = method.CalculateDriveTimes(points, false, true, calcType, units, new[] { 1.0, 3.0 });

                double density = Service.Density("US", "POP65_CY");
                Func<double, double> expected = r => Math.Round(density * Math.PI * r * kmPerUnit * r * kmPerUnit);
                Assert.Equal(new[] { expected(1), expected(3), expected(1), expected(3) }, summaries.Select(s => s.get_Value("POP65_CY")));
                Assert.Equal("false", Server.Requests.Last().Form["forStorage"]);
            }
        }

        [Fact]
        public void StandardGeographiesAreEnrichedByTheirIDsAndCommaJoinedIDsMakeOneArea()
        {
            using (Session())
            {
                OnlineDemocalcFeature[] features = GeoenrichmentDemoCalc.CalculateBoundaries("US", "US.States", new[] { "04", "06,32" }, new[] { Var("KeyUSFacts", "TOTHH_CY") }, false, true).ToArray();

                double density = Service.Density("US", "TOTHH_CY");
                Assert.Equal(2, features.Length);
                Assert.Equal(Math.Round(density * Area(-114.8, 31.3, -109.0, 37.0)), features[0].Summary.get_Value("TOTHH_CY"));
                Assert.Equal(Math.Round(density * (Area(-124.4, 32.5, -114.1, 42.0) + Area(-120.0, 35.0, -114.0, 42.0))), features[1].Summary.get_Value("TOTHH_CY"));
                Assert.Equal(2, ((IGeometryCollection)features[1].Geometry).GeometryCount);
                Assert.Equal(4326, features[1].Geometry.SpatialReference.FactoryCode);
            }
        }

        [Fact]
        public void StandardGeographiesOfAnExtentAreThoseTheServiceFindsIntersectingIt()
        {
            using (Session())
            {
                OnlineDemocalcFeature[] features = GeoenrichmentDemoCalc.GetStandardGeographiesByExtent(Square(-119, 34, 1), "US.Counties", new[] { Var("KeyUSFacts", "TOTPOP_CY") }).ToArray();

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
                double world = GeoenrichmentDemoCalc.CalculateGeometries(new IGeometry[] { Square(10, 50, 1) }, new[] { Var("KeyGlobalFacts", "TOTPOP") }).Single().get_Value("TOTPOP");

                Assert.Equal(Count("", "TOTPOP", 10, 50, 1), world);
                Assert.Null(Server.Requests.Last().Form["usedata"]);
            }
            using (Session())
            {
                var rate = new Variable("AVGHHSZ_CY", "", "") { DataCollection = "KeyUSFacts", FieldType = esriFieldType.esriFieldTypeDouble };
                var count = new Variable("TOTHH_CY", "", "") { DataCollection = "KeyUSFacts", FieldType = esriFieldType.esriFieldTypeInteger };

                var summary = (SimpleDemoCalcSummary)GeoenrichmentDemoCalc.CalculateGeometries(new IGeometry[] { Square(-117, 33, 0) }, new[] { rate, count }).Single();

                Assert.True(double.IsNaN((double)summary.get_ValueAsObject("AVGHHSZ_CY")));
                Assert.Equal(0.0, summary.get_ValueAsObject("TOTHH_CY"));
            }
        }

        // E9
        [Fact]
        public void DataCollectionOfDefaultCountryListsVisibleVariablesOnceAndCalculatesFeaturesByOID()
        {
            using (Session())
            {
                var collection = new GEDataCollection();
                collection.CheckDataAvailable();
                Variable[] variables = collection.GetListOfVariables().ToEnumerable<Variable>().ToArray();
                IFeatureClass fc = Polygons(Square(-117, 33, 0.5), Square(-112, 34, 1));
                IArray wanted = new ArrayClass();
                wanted.Add(variables.First(v => v.Name == "TOTPOP_CY"));
                var messages = new GPMessages();

                var results = (BADataCollectionCalcResults)collection.CalculateFeatures(fc.Search(null, false), wanted, null, messages);

                Assert.Equal("US", collection.CollectionName);
                Assert.Equal(new[] { "TOTPOP_CY", "TOTHH_CY", "AVGHHSZ_CY", "POP65_CY" }, variables.Select(v => v.Name));
                Assert.Equal("KeyUSFacts", variables[0].DataCollection);
                Assert.Equal(2, results.Count);
                Assert.Equal(Count("US", "TOTPOP_CY", -112, 34, 1), results.GetResultByOID(2).Value("TOTPOP_CY"));
                Assert.Null(results.GetResultByOID(3));
                Assert.Equal(0, messages.Count);
            }
        }

        [Fact]
        public void FeaturesTheServiceRefusesAreFoundByHalvingTheirChunkAndReported()
        {
            using (var session = Session())
            {
                session.Set("MaxStudyAreasInEnrichRequest", "2");
                IFeatureClass fc = Polygons(Square(-117, 33, 1), Square(-112, 34, 1), Square(-100, 40, 1), Square(10, 50, 1), Square(-90, 35, 1));
                IArray wanted = new ArrayClass();
                wanted.Add(Var("KeyUSFacts", "TOTPOP_CY"));
                var messages = new GPMessages();
                int before = Server.Requests.Count(r => r.Path.EndsWith("/enrich"));

                var results = (BADataCollectionCalcResults)new GEDataCollection().CalculateFeatures(fc.Search(null, false), wanted, null, messages);

                Assert.Equal(new[] { 1, 2, 3, 5 }, Enumerable.Range(0, results.Count).Select(i => results.GetResult(i).ObjectID));
                Assert.Equal(Count("US", "TOTPOP_CY", -100, 40, 1), results.GetResultByOID(3).Value("TOTPOP_CY"));
                Assert.Equal(5, Server.Requests.Count(r => r.Path.EndsWith("/enrich")) - before);
                Assert.Equal(new[] { "Ge failed single feature processing by ge: OBJECTID: 4.", "Ge number of failed features: 1." },
                    Enumerable.Range(0, messages.Count).Select(i => messages.GetMessage(i).Description));
            }
        }

        [Fact]
        public void DataCollectionRefusesOtherCountriesAndStopsWhenCancelled()
        {
            using (Session())
            {
                var collection = new GEDataCollection { CollectionName = "CA" };
                Assert.Equal(-2147220139, Assert.Throws<COMException>(() => collection.CheckDataAvailable()).ErrorCode);

                collection.CollectionName = "";
                IArray wanted = new ArrayClass();
                wanted.Add(Var("KeyUSFacts", "TOTPOP_CY"));
                var e = Assert.Throws<COMException>(() => collection.CalculateFeatures(Polygons(Square(-117, 33, 1)).Search(null, false), wanted, new Cancelled(), null));
                Assert.Equal(-2147467260, e.ErrorCode);
            }
        }

        class Cancelled : ITrackCancel
        {
            public IProgressor Progressor { get { return null; } }
            public bool Continue() { return false; }
        }
    }
}
