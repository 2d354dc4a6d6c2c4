/*
 * Exercises the library's mapping helpers: ring, graduated and unique-value renderers, image
 * export through a HostView that records what it draws, spatial reference building, find-similar
 * key choice, script validation and small geometry utilities. Each test builds its own data with
 * MappingData, mostly a feature class in a fresh workspace whose rows hold attribute values
 * without shapes, then calls one helper and checks the renderer, extent, reference or text it
 * leaves behind. A test that changes a global setting wraps it in TempGlobalValue, so the registry
 * value is put back when the using block ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BACommonInterfacesLib;
using BADatasetsManagerLib;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class MappingTests
    {
        [Fact]
        public void ExtensionLicenceChecksRefuse()
        {
            // The test expects every licence query to refuse and CheckNetworkAnalystExtension to
            // go further and throw a user-facing exception.
            Assert.False(Utilities.IsBAExtensionLicenseCheckedOut());
            Assert.False(SegmentationLicenseChecker.IsLicensed(null));
            Assert.False(Utilities.IsServer());
            Assert.Equal(esriLicenseStatus.esriLicenseNotLicensed,
                Utilities.GetExtensionLicenseStatus(esriLicenseExtensionCode.esriLicenseExtensionCodeNetwork));
            Assert.Throws<BAUserInfoException>(() => Utilities.CheckNetworkAnalystExtension());
        }

        [Fact]
        public void RingsGetOneSymbolAndUnitLabelPerRing()
        {
            // Four polygon features carry RING values 1, 2, 2 and 3, so the renderers see three
            // distinct values with 2 repeated.
            IFeatureClass fc = MappingData.FeatureClass(MappingData.NewWorkspace(), esriGeometryType.esriGeometryPolygon,
                new[] { MappingData.Field("RING", esriFieldType.esriFieldTypeInteger) }, new object[] { 1 }, new object[] { 2 }, new object[] { 2 }, new object[] { 3 });
            // Three layers over one class let each renderer call write to a layer of its own;
            // driven starts with a simple renderer.
            var layer = new FeatureLayerClass { FeatureClass = fc };
            var driven = new FeatureLayerClass { FeatureClass = fc, Renderer = new SimpleRendererClass() };
            var target = new FeatureLayerClass { FeatureClass = fc };

            RendererUtilities.CreateSymbolsRings(layer, "RING", "Miles", false);
            RendererUtilities.CreateSymbolDrivenRing(driven, true);
            RendererUtilities.CreateSymbolsTargetMap(target, "RING", "1", "2", true);

            var renderer = (IUniqueValueRenderer)layer.Renderer;
            // Ring values come out descending (3, 2, 1), and each label joins the value with the
            // unit passed in, so ring 2 reads "2 Miles".
            Assert.Equal(new[] { "3", "2", "1" }, Enumerable.Range(0, renderer.ValueCount).Select(renderer.get_Value).ToArray());
            Assert.Equal("2 Miles", renderer.get_Label("2"));
            // The fill symbol for value 3 has an outline of red 255, green 255, blue 0.
            var outline = (IRgbColor)((IFillSymbol)renderer.get_Symbol("3")).Outline.Color;
            Assert.Equal(new[] { 255, 255, 0 }, new[] { outline.Red, outline.Green, outline.Blue });
            Assert.Equal("RING", layer.DisplayField);

            // Called on the same layer, the Thiessen renderer replaces the ring renderer and lists
            // the same three values ascending.
            RendererUtilities.CreateSymbolsThiessenPolygons(layer, "RING", false);
            var thiessen = (IUniqueValueRenderer)layer.Renderer;
            Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, thiessen.ValueCount).Select(thiessen.get_Value).ToArray());
            Assert.Equal(3, ((IUniqueValueRenderer)RendererUtilities.GetFindSimilarRenderer(layer, fc.FindField("RING"), 3)).ValueCount);
            // One customer has STORE "A" and one a null STORE; the null row is expected under the
            // value "No value". Values are sorted before comparing because their order is not part
            // of the check.
            IFeatureClass customers = MappingData.FeatureClass(MappingData.NewWorkspace(), esriGeometryType.esriGeometryPoint,
                new[] { MappingData.Field("STORE", esriFieldType.esriFieldTypeString) }, new object[] { "A" }, new object[] { null });
            var byStore = (IUniqueValueRenderer)RendererUtilities.CreateSymbolsByAssignField(new FeatureLayerClass { FeatureClass = customers }, "STORE");
            Assert.Equal(new[] { "A", "No value" }, Enumerable.Range(0, byStore.ValueCount).Select(byStore.get_Value).OrderBy(v => v).ToArray());
            // CreateSymbolDrivenRing keeps driven's simple renderer, and both it and the
            // target-map layer end at 50 percent transparency.
            Assert.IsType<SimpleRendererClass>(driven.Renderer);
            Assert.Equal(new[] { 50, 50 }, new[] { driven, target }.Select(l => ((ILayerEffects)l).Transparency));
        }

        [Fact]
        public void GraduatedSymbolsLabelNaturalBreakClasses()
        {
            // Six sales values fall in three tight pairs (1/2, 10/11, 20/21), so three
            // natural-break classes are expected to split between the pairs.
            IFeatureClass fc = MappingData.FeatureClass(MappingData.NewWorkspace(), esriGeometryType.esriGeometryPoint,
                new[] { MappingData.Field("SALES", esriFieldType.esriFieldTypeDouble) },
                new object[] { 1.0 }, new object[] { 2.0 }, new object[] { 10.0 }, new object[] { 11.0 }, new object[] { 20.0 }, new object[] { 21.0 });
            var layer = new FeatureLayerClass { FeatureClass = fc };

            // The ramp name matches nothing, yet symbols are still expected: the last class gets a
            // simple marker symbol.
            RendererUtilities.CreateSymbolsGraduated(layer, fc.FindField("SALES"), 3, null, 1, "NoSuchRamp");

            var renderer = (ClassBreaksRendererClass)layer.Renderer;
            Assert.Equal(1.0, renderer.MinimumBreak);
            // Labels use one decimal; the first class reads "< 2.0" and later ones run from the
            // previous upper break, so upper breaks 2, 11 and 21 give low breaks 1 (the minimum),
            // 2 and 11.
            Assert.Equal(new[] { "< 2.0", "2.0 - 11.0", "11.0 - 21.0" }, Enumerable.Range(0, renderer.BreakCount).Select(renderer.get_Label).ToArray());
            Assert.Equal(new[] { 1.0, 2.0, 11.0 }, Enumerable.Range(0, 3).Select(renderer.get_LowBreak).ToArray());
            Assert.IsType<SimpleMarkerSymbolClass>(renderer.get_Symbol(2));
        }

        [Fact]
        public void ImageExportWidensTheViewToTheImageShape()
        {
            // A 10 by 10 view is exported into a 400 by 200 pixel image.
            var view = new HostView { Extent = MappingData.Envelope(0, 0, 10, 10) };
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmp");
            var rect = new tagRECT { right = 400, bottom = 200 };

            new ImageCreator(view).CreateImage(file, MappingData.Envelope(0, 0, 10, 10), rect);
            byte[] bmp = System.IO.File.ReadAllBytes(file);
            System.IO.File.Delete(file);

            // The image is twice as wide as tall, so the square extent widens about its centre x =
            // 5 to width 20: from 5 - 10 = -5 to 5 + 10 = 15, with y kept at 0 to 10.
            Assert.Equal(new[] { -5.0, 0, 15, 10 }, new[] { view.Extent.XMin, view.Extent.YMin, view.Extent.XMax, view.Extent.YMax });
            Assert.Equal(400, view.Drawn.right);
            // The view is asked to draw at 96 dpi into the given pixel rectangle.
            Assert.Equal(96, view.Dpi);
            // Offsets 18 and 22 of a BMP file hold the width and height of its info header, so the
            // written file is 400 by 200 pixels.
            Assert.Equal(new[] { 400, 200 }, new[] { BitConverter.ToInt32(bmp, 18), BitConverter.ToInt32(bmp, 22) });

            // A 200 by 100 extent into a square 300 by 300 image: the height grows to match the
            // width about centre y = 100, giving y 0 to 200 with x unchanged.
            view.Extent = MappingData.Envelope(100, 50, 300, 150);
            new ImageCreator(view).CreateImage(file, MappingData.Envelope(100, 50, 300, 150), new tagRECT { right = 300, bottom = 300 });
            System.IO.File.Delete(file);
            Assert.Equal(new[] { 100.0, 0, 300, 200 }, new[] { view.Extent.XMin, view.Extent.YMin, view.Extent.XMax, view.Extent.YMax });
        }

        [Fact]
        public void ImageExportCanSwitchTheMapToAConicSystemAboutTheView()
        {
            // The view spans longitude 0 to 10 and latitude 40 to 50; miles are set as distance
            // units so the test can check they survive the switch.
            var view = new HostView { Extent = MappingData.Envelope(0, 40, 10, 50) };
            view.FocusMap.DistanceUnits = esriUnits.esriMiles;
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmp");

            // With UpdateSpatialReference on, the export switches the map to a conic system built
            // about the view.
            using (new TempGlobalValue("UpdateSpatialReference", "True"))
                new ImageCreator(view).CreateImage(file, MappingData.Envelope(0, 40, 10, 50), new tagRECT { right = 100, bottom = 100 });
            System.IO.File.Delete(file);

            var sr = (IProjectedCoordinateSystem)view.FocusMap.SpatialReference;
            // Code 54027, with both standard parallels at the view's centre latitude 45 and the
            // second 0.000001 below it.
            Assert.Equal(54027, sr.FactoryCode);
            Assert.Equal(new[] { 45, 45 - 0.000001 }, new[] { sr.StandardParallel1, sr.StandardParallel2 });
            // The view's extent now carries the very same reference object as the map.
            Assert.Same(sr, view.Extent.SpatialReference);
            Assert.Equal(esriUnits.esriMiles, view.FocusMap.DistanceUnits);
            // An envelope further east, given its own conic system and then projected into sr,
            // ends up holding sr itself.
            IEnvelope east = MappingData.Envelope(20, 40, 30, 50);
            east.SpatialReference = SRUtilities.CreateEquidistantConicCS(east);
            SRUtilities.ProjectGeom(east, sr);
            Assert.Same(sr, east.SpatialReference);
        }

        [Theory]
        [InlineData("x", "y", "CODE", "x,y,z", "1,2,3", 0)]
        [InlineData("x", "", "STORE_ID", "7,8,9", "1,2,3", 0)]
        [InlineData("x", "x", "NAME", "A,B", "2,3", 15)]
        public void FindSimilarKeyIsTheFirstFieldOfUniqueValues(string code1, string code2, string expectedField, string expectedIds, string expectedOids, double extentFrom)
        {
            // Three points: NAME A, A, B; CODE from the theory data for the first two and z for
            // the third; STORE_ID 7, 8, 9.
            IFeatureClass fc = MappingData.FeatureClass(MappingData.NewWorkspace(), esriGeometryType.esriGeometryPoint,
                new[] { MappingData.Field("NAME", esriFieldType.esriFieldTypeString), MappingData.Field("CODE", esriFieldType.esriFieldTypeString),
                        MappingData.Field("STORE_ID", esriFieldType.esriFieldTypeInteger) },
                new object[] { "A", code1, 7 }, new object[] { "A", code2, 8 }, new object[] { "B", "z", 9 });
            // Feature oid is placed at x = oid * 10, so the points sit at x = 10, 20 and 30.
            for (int oid = 1; oid <= 3; oid++)
            {
                IFeature feature = fc.GetFeature(oid);
                feature.Shape = new PointClass { X = oid * 10 };
                feature.Store();
            }
            var ids = new Queue<string>();
            var oids = new Queue<string>();
            string field;
            // A positive extentFrom gives an envelope from x = extentFrom to extentFrom + 20; 15
            // gives 15 to 35, which holds features 2 and 3 only.
            IGeometry extent = extentFrom > 0 ? MappingData.Envelope(extentFrom, -1, extentFrom + 20, 1) : null;

            // The key is the first field, in field order, whose values are distinct over the
            // features considered. In the first case NAME repeats A, so CODE (x, y, z) wins; in
            // the second CODE holds an empty value, so STORE_ID wins; in the third only features 2
            // and 3 count, and NAME is already A, B.
            FindSimilarUtilities.GetIDs(new FeatureLayerClass { FeatureClass = fc }, extent, ref ids, ref oids, out field);

            Assert.Equal(expectedField, field);
            Assert.Equal(expectedIds, string.Join(",", ids));
            Assert.Equal(expectedOids, string.Join(",", oids));
        }

        [Theory]
        [InlineData(esriBAScriptLanguage.esriBASL_Python, "[POP] * 2 + [REGION_ID]", "")]
        [InlineData(esriBAScriptLanguage.esriBASL_VBScript, "!POP! + !HH!", "Unknown field names: HH")]
        [InlineData(esriBAScriptLanguage.esriBASL_VBScript, "[POP] * 2", "Value expected at 1")]
        [InlineData(esriBAScriptLanguage.esriBASL_Python, " ", "Script is empty.")]
        public void ScriptValidationReportsTheFirstProblem(esriBAScriptLanguage language, string script, string expected)
        {
            // Each case validates against a field set holding only POP.
            var service = new ScriptServiceDesktop(language);

            // ValidateScript returns a task; Result blocks until it finishes.
            var errors = service.ValidateScript(script, new HashSet<string> { "POP" }).Result;

            // Messages are joined with "|", and each expected string holds at most one. The Python
            // script is expected to give no message, "!HH!" names a field outside the set, the
            // bracketed VBScript fails at position 1, and a blank script is reported as empty.
            Assert.Equal(expected, string.Join("|", errors.Select(e => ((ScriptValidationError)e).Message)));
            // ConvertLangEnum maps the service's language back to the enum value the service was
            // made with.
            Assert.Equal(language, ScriptServiceDesktop.ConvertLangEnum(service.ScriptLanguage));
        }

        [Theory]
        [InlineData("29.5", 102003, 29.5)]
        [InlineData("Center", 102003, 0)]
        [InlineData(null, 4269, 0)]
        public void DefaultSpatialReferenceComesFromTheDatasetProjections(string parallel1, int expectedCode, double expectedParallel1)
        {
            // Without a Projections task the default is expected to be code 4269; with one, its
            // DefaultSRParams give the projected system 102003.
            var dataset = new DSDataset { ID = "ds" };
            if (parallel1 != null)
            {
                var srParams = new DSComplexProperty();
                // Each name=value pair becomes a simple property; only the first standard parallel
                // varies between cases.
                foreach (var p in new[] { "Type=Projected", "ID=102003", "CentralMeridian=-96", "StandardParallel1=" + parallel1, "StandardParallel2=45.5" })
                    srParams.SimpleProperties.Add(p.Split('=')[0], p.Split('=')[1]);
                var task = new DSTask { ID = "Projections" };
                task.ArrayProperties.Add(new DSArrayProperty { Name = "DefaultSRParams" });
                task.ArrayProperties[0].Add(srParams);
                dataset.Tasks.Add(task);
            }

            ISpatialReference sr = SRUtilities.CreateDefaultSR(dataset);

            Assert.Equal(expectedCode, sr.FactoryCode);
            // A numeric StandardParallel1 of 29.5 is used as given, while "Center" yields 0; a
            // geographic result has no parallels, so the check falls back to 0.
            Assert.Equal(expectedParallel1, (sr as IProjectedCoordinateSystem)?.StandardParallel1 ?? 0);
        }

        [Fact]
        public void EnvelopePolygonIsDensifiedToAHundredthOfItsHeight()
        {
            IEnvelope env = MappingData.Envelope(0, 0, 10, 5);
            env.SpatialReference = SRUtilities.CreateWGS84SR();

            IPolygon polygon = GeomUtilities.BuildPolygon(env);

            // The perimeter is 10 + 5 + 10 + 5 = 30, and a step of 5 / 100 = 0.05 gives 600
            // segments, so 601 points including the closing one.
            Assert.Equal(30 / 0.05 + 1, ((IPointCollection)polygon).PointCount);
            Assert.Same(env.SpatialReference, polygon.SpatialReference);
            // An envelope of zero height gives no polygon.
            Assert.Null(GeomUtilities.BuildPolygon(MappingData.Envelope(0, 1, 10, 1)));
            // Date fields map to DATETIME and back again.
            Assert.Equal(DataType.DATETIME, EsriTypeConvert.GetDataType(esriFieldType.esriFieldTypeDate));
            Assert.Equal(esriFieldType.esriFieldTypeDate, EsriTypeConvert.GetEsriType(DataType.DATETIME));
        }

        [Theory]
        [InlineData(1, 1, "NE")]
        [InlineData(0, -1, "S")]
        [InlineData(0, 0, "--")]
        public void DirectionNamesTheCompassPointOfTheTarget(double x, double y, string expected)
        {
            var from = new PointClass();
            from.PutCoords(0, 0);
            var to = new PointClass();
            to.PutCoords(x, y);

            // A target at (1, 1) reads NE, (0, -1) reads S, and a target on the origin itself
            // gives "--".
            Assert.Equal(expected, GeomUtilities.GetDirection(from, to));
            // The source point still has no spatial reference after the call.
            Assert.Null(from.SpatialReference);
        }
    }
}
