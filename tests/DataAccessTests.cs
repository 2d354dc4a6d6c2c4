using System.Collections.Generic;
using System.IO;
using System.Linq;
using BDSLib;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class DataAccessTests
    {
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
            var factory = new SquareFactory { Keys = { 3, 1, 2 } };
            var items = new CachedEnumerator<int, string>(factory, Comparer<int>.Default);

            Assert.Equal(new[] { "1", "4", "9" }, items.Values.ToArray());
            Assert.Equal(new[] { "1", "4", "9" }, items.Values.ToArray());
            Assert.Equal(3, factory.Created);

            factory.Keys.Remove(2);
            Assert.Null(items[2]);
            Assert.Equal(new[] { 1, 3 }, items.Select(p => p.Key).ToArray());
        }

        // B1
        [Fact]
        public void CurrentDatasetFallsBackToFirstListedDatasetAndFindsItsRegisteredFiles()
        {
            using (var scope = new DatasetScope())
            {
                scope.AddLayer("Blocks", "SDCWorkspace", "blocks");
                File.WriteAllText(scope.Dir["blocks.sdc"], "");
                GlobalProperties.DatasetID = "no such dataset";

                Assert.Same(scope.Dataset, DatasetUtilities.CurrentDataset);
                Assert.Equal(scope.Dataset.ID, DatasetUtilities.CurrentDatasetID);
                Assert.Equal(new[] { scope.Dir.Path }, DatasetUtilities.DemographyDataDirs);
                Assert.Equal(scope.Dir["blocks.sdc"], DatasetUtilities.GetFullPath("Blocks", scope.Dataset.ID));
            }
        }

        // B2
        [Fact]
        public void RequiredLayersCheckFailsOnUnlicensedAndMissingLayersAndHidesTheDataset()
        {
            using (var scope = new DatasetScope())
            {
                string gdb = scope.Dir["data.gdb"];
                Data.PointClass(new FileGDBWorkspaceFactoryClass().OpenFromFile(gdb, 0), "blocks", "POP");
                var bds = new BDSReader();
                bds.MainLayer.DataSourceInfo = new BDSDataSourceInfo { PathType = "Full", PathName = gdb, Dataset = "blocks", CLSID = "{71FE75F0-EA0C-4406-873E-B7D53748AE7E}" };
                bds.Save(scope.Dir["blocks.bds"]);
                scope.AddLayer("Blocks", "BDSWorkspace", "blocks");
                scope.AddLayer("Roads", "ShapefileWorkspace", "roads");
                var layers = Data.Complex("Layers", "1", "Blocks", "2", "Roads", "3", "Gone");
                scope.AddTask("Licensing", "LicensedLayers").ArrayProperties.Add(Data.Array("LayersList", layers));

                IEnumerable<string> unlicensed, missing;
                var result = LicenseCheckerForRequiredLayers.Check(out unlicensed, out missing, scope.Dataset);

                Assert.Equal(LicenseCheckerForRequiredLayers.CheckResult.Failed, result);
                Assert.Equal(new[] { "Blocks layer" }, unlicensed);
                Assert.Equal(new[] { "Gone" }, missing);
                Assert.False(DatasetUtilities.IsDatasetAvailable);
                Assert.Empty(DatasetUtilities.DemographyDataDirs);
            }
        }
    }
}
