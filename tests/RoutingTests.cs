/*
 * Runs the online routing solvers for service areas, location-allocation and origin-destination
 * matrices against the server that OnlineSession starts once for the process. Each test signs in
 * through a session that puts its settings back on Dispose. Inputs are points placed at plain
 * metre coordinates, so the expected distances and polygon extents can be worked out by hand from
 * the differences between them. Where a test changes shared state, such as the routing service's
 * destination limit or the solver factory's static catalogue, it resets that state so later tests
 * in the process start from the defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BABusinessObjectsLib;
using BAOLib.Network;
using dalraRa.BAOClient;
using dalraRa.Common.BAOnlineTools.DesireLines;
using dalraRa.Common.GEClient;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.NetworkAnalyst;
using OnlineServices;
using Xunit;

namespace dalraRa.Common.Tests
{
    /// <summary>
    /// All tests share one server and one signed-in user, so a test that changes a server setting
    /// must undo it in a finally block.
    /// </summary>
    public class RoutingTests
    {
        /// <summary>
        /// Category passed to RegisteredComponent so that, for the length of a test, the factory's
        /// catalogue of solvers includes AGOServiceAreaSolver.
        /// </summary>
        const string SolverCategory = "{284ACAAB-2B4D-4B20-B2E1-0CF199860C92}";

        /// <summary>
        /// Routing service of the shared server, created lazily once per process, so a setting
        /// changed here stays changed for every later test unless it is reset.
        /// </summary>
        static RoutingService Routing { get { return OnlineSession.Server.Service<RoutingService>(); } }

        // 60 km/h makes 1000 m a minute; distance breaks are miles.
        [Theory]
        [InlineData(esriBAServiceAreaCalcMethod.esriBAServiceAreaByTime, 1000.0)]
        [InlineData(esriBAServiceAreaCalcMethod.esriBAServiceAreaByDistance, 1609.344)]
        public void ServiceAreasAreSolvedOnlineForEachFacilityAndBreakInOrder(esriBAServiceAreaCalcMethod method, double metresPerBreakUnit)
        {
            using (new OnlineSession())
            {
                // Two breaks, 5 and 10, for each facility; CalcMethod takes the enum cast to int.
                var solver = new AGOServiceAreaSolver { CalcMethod = (int)method, Radii = new double[] { 5, 10 } };
                // The second facility is 100 km east and 50 km north of the first, so the centres
                // of its polygons cannot be mistaken for the first facility's.
                solver.Facilities = new object[] { RoutingData.Point(0, 0), RoutingData.Point(100000, 50000) };

                solver.Solve();

                // ResultServiceAreas comes back as an IGeometry array with one polygon per
                // facility and break, ordered by facility first and then by break.
                var areas = ((IGeometry[])solver.ResultServiceAreas).Cast<IPolygon>().ToArray();
                // Each row holds centre x, centre y and break, in the same facility-then-break
                // order as the results.
                var expected = new[] { new[] { 0.0, 0, 5 }, new[] { 0.0, 0, 10 }, new[] { 100000.0, 50000, 5 }, new[] { 100000.0, 50000, 10 } };
                Assert.Equal(expected.Length, areas.Length);
                for (int i = 0; i < areas.Length; i++)
                {
                    IEnvelope extent = areas[i].Envelope;
                    // The envelope's centre must match its facility to three decimals, so each
                    // polygon lies symmetrically around its facility.
                    Assert.Equal(expected[i][0], (extent.XMin + extent.XMax) / 2, 3);
                    Assert.Equal(expected[i][1], (extent.YMin + extent.YMax) / 2, 3);
                    // The envelope height is the diameter, twice the break in metres. For time, a
                    // 10-minute break gives 2·10·1000 = 20000 m; for distance, 10 miles gives
                    // 2·10·1609.344 = 32186.88 m.
                    Assert.Equal(2 * expected[i][2] * metresPerBreakUnit, extent.Height, 3);
                    // Result polygons must be in Web Mercator whichever method is used.
                    Assert.Equal(RoutingData.WebMercator, areas[i].SpatialReference.FactoryCode);
                }
            }
        }

        [Fact]
        public void ServiceAreaByTravelModeSendsTheModeOfTheService()
        {
            using (new OnlineSession())
            {
                var solver = new AGOServiceAreaSolver();

                // The default mode and the list of mode names are expected exactly as the service
                // reports them, in this order.
                Assert.Equal("Driving Time", solver.DefaultTravelMode);
                Assert.Equal(new[] { "Driving Distance", "Driving Time", "Walking Time" }, Enumerable.Range(0, solver.TravelModeCount).Select(i => solver.GetTravelMode(i).Name));
                // GetTravelModeByName returns an AgoTravelMode, and Walking Time measures its
                // impedance in minutes.
                var walking = (AgoTravelMode)solver.GetTravelModeByName("Walking Time");
                Assert.Equal((int)ESRI.ArcGIS.Geodatabase.esriNetworkAttributeUnits.esriNAUMinutes, walking.Units);

                solver.CalcMethod = (int)esriBAServiceAreaCalcMethod.esriBAServiceAreaByTravelMode;
                solver.TravelMode = "Walking Time";
                solver.Radii = new double[] { 12 };
                solver.Facilities = new object[] { RoutingData.Point(0, 0) };
                solver.Solve();

                // The expected walking speed is 5000 m an hour, about 83.33 m a minute, so a
                // 12-minute break spans 2·12·83.33 = 2000 m in height.
                Assert.Equal(2 * 12 * 5000.0 / 60, ((IPolygon)((IGeometry[])solver.ResultServiceAreas)[0]).Envelope.Height, 3);
            }
        }

        /// <summary>
        /// The cases are signed in, signed out, and signed in with a local streets network present.
        /// The online solver is the default only when signed in, even if a local network exists.
        /// </summary>
        [Theory]
        [InlineData(true, false, "ArcGisOnlineDriveTimeEngine")]
        [InlineData(false, false, "")]
        [InlineData(true, true, "ArcGisOnlineDriveTimeEngine")]
        public void OnlineSolverRegisteredInCategoryIsTheDefaultOnlyWhenSignedIn(bool signedIn, bool streets, string solverId)
        {
            using (var dir = new TempDir())
            using (var session = new OnlineSession(signedIn))
            using (new RegisteredComponent(typeof(AGOServiceAreaSolver), SolverCategory))
            {
                // Clears any saved drive-time method, so the factory must choose its default from
                // the sign-in state and the available networks.
                session.Set("CurrentDriveTimeAlgorithmMethod", null);
                // Writes a one-line network description file so that the StreetsNetwork setting in
                // the third case points at a file that exists.
                System.IO.File.WriteAllLines(dir["Streets.nd"], new[] { "Minutes,esriNAUTCost" });
                session.Set("StreetsNetwork", streets ? dir["Streets.nd"] : null);
                // The catalogue reads the registered solvers once a process, as at the host's start.
                typeof(BAServiceAreaSolversFactory).GetField("s_soverId2SolverInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

                // An empty string means the factory has no default solver when signed out.
                Assert.Equal(solverId, BAServiceAreaSolversFactory.DefaultSolverID);
                // CanBuildDriveTime(false) follows the sign-in state in every case.
                Assert.Equal(signedIn, BAServiceAreaSolversFactory.CanBuildDriveTime(false));
                // The solver can still be fetched by its ID even in the case where it is not the
                // default.
                Assert.IsType<AGOServiceAreaSolver>(BAServiceAreaSolversFactory.GetSolver(AGOServiceAreaSolver.SOLVERID));
            }
        }

        [Fact]
        public void LocationAllocationChoosesCandidateOnlineAndMapsResultsToInputFeatures()
        {
            using (new OnlineSession())
            {
                var solver = new AGOLocationAllocationSolver();
                solver.Init(null, null);
                solver.AddFacilities(baLAFacilityType.ExistingFacility, RoutingData.Layer(500), false, "", "");
                solver.AddFacilities(baLAFacilityType.CandidateFacility, RoutingData.Layer(5000, 10500, 20000), false, "", "");
                solver.SetDemands(RoutingData.Layer(0, 1000, 10000, 11000), false, "", "POP");
                // Cutoff 1.5 and transformation factor 2.5 are set here, and below they are
                // checked as form fields of the job request.
                solver.PutImpedanceOptions("Minutes", 1.5, esriNAImpedanceTransformationType.esriNAImpedanceTransformationExponential, 2.5);
                solver.ProblemType = esriNALocationAllocationProblemType.esriNALAMinimizeImpedance;
                solver.NumberFacilitiesToLocate = 1;
                solver.TargetMarketSharePercentage = 12.5;

                // German culture uses a comma as its decimal separator, so solving under it checks
                // that numbers are still sent with a period, such as "1.5".
                using (new TempCulture("de-DE"))
                    solver.Solve();

                // The last submitJob request the server received is this test's job; the indexer
                // reads its form fields by name.
                OnlineRequest sent = OnlineSession.Server.Requests.Last(r => r.Path.EndsWith("/submitJob"));
                Assert.Equal(new[] { "1.5", "12.5", "2.5" }, new[] { "Default_Measurement_Cutoff", "Target_Market_Share", "Measurement_Transformation_Factor" }.Select(n => sent[n]));

                // Each connecting line pairs a network facility OID with a network demand OID.
                // Facility rows are looked up at OID minus one, so they are expected in OID order
                // starting at 1.
                List<object[]> lines = RoutingData.Rows(solver.OutputConnectingLinesFeatureClass, "FacilityOID", "DemandOID");
                List<object[]> facilities = RoutingData.Rows(solver.OutputFacilitiesFeatureClass, "FacilityType");
                var allocated = new Dictionary<int, string>();
                foreach (object[] line in lines)
                {
                    int facility = (int)line[0];
                    // FacilityType is stored as a short and cast to the enum before it is used to
                    // pick the input layer.
                    var type = (baLAFacilityType)(short)facilities[facility - 1][0];
                    // Network OIDs are mapped back to the OIDs of the input layer of that facility
                    // type.
                    int input = solver.GetInputFacilitiesOIDsCorrespondingToNetworkFacilitiesOIDs(type, new[] { facility })[0];
                    int demand = solver.GetInputDemandsOIDsCorrespondingToNetworkDemandsOIDs(new[] { (int)line[1] })[0];
                    // Each demand ends up mapped to text such as "CandidateFacility 2".
                    allocated[demand] = type + " " + input;
                }
                // Expected: demands at 0 and 1000 go to the existing facility at 500, and demands
                // at 10000 and 11000 go to the candidate at 10500, the nearest in each case, with
                // OIDs counted from 1 in the order given.
                Assert.Equal("ExistingFacility 1", allocated[1]);
                Assert.Equal("ExistingFacility 1", allocated[2]);
                Assert.Equal("CandidateFacility 2", allocated[3]);
                Assert.Equal("CandidateFacility 2", allocated[4]);
            }
        }

        /// <summary>
        /// The expected metre distances are divided by metresPerResultUnit. For drive time, 1000
        /// matches the server's 1000 m a minute stated above.
        /// </summary>
        [Theory]
        [InlineData(esriDistanceCalcType.CenterToCenterDriveTime, esriUnits.esriMiles, 1000.0)]
        [InlineData(esriDistanceCalcType.esriDistanceCalcStraightLine, esriUnits.esriKilometers, 1000.0)]
        [InlineData(esriDistanceCalcType.esriDistanceCalcStraightLine, esriUnits.esriMeters, 1.0)]
        public void OriginDestinationMatrixIsSolvedOnline(esriDistanceCalcType calcType, esriUnits unit, double metresPerResultUnit)
        {
            using (new OnlineSession())
            {
                var matrix = new ODMatrixOnline();
                matrix.Init(calcType, unit);
                // Distances are the absolute differences of the coordinates, so origin 1 at 3000
                // gets 1500, 1500 and 7500 to the three destinations.
                matrix.SetOrigins(RoutingData.Points(0, 3000));
                matrix.SetDestinations(RoutingData.Points(1500, 4500, 10500));

                matrix.Solve();

                // GetDistancesForOrigin returns a double array in destination order.
                Assert.Equal(new[] { 1500, 4500, 10500 }.Select(m => m / metresPerResultUnit), (double[])matrix.GetDistancesForOrigin(0));
                Assert.Equal(new[] { 1500, 1500, 7500 }.Select(m => m / metresPerResultUnit), (double[])matrix.GetDistancesForOrigin(1));
            }
        }

        [Fact]
        public void DestinationsBeyondTheServiceLimitHaveNoDistance()
        {
            using (new OnlineSession())
            {
                // Allows only two destinations. The limit is put back to 1000 in finally because
                // the server is shared by later tests.
                Routing.MaximumDestinations = 2;
                try
                {
                    var matrix = new ODMatrixOnline();
                    matrix.Init(esriDistanceCalcType.esriDistanceCalcStraightLine, esriUnits.esriKilometers);
                    matrix.SetOrigins(RoutingData.Points(0));
                    matrix.SetDestinations(RoutingData.Points(1500, 4500, 10500));

                    matrix.Solve();

                    // The first two destinations get 1.5 and 4.5 km, and the one past the limit
                    // gets -1.
                    Assert.Equal(new[] { 1.5, 4.5, -1 }, (double[])matrix.GetDistancesForOrigin(0));
                }
                finally
                {
                    Routing.MaximumDestinations = 1000;
                }
            }
        }

        [Fact]
        public void FailedMatrixJobThrowsItsErrorMessage()
        {
            using (new OnlineSession())
            {
                var matrix = new ODMatrixOnline();
                matrix.Init(esriDistanceCalcType.CenterToCenterDriveTime, esriUnits.esriMiles);
                // An empty set of origins makes the server's job fail.
                matrix.SetOrigins(RoutingData.Points());
                matrix.SetDestinations(RoutingData.Points(1500));

                // Solve raises the failed job as a BaoResponseException that carries the server's
                // message unchanged.
                var e = Assert.Throws<BaoResponseException>(() => matrix.Solve());

                Assert.Equal("Origins and destinations must each hold at least one feature.", e.Message);
            }
        }
    }
}
