using System.IO;
using System.Linq;
using dalraRa.Common.DataAccess;
using dalraRa.ReportingCoreBase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class ReportsTests
    {
        // B10
        [Fact]
        public void TradeAreaItemOpensInFileBasedRepositoryWithCommentsLayersAndFreeNames()
        {
            using (var root = new TempFolder())
            using (new GlobalSetting("ServerRepositoryFileBasedRoot", root.Path))
            {
                Directory.CreateDirectory(Path.Combine(root.Path, "W", "P"));
                var path = new FolderItemPath { Workspace = "W", Project = "P", Item = "Stores" };

                TradeAreaItem item = TradeAreaItem.Open(path);
                item.Comments = "3 mile ring";
                var layer = new FeatureLayerClass { Name = "Rings" };
                item.MainLayer.Layer = layer;
                item.MainLayer.Save();

                Folder folder = item.ParentFolder;
                Assert.Equal(new[] { "Stores" }, folder.Items.Select(i => i.Name).ToArray());
                string files = ((FileBasedFileContainer)item.Files).Directory.Replace('\\', Path.DirectorySeparatorChar);
                Assert.Equal("3 mile ring", File.ReadAllText(Path.Combine(files, "Comments.txt")));
                Assert.Equal(new ILayer[] { layer }, item.Layers.Select(l => l.Layer).ToArray());
                Assert.Equal("Stores (2)", folder.GetUnusedItemName("Stores/"));
                Assert.Equal("noname", folder.GetUnusedItemName("/"));

                ((IFeatureWorkspace)item.MainLayer.Workspace).CreateTable("TradeArea", new FieldsClass(), null, null, "");
                Assert.Equal("TradeArea_1", folder.GetUnusedFeatureClassName("Stores").Name);
                Assert.IsType<ReportItem>(ReportItem.Open(new FolderItemPath { Workspace = "W", Project = "P", Item = "R" }));
            }
        }

        // F1
        [Fact]
        public void LayerMetadataRoundTripsThroughTheFeatureClass()
        {
            IFeatureClass featureClass = Data.NewFeatureClass("TA");
            var geoLevels = new MetadataValues.StdGeoLevelsMd { DSLayerID = "US.Tracts", UseDataFC = true };
            geoLevels.AddPair("A7", 3, "0601");
            geoLevels.AddPair("A7", null, "0602");
            using (var written = new MetadataValues(featureClass))
            {
                written.LayerType = MetadataValues.LayerTypes.TradeAreaLayer;
                written.Comment = "Q3";
                written.Fingerprints = 12345678901UL;
                written.StdGeoLevelMetadata = geoLevels;
                written.Serialize();
            }

            var read = new MetadataValues(new FeatureLayerClass { FeatureClass = featureClass });
            Assert.Equal(MetadataValues.LayerTypes.TradeAreaLayer, read.LayerType);
            Assert.Equal("Q3", read.Comment);
            Assert.Equal(12345678901UL, read.Fingerprints);
            Assert.Equal("US.Tracts", read.StdGeoLevelMetadata.DSLayerID);
            Assert.True(read.StdGeoLevelMetadata.UseDataFC);
            Assert.Equal(new[] { "3 0601", " 0602" }, read.StdGeoLevelMetadata.GetValuesByKey("A7").Select(p => p.OidGL + " " + p.Id).ToArray());
            var abstractText = (object[])((IMetadata)featureClass).Metadata.GetProperty("idinfo/descript/abstract");
            Assert.EndsWith("\nComments: Q3", (string)abstractText[0]);
        }
    }
}
