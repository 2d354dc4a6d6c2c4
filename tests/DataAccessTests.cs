/*
 * Builds real data in temporary folders (file geodatabases, data-set .bds files, SDC folders,
 * registry settings and dataset tasks) with the DataAccessSupport helpers, runs one area of the
 * library on it and checks the results by assertion. Tests that depend on the current dataset work
 * inside a DatasetScope, whose Dispose restores the dataset list, the registry key, the global
 * dataset ID and the availability flags even when an assertion throws. Static caches that a test
 * fills, such as the geography-level table, are cleared in a finally block so later tests rebuild
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using BADatasetsManagerLib;
using BDSLib;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Key source for CachedEnumerator whose keys live in the public Keys list, so a test can
        /// change the key set after the enumerator exists; Create counts its calls and returns the
        /// key squared as text, so key 3 gives "9".
        /// </summary>
        class SquareFactory : CachedEnumerator<int, string>.IKeyFactory
        {
            public List<int> Keys = new List<int>();
            public int Created;
            public int Count { get { return Keys.Count; } }
            public int[] Items { get { return Keys.ToArray(); } }
            public bool Contains(int key) { return Keys.Contains(key); }
            public string Create(int key) { Created++; return (key * key).ToString(); }
        }

        [Fact]
        public void CachedEnumeratorWalksKeysInOrderAndCreatesEachOnce()
        {
            // Keys are given out of order (3, 1, 2) to show that the enumerator orders them by the
            // comparer, not in the factory's order.
            var factory = new SquareFactory { Keys = { 3, 1, 2 } };
            var items = new CachedEnumerator<int, string>(factory, Comparer<int>.Default);

            // Values follow key order 1, 2, 3, giving "1", "4", "9"; reading them twice while
            // Created stays at 3 shows each value is created once and then served from the cache.
            Assert.Equal(new[] { "1", "4", "9" }, items.Values.ToArray());
            Assert.Equal(new[] { "1", "4", "9" }, items.Values.ToArray());
            Assert.Equal(3, factory.Created);

            // After key 2 leaves the factory, the indexer returns null for it and enumeration
            // lists only 1 and 3, so the enumerator follows the factory's current keys even though
            // a value for 2 was already created.
            factory.Keys.Remove(2);
            Assert.Null(items[2]);
            Assert.Equal(new[] { 1, 3 }, items.Select(p => p.Key).ToArray());

            // An enumerator obtained before Remove(1) still yields key 1 with its value "1" on its
            // first MoveNext.
            IEnumerator<KeyValuePair<int, string>> walk = items.GetEnumerator();
            items.Remove(1);
            Assert.True(walk.MoveNext());
            Assert.Equal("1", walk.Current.Value);
        }

        [Fact]
        public void CurrentDatasetFallsBackToFirstListedDatasetAndFindsItsRegisteredFiles()
        {
            using (var scope = new DatasetScope())
            {
                // LayerName is changed to "blocks", the same name as the feature class the map
                // layer below shows, and FileToFind "blocks" is the name GetFullPath must resolve.
                DSLayer blocks = scope.AddLayer("Blocks", "SDCWorkspace", "blocks");
                blocks.LayerName = "blocks";
                // An empty blocks.sdc in the registered data folder is what GetFullPath finds; the
                // assertion expects exactly Dir/blocks.sdc.
                File.WriteAllText(scope.Dir["blocks.sdc"], "");
                // With the global ID naming no listed dataset, the assertions expect
                // CurrentDataset and CurrentDatasetID to resolve to the scope's dataset instead.
                GlobalProperties.DatasetID = "no such dataset";
                // The SDC workspace is opened on the same data folder, so the map layer's class
                // and the dataset layer describe one "blocks" source.
                var layer = new FeatureLayerClass { FeatureClass = Data.PointClass(new SDCWorkspaceFactoryClass().OpenFromFile(scope.Dir.Path, 0), "blocks") };
                var map = new MapClass();
                map.AddLayer(layer);

                Assert.Same(scope.Dataset, DatasetUtilities.CurrentDataset);
                Assert.Equal(scope.Dataset.ID, DatasetUtilities.CurrentDatasetID);
                // DemographyDataDirs holds just the folder DatasetScope registered under
                // "DemographyDataDir1".
                Assert.Equal(new[] { scope.Dir.Path }, DatasetUtilities.DemographyDataDirs);
                Assert.Equal(scope.Dir["blocks.sdc"], DatasetUtilities.GetFullPath("Blocks", scope.Dataset.ID));
                Assert.Equal("SDCWorkspace", DatasetUtilities.GetStringWorkspaceDescription(layer));
                Assert.Same(layer, DatasetUtilities.FindLayerInMapByDSLayer(blocks, map));
            }
        }

        [Fact]
        public void RequiredLayersCheckFailsOnUnlicensedAndMissingLayersAndHidesTheDataset()
        {
            using (var scope = new DatasetScope())
            {
                // A file geodatabase class "blocks" plus a .bds file whose main layer points at it
                // by full path make "Blocks" an existing BDSWorkspace layer whose licence can be
                // asked.
                string gdb = scope.Dir["data.gdb"];
                Data.PointClass(new FileGDBWorkspaceFactoryClass().OpenFromFile(gdb, 0), "blocks", "POP");
                var bds = new BDSReader();
                bds.MainLayer.DataSourceInfo = new BDSDataSourceInfo { PathType = "Full", PathName = gdb, Dataset = "blocks", CLSID = "{71FE75F0-EA0C-4406-873E-B7D53748AE7E}" };
                bds.Save(scope.Dir["blocks.bds"]);
                var blocks = scope.AddLayer("Blocks", "BDSWorkspace", "blocks");
                // "Roads" is listed in the dataset but has no file on disk, and the expected
                // results report it neither as unlicensed nor as missing.
                scope.AddLayer("Roads", "ShapefileWorkspace", "roads");
                // The LayersList names three layer IDs; "Gone" matches no layer of the dataset.
                var layers = Data.Complex("Layers", "1", "Blocks", "2", "Roads", "3", "Gone");
                scope.AddTask("Licensing", "LicensedLayers").ArrayProperties.Add(Data.Array("LayersList", layers));

                IEnumerable<string> unlicensed, missing;
                // Expected outcome: the check fails, "Blocks" is reported by its LayerName "Blocks
                // layer" as unlicensed, and "Gone" by its listed ID as missing.
                var result = LicenseCheckerForRequiredLayers.Check(out unlicensed, out missing, scope.Dataset);

                Assert.Equal(LicenseCheckerForRequiredLayers.CheckResult.Failed, result);
                Assert.Equal(new[] { "Blocks layer" }, unlicensed);
                Assert.Equal(new[] { "Gone" }, missing);
                // A failed check marks the dataset unavailable and empties its data folders;
                // DatasetScope.Reset clears that flag and the cached check result again on
                // Dispose.
                Assert.False(DatasetUtilities.IsDatasetAvailable);
                Assert.Empty(DatasetUtilities.DemographyDataDirs);
                // A checker that fails (non-zero return) refuses, whatever its out flag says.
                Assert.False(DatasetUtilities.IsLicensedDataset(blocks, scope.Dataset, new FailingChecker()));
            }
        }

        /// <summary>
        /// Licence checker whose method returns 1 while setting its out flag to true, used to show
        /// the return code decides.
        /// </summary>
        class FailingChecker : BACommonInterfacesLib.ILicenseChecker
        {
            public int IsLicensedDataset(IDataset dataset, out bool licensed) { licensed = true; return 1; }
        }

        [Fact]
        public void InMemoryFeatureClassCopiesChosenFieldsOfTheFeaturesGiven()
        {
            using (var dir = new TempDir())
            {
                // CreateFeatureClass is given a name with a space and fields without an OID field;
                // the assertions below expect the name "my_stores" and an added OID field named
                // "OID".
                IWorkspace ws = DBUtilities.CreateWorkspace(dir["out.gdb"], DBUtilities.WorkspaceType.FileBasedGeodatabase);
                IFields created;
                IFeatureClass stores = DBUtilities.CreateFeatureClass((IFeatureWorkspace)ws, "my stores", Data.PointFields(false, "POP", "HH"), out created);
                // Features are added while FeatureClassLoadMode is active, where load-only mode is
                // on; disposing it turns the mode off again, as asserted after the block.
                using (new FeatureClassLoadMode(stores))
                {
                    for (int i = 1; i <= 3; i++)
                        Data.Add(stores, i, i * 10, i);
                    Assert.True(((IFeatureClassLoad)stores).LoadOnlyMode);
                }

                // POP > 15 keeps the features at x = 2 and 3 (POP 20 and 30, HH 2 and 3).
                var big = new QueryFilterClass { WhereClause = "POP > 15" };
                // Only HH and POP are copied, in the order asked, after OID and Shape, so the rows
                // read back as [x, HH, POP]: [2, 2, 20] and [3, 3, 30].
                IFeatureClass copy = InMemoryFeatureClass.Fill(stores, stores.Search(big, false), new[] { "HH", "POP" });

                Assert.Equal("my_stores", ((IDataset)stores).Name);
                Assert.Equal("OID", stores.OIDFieldName);
                Assert.False(((IFeatureClassLoad)stores).LoadOnlyMode);
                Assert.Equal(new[] { "OID", "Shape", "HH", "POP" }, copy.Fields.AsEnumerable().Select(f => f.Name));
                Assert.Equal(new[] { new[] { 2.0, 2, 20 }, new[] { 3.0, 3, 30 } }, Data.Rows(copy));
            }
        }

        [Fact]
        public void FeatureLayerWrapComputesStatisticsOfAFilteredSummarization()
        {
            using (var dir = new TempDir())
            {
                // Tracts holds POP 10, 20, 30, so the summarization POP2 = POP * 2 gives 20, 40,
                // 60.
                IFeatureClass tracts = Data.Tracts(dir);
                var layer = new FeatureLayerWrap(new FeatureLayerClass { FeatureClass = tracts });
                var filters = new FiltersForSummarizations(SQLBooleanOperator.AND);
                // With AND and POP2 > 25, the values 40 and 60 remain: count 2, sum 100, minimum
                // 40, maximum 60.
                filters.Add("POP2", v => v > 25);

                var stats = layer.GetStatisticsForField("POP2", new QueryFilterClass(), filters);

                Assert.True(layer.IsBDS);
                Assert.Equal(new[] { 2.0, 100, 40, 60 }, new[] { stats.Count, stats.Sum, stats.Minimum, stats.Maximum });

                var or = new FiltersForSummarizations(SQLBooleanOperator.OR);
                or.Add("POP2", v => v > 50);
                // With OR, a feature counts if the where clause or the summarization filter holds:
                // POP < 15 keeps POP2 = 20 and POP2 > 50 keeps 60, giving count 2 and sum 80.
                stats = layer.GetStatisticsForField("POP2", new QueryFilterClass { WhereClause = "POP < 15" }, or);
                Assert.Equal(new[] { 2.0, 80 }, new[] { stats.Count, stats.Sum });
                // GetBDSReader reads the .bds next to the layer's class, so the alias saved by
                // Data.Tracts comes back.
                Assert.Equal("Twice POP", Utilities.GetBDSReader(new FeatureLayerClass { FeatureClass = tracts }).Summarizations[0].Alias);
            }
        }

        [Fact]
        public void FeatureLayerWrapComputesStatisticsOfAnOrdinaryLayerField()
        {
            using (var dir = new TempDir())
            {
                IFeatureClass fc = Data.Points(dir);
                var layer = new FeatureLayerWrap(new FeatureLayerClass { FeatureClass = fc });

                // POP is 10, 20, 30: count 3 and mean 20.
                var stats = layer.GetStatisticsForField("POP", new QueryFilterClass());

                Assert.False(layer.IsBDS);
                Assert.Equal(layer.FieldsCountWithSumms, layer.NamesOfRealFieldsAndSumms.Length);
                Assert.Equal(new[] { 3.0, 20 }, new[] { stats.Count, stats.Mean });
                // Deviations are -10, 0, 10, whose squares sum to 200; divided by n - 1 = 2 that
                // is 100, giving 10, so the standard deviation is the sample form (the population
                // form would give about 8.16).
                Assert.Equal(10, stats.StandardDeviation, 9);
                // Three equal values must give exactly 0 even though 0.1 has no exact binary form.
                Assert.Equal(0, new StatisticsCalculator(new[] { 0.1, 0.1, 0.1 }).Result.StandardDeviation);
                // A non-numeric field and an unknown field both raise BAException; the messages
                // must name the field and, for the unknown one, the feature class path, and are
                // shown if the check fails.
                string notNumeric = Assert.Throws<BAException>(() => layer.GetStatisticsForField("Shape", null)).Message;
                string missing = Assert.Throws<BAException>(() => layer.GetFieldValues("NONE", null).First()).Message;
                Assert.True(notNumeric.Contains("Shape") && missing.Contains("NONE") && missing.Contains(layer.FeatureClassPath), notNumeric + missing);
            }
        }

        [Fact]
        public void InMemoryFeatureClassCalculatesSummarizationsOfADataSetLayer()
        {
            using (var dir = new TempDir())
            {
                IFeatureClass tracts = Data.Tracts(dir);

                // The copy computes POP2 from the .bds summarization next to the real POP field,
                // in the order asked.
                IFeatureClass copy = InMemoryFeatureClass.Fill(tracts, tracts.Search(null, false), new[] { "POP2", "POP" });

                // Field 2 follows OID and Shape and is POP2, carrying the summarization's alias;
                // rows are [x, POP2, POP], e.g. [2, 40, 20].
                Assert.Equal("Twice POP", copy.Fields.get_Field(2).AliasName);
                Assert.Equal(new[] { new[] { 1.0, 20, 10 }, new[] { 2.0, 40, 20 }, new[] { 3.0, 60, 30 } }, Data.Rows(copy));
            }
        }

        [Theory]
        [InlineData(esriFieldType.esriFieldTypeString)]
        [InlineData(esriFieldType.esriFieldTypeInteger)]
        [InlineData(esriFieldType.esriFieldTypeDouble)]
        public void VariableOfADataSetVariableKeepsTheSummarizationFieldType(esriFieldType type)
        {
            // Each case gives the summarization a different field type; Variable must report that
            // same type and the alias.
            var summ = new BDSSummarization { Name = "POP", Alias = "Population", Category = "People", Type = type };

            var variable = new Variable(new BDSVariableSummarization(summ));

            Assert.Equal(type, variable.FieldType);
            Assert.Equal("Population", variable.Alias);
        }

        [Fact]
        public void SelectableFieldComesBackFromItsText()
        {
            var field = new FSFields { Name = "POP", Alias = "Population", Category = "People", FieldOrSumIndex = 3, Prc = 0.5, IsDemoField = true, LayerType = dalraRa.Shared.enumLayerType.PRIMARY };

            // The object is written to its text form and parsed back; every property must survive,
            // and the key built from the restored object must be "0POP".
            var back = new FSFields(field.GetStringFromObject());

            Assert.Equal(new object[] { "POP", "Population", "People", 3, 0.5, true, "0POP" },
                new object[] { back.Name, back.Alias, back.Category, back.FieldOrSumIndex, back.Prc, back.IsDemoField, back.GetKey() });
        }

        [Fact]
        public void IndexBaseValueComesFromTheSummarizationThenItsFieldInTheCollection()
        {
            // "own" has its own index base value; "byField" has none but shares FieldName FB with
            // "stored", which has 150.
            var own = new BDSSummarization { Name = "A", FieldName = "FA", IndexBaseValue = 7 };
            var byField = new BDSSummarization { Name = "B", FieldName = "FB" };
            var stored = new BDSSummarization { Name = "B2", FieldName = "FB", IndexBaseValue = 150 };
            var none = new BDSSummarization { Name = "C", FieldName = "FC", UsedFields = "X,Y" };
            var all = new BDSSummarizationCollection(new[] { stored, own, none });

            // The results are 7 from the summarization itself, 150 through the shared field FB,
            // and 0 for "none"; a field found nowhere in the collection (FZ) throws
            // InvalidOperationException.
            Assert.Equal(7, IndexBaseValueProvider.GetIndexBaseValue(own, all));
            Assert.Equal(150, IndexBaseValueProvider.GetIndexBaseValue(byField, all));
            Assert.Equal(0, IndexBaseValueProvider.GetIndexBaseValue(none, all));
            Assert.Throws<InvalidOperationException>(() => IndexBaseValueProvider.GetIndexBaseValue(new BDSSummarization { FieldName = "FZ" }, all));
        }

        [Fact]
        public void IndexBuiltForACustomDataSetLayerSitsNextToIt()
        {
            using (var scope = new DatasetScope())
            {
                // The .bds is reloaded and saved with HierarchyFile "tracts.hrc", a name relative
                // to the .bds folder, naming an hierarchy file with Name "Tracts".
                IFeatureClass tracts = Data.Tracts(scope.Dir);
                using (var file = File.Create(scope.Dir["tracts.hrc"]))
                    new XmlSerializer(typeof(BDSHierarchyFile)).Serialize(file, new BDSHierarchyFile { Name = "Tracts" });
                var bds = BDSReader.Load(scope.Dir["tracts.bds"]);
                bds.HierarchyFile = "tracts.hrc";
                bds.Save(scope.Dir["tracts.bds"]);
                Assert.False(DemoCalcIndexManager.IndexExists(tracts));

                // Building writes tracts.pdi beside the class, holding the single line
                // "Blocks=tracts", after which IndexExists reports true.
                DemoCalcIndexManager.BuildIndexForCustomBDS(tracts, null);

                Assert.True(DemoCalcIndexManager.IndexExists(tracts));
                Assert.Equal(new[] { "Blocks=tracts" }, File.ReadAllLines(scope.Dir["tracts.pdi"]));

                // A named blocks layer is the current dataset's; building it is refused (no licence).
                // BuildIndex makes its index folder under the common application data: removed after.
                scope.AddLayer("Blocks", "SDCWorkspace", "blocks").WorkspaceProperties.Add("DATABASE", "sdc");
                // The "sdc" folder matches the layer's DATABASE property, and blocks.sdc with its
                // point class makes the named layer openable.
                Directory.CreateDirectory(scope.Dir["sdc"]);
                File.WriteAllText(Path.Combine(scope.Dir["sdc"], "blocks.sdc"), "");
                Data.PointClass(new SDCWorkspaceFactoryClass().OpenFromFile(scope.Dir["sdc"], 0), "blocks");
                var named = new BDSHierarchyFile { FileName = scope.Dir["tracts.hrc"], BlocksLayer = { Name = "Blocks" } };
                // The subfolders of the common application data folder are listed before the build
                // so the finally block can delete exactly those the build adds.
                string common = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string[] before = Directory.GetDirectories(common);
                try
                {
                    Assert.Equal("The blocks data are not licensed.", Assert.Throws<COMException>(() => DemoCalcIndexManager.BuildIndex(named, null)).Message);
                }
                finally
                {
                    foreach (string made in Directory.GetDirectories(common).Except(before))
                        Directory.Delete(made, true);
                }
            }
        }

        [Fact]
        public void HierarchyCheckListsEveryProblemFound()
        {
            // "Pop" and "POP" differ only in case and are reported as one duplicate under the
            // later spelling; "Households" names base field HH, which no indexed field lists;
            // "Workers" has no base field.
            var hierarchy = new BDSHierarchyFile();
            hierarchy.IndexedBlockFields.Add(new BDSIndexedBlockField { Name = "Pop" });
            hierarchy.IndexedBlockFields.Add(new BDSIndexedBlockField { Name = "POP" });
            hierarchy.BaseTypes.Add(new BDSBaseType { Name = "Households", BaseTypeType = esriBaseTypeType.esriBaseTypeTypeBS, BaseField = "HH" });
            hierarchy.BaseTypes.Add(new BDSBaseType { Name = "Workers", BaseTypeType = esriBaseTypeType.esriBaseTypeTypeBS });
            string message;

            // Every problem found goes into the message, one per line separated by '\n', in the
            // order expected below.
            Assert.False(DemoCalcIndexManager.CheckHierarchy(hierarchy, out message));
            Assert.Equal(new[] {
                "Both Name and FileName attributes of Blocks layer are empty",
                "No indexed geography levels found in the hierarchy",
                "Indexed field POP is listed more than once",
                "Field HH is missing in IndexedFields section",
                "Base type Workers doesn't have a Base Field" }, message.Split('\n'));
        }

        [Fact]
        public void UpdateFeaturesWritesBackEachMatchingFeature()
        {
            using (var dir = new TempDir())
            {
                IFeatureClass fc = Data.Points(dir);
                int pop = fc.FindField("POP");

                // POP >= 20 matches the features with POP 20 and 30, each raised by 1, so POP
                // reads 10, 21, 31 and the unmatched feature is unchanged.
                CursorUtilities.UpdateFeatures(fc, new QueryFilterClass { WhereClause = "POP >= 20" }, f => f.set_Value(pop, (double)f.get_Value(pop) + 1));

                Assert.Equal(new[] { 10.0, 21, 31 }, Data.Rows(fc).Select(r => r[1]));
            }
        }

        [Fact]
        public void CursorWrappersWalkTheFeaturesAndClonedProvidersStartAfresh()
        {
            using (var dir = new TempDir())
            {
                IFeatureClass fc = Data.Points(dir);
                // The provider's cursor is advanced past the first feature before the walks below.
                var provider = CursorProvider.New(() => fc.Search(null, false));
                provider.Cursor.NextFeature();

                // The wrapper opens its own cursor through fc.Search and lists OIDs 1, 2, 3
                // regardless of the provider's cursor.
                using (var features = new FeaturesReleasingFeatureCursorWrapper(fc.Search, null, false))
                    Assert.Equal(new[] { 1, 2, 3 }, features.Select(f => f.OID));
                // The provider's cursor goes on from where it stood, yielding 2 and 3, while
                // CloneCursor starts again at 1.
                Assert.Equal(new[] { 2, 3 }, new EnumOIDsFromCursor(provider.Cursor).AsEnumerable());
                Assert.Equal(new[] { 1, 2, 3 }, new EnumOIDsFromCursor(provider.CloneCursor()).AsEnumerable());
                provider.Release();
            }
        }

        [Fact]
        public void ToolAnalysisExtentBecomesTheGeometryOfTheSearchFilter()
        {
            using (var dir = new TempDir())
            {
                IFeatureClass fc = Data.Points(dir);
                var extent = new EnvelopeClass();
                // The extent runs from (0, 0) to (10, 5) and is given to the tool as
                // "BAAnalysisExtent".
                extent.PutCoords(0, 0, 10, 5);
                var environments = new ToolEnvironments { { "BAAnalysisExtent", new GPEnvelope { Extent = extent } } };

                var filter = (ISpatialFilter)Utilities.CreateSAGeometryFilter(fc, new[] { "POP", "Shape" }, environments);
                // Turning "UseAnalysisExtent" off only affects later calls; the filter already
                // built keeps its geometry, and the next call returns a filter that is not
                // spatial.
                environments["UseAnalysisExtent"] = new GPBooleanClass { Value = false };

                // SubFields are the requested fields joined by commas; the geometry comes back as
                // a polygon whose envelope is the extent given.
                Assert.Equal("POP,Shape", filter.SubFields);
                Assert.Equal("Shape", filter.GeometryField);
                IEnvelope area = ((IPolygon)filter.Geometry).Envelope;
                Assert.Equal(new[] { 0.0, 0, 10, 5 }, new[] { area.XMin, area.YMin, area.XMax, area.YMax });
                Assert.False(Utilities.CreateSAGeometryFilter(fc, new[] { "POP" }, environments) is ISpatialFilter);
                Assert.Null(Utilities.GetDocumentFocusMap());
                Assert.Equal(3, Utilities.GetFeatureCount(new FeatureLayerClass { FeatureClass = fc }, false));

                using (var scope = new SettingsScope())
                {
                    // Settings name a repository folder and the active project "Outlets", and the
                    // layer file is saved under Projects/Outlets/StudyAreas/North, so study area
                    // "North" resolves to it.
                    scope.SetGlobal("RepositoryFolder", scope.Folder);
                    scope.SetGlobal("ActiveProject", "Outlets");
                    scope.SetGlobal("UseMXDProjectSetting", null);
                    var layerFile = new LayerFileClass();
                    layerFile.ReplaceContents(new FeatureLayerClass { FeatureClass = fc });
                    layerFile.SaveAs(scope.WriteFile("Projects/Outlets/StudyAreas/North/North.lyr", ""));
                    var studyArea = new GPStringClass();
                    studyArea.SetAsText("North");

                    // The study-area environment alone yields a point geometry whose X is 1, the x
                    // of the first feature Data.Points adds.
                    Assert.Equal(1, ((IPoint)Utilities.GetAnalysisExtent(new ToolEnvironments { { "BAStudyAreaName", studyArea } })).X);
                }
            }
        }

        [Theory]
        [InlineData("Projected", "102003", 102003)]
        [InlineData("Geographic", "esriSRGeoCS_WGS1984", 4326)]
        [InlineData("Geographic", "", 4269)]
        public void DefaultSpatialReferenceIsBuiltFromTheProjectionsTask(string type, string id, int code)
        {
            var dataset = new BADatasetsManagerLib.DSDataset { ID = "d" };
            var task = new BADatasetsManagerLib.DSTask { ID = "Projections" };
            // The parameters come from the case; StandardParallel2 "45.5" must reach a projected
            // result, and FalseX "-400.5" is read below.
            task.ArrayProperties.Add(Data.Array("DefaultSRParams", Data.Complex("p", "Type", type, "ID", id, "StandardParallel1", "29.5", "StandardParallel2", "45.5", "CentralMeridian", "-96", "FalseX", "-400.5")));
            dataset.Tasks.Add(task);

            ISpatialReference sr = SRUtilities.CreateDefaultSR(dataset);

            Assert.Equal(code, sr.FactoryCode);
            if (sr is IProjectedCoordinateSystem)
                Assert.Equal(45.5, ((IProjectedCoordinateSystem)sr).StandardParallel2);

            int smallCode;
            bool centered, projected;
            // CreateSmallScaleSR gives 102003, both as the spatial reference's code and as the out
            // code, in every case, including the geographic ones.
            ISpatialReference small = SRUtilities.CreateSmallScaleSR(null, dataset, out smallCode, out centered, out projected);
            Assert.Equal(new[] { 102003, 102003 }, new[] { small.FactoryCode, smallCode });
            // Under de-DE, where the comma is the decimal separator, FalseX "-400.5" must still
            // parse as -400.5.
            using (new TempCulture("de-DE"))
                Assert.Equal(-400.5, new ProjectionsTask(task).DefaultProjectionInfo.FalseX);
        }

        [Fact]
        public void RegionAndIdentifyTasksAreReadFromTheDataset()
        {
            var dataset = new BADatasetsManagerLib.DSDataset { ID = "d" };
            var region = new BADatasetsManagerLib.DSTask { ID = "RegionIDCalculation" };
            region.SimpleProperties.Add("RegionsLayer", "States");
            region.SimpleProperties.Add("RegionCodeField", "ST_ABBREV");
            region.ArrayProperties.Add(Data.Array("HigherLevels", Data.Complex("Country"), Data.Complex("Division")));
            var identify = new BADatasetsManagerLib.DSTask { ID = "Identify" };
            identify.ArrayProperties.Add(Data.Array("LayerInfoList", Data.Complex("Tracts", "IDField", "ID", "NameField", "NAME")));
            dataset.Tasks.AddRange(new[] { region, identify });
            var regions = new Dataset.BADSRegionIDCalculationTask();
            var identifyTask = new Dataset.IdentifyTask();

            // Both tasks read the dataset's tasks by ID; RegionsDataLayer, never set, comes back
            // as "", and higher levels keep the complex properties' names.
            Assert.True(regions.Init(dataset));
            Assert.True(identifyTask.Init(dataset));
            Assert.Equal(new[] { "d", "States", "ST_ABBREV", "" }, new[] { regions.DatasetID, regions.RegionsLayer, regions.RegionCodeField, regions.RegionsDataLayer });
            Assert.Equal(new[] { "Country", "Division" }, regions.HigherLevels.Select(l => l.Name));
            Assert.Equal("Tracts ID NAME", string.Join(" ", identifyTask.LayerInfoList.Select(l => l.Name + " " + l.IDField + " " + l.NameField)));
            // With the tasks removed, Init of fresh instances returns false.
            dataset.Tasks.Clear();
            Assert.False(new Dataset.BADSRegionIDCalculationTask().Init(dataset));
            Assert.False(new Dataset.IdentifyTask().Init(dataset));
        }

        [Fact]
        public void GeographyBranchesLeadFromTheWholeCountryToEachLevel()
        {
            using (var scope = new DatasetScope())
            {
                var levels = new BADatasetsManagerLib.DSTask { ID = "GeographyLevelCategory.StandartGeographyTA" };
                var category = scope.AddTask("GeographyLevelCategory");
                // US heads the levels, ST is sorted under US and CY under ST; CY is listed with
                // two tables, and only T_CY is expected in CY's table map.
                levels.ArrayProperties.Add(Data.Array("GeographyUnitTables",
                    Data.Complex("", "LevelID", "US", "SortedByLevelID", "", "GeographyUnitTableID", "T_US"),
                    Data.Complex("", "LevelID", "ST", "SortedByLevelID", "US", "GeographyUnitTableID", "T_ST"),
                    Data.Complex("", "LevelID", "CY", "SortedByLevelID", "ST", "GeographyUnitTableID", "T_CY"),
                    Data.Complex("", "LevelID", "CY", "SortedByLevelID", "ST", "GeographyUnitTableID", "_T_CY")));
                // The branch path runs from table T_ST to its child table T_CY, under branch ID
                // "US-ST-CY".
                var path = Data.Complex("", "GeographyUnitTableID", "T_ST");
                path.ComplexProperties.Add(Data.Complex("", "GeographyUnitTableID", "T_CY"));
                var branch = Data.Complex("", "BranchID", "US-ST-CY");
                branch.ComplexProperties.Add(path);
                var counties = Data.Complex("", "LevelID", "CY");
                counties.ArrayProperties.Add(Data.Array("GeographyTreeBranches", branch));
                // US is flagged as the whole country and has an empty branch list.
                var country = Data.Complex("", "LevelID", "US", "IsWholeCountry", "true");
                country.ArrayProperties.Add(Data.Array("GeographyTreeBranches"));
                levels.ArrayProperties.Add(Data.Array("GeographyLevelLayers", counties, country));
                // The static level table is cleared so it is rebuilt from this scope's dataset,
                // and cleared again in finally so later tests do not see these levels.
                GeoLevelBranchesInfo.geoLevelIDToInfo_ = null;
                try
                {
                    // Without the level subtask no branch is found; once it is added, the same
                    // query finds "US-ST-CY", so the empty first answer is not kept.
                    Assert.Null(GeoLevelBranchesInfo.GetBranchIDForGivenParentLevel("CY", "ST"));
                    category.SubTasks.Add(levels);
                    Assert.Equal("US-ST-CY", GeoLevelBranchesInfo.GetBranchIDForGivenParentLevel("CY", "ST"));
                    // Only the level's direct parent ST leads to the branch; asking with US as the
                    // parent gives null.
                    Assert.Null(GeoLevelBranchesInfo.GetBranchIDForGivenParentLevel("CY", "US"));
                    Assert.Equal("US", GeoLevelBranchesInfo.WholeCountryLevelID);
                    Assert.Equal(new[] { "T_CY" }, GeoLevelBranchesInfo.GeoLevelIDToInfo["CY"].GeoUnitTableIDToParentLevelID.Keys);
                }
                finally
                {
                    GeoLevelBranchesInfo.geoLevelIDToInfo_ = null;
                }
            }
        }

        [Fact]
        public void StreetsHierarchyIsUsableWhenTheNetworkOfTheSettingHasAHierarchyAttribute()
        {
            using (var scope = new DatasetScope())
            {
                File.WriteAllLines(scope.Dir["Streets.nd"], new[] { "Minutes,esriNAUTCost", "Hierarchy,esriNAUTHierarchy" });
                File.WriteAllLines(scope.Dir["Walk.nd"], new[] { "Meters,esriNAUTCost" });
                // No streets network is registered yet, so street data is reported unavailable.
                Assert.False(Utilities.StreetMapDataIsAvailable());

                // Streets.nd lists an attribute of hierarchy usage, so the streets hierarchy can
                // be used; Walk.nd lists only a cost attribute, so it cannot.
                BARegistryUtilities.SetDatasetProperty(scope.Dataset.ID, "StreetsNetwork", scope.Dir["Streets.nd"]);
                Assert.True(Utilities.CanUseStreetsHierarchy());
                BARegistryUtilities.SetDatasetProperty(scope.Dataset.ID, "StreetsNetwork", scope.Dir["Walk.nd"]);
                Assert.False(Utilities.CanUseStreetsHierarchy());
                Assert.True(NWDataset.Instance().IsNetworkDatasetAvailable);
                File.WriteAllLines(scope.Dir["Bike.nd"], new[] { "Meters,esriNAUTCost" });
                // The network is opened by path and given the name "Bike", and NetworkDataset then
                // reports that name.
                NWDataset.Instance().OpenNADatasetByPath(scope.Dir["Bike.nd"], "Bike");
                BARegistryUtilities.SetDatasetProperty(scope.Dataset.ID, "StreetsNetwork", scope.Dir["Bike.nd"]);
                Assert.Equal("Bike", ((IDataset)NWDataset.Instance().NetworkDataset).Name);

                // NWDataset2 reads the "StreetsNetwork2" setting: it has no network until that is
                // set, then opens Streets.nd with its two attributes.
                Assert.Null(NWDataset2.Instance().NetworkDataset);
                BARegistryUtilities.SetDatasetProperty(scope.Dataset.ID, "StreetsNetwork2", scope.Dir["Streets.nd"]);
                Assert.Equal(2, NWDataset2.Instance().NetworkDataset.AttributeCount);
            }
        }
    }
}
