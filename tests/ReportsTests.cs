/*
 * Exercises the reporting metadata types: most tests build objects in a temporary folder or an
 * in-memory feature class, write them with Serialize, read them back with Deserialize or Open, and
 * assert what survives. The tests cover trade area items in a file-based repository, layer
 * metadata stored on a feature class, report templates and the tables they create, reports,
 * segmentation studies, territories, target groups, projects, Huff model parameters and
 * suppression info. The tests share no state. Folders and global values are scoped by using
 * blocks, so the temp folder is disposed last, after the value that points at it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using dalraRa.Common.DataAccess;
using dalraRa.ReportingCoreBase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class ReportsTests
    {
        [Fact]
        public void TradeAreaItemOpensInFileBasedRepositoryWithCommentsLayersAndFreeNames()
        {
            // TempGlobalValue sets ServerRepositoryFileBasedRoot to the temp folder's path, so
            // TradeAreaItem.Open below works under that folder; being declared second, it is
            // disposed before the folder.
            using (var root = new TempDir())
            using (new TempGlobalValue("ServerRepositoryFileBasedRoot", root.Path))
            {
                // Only the workspace and project folders W and P are made here; the Stores item
                // itself is not created before Open is called.
                Directory.CreateDirectory(Path.Combine(root.Path, "W", "P"));
                var path = new FolderItemPath { Workspace = "W", Project = "P", Item = "Stores" };

                TradeAreaItem item = TradeAreaItem.Open(path);
                item.Comments = "3 mile ring";
                var layer = new FeatureLayerClass { Name = "Rings" };
                item.MainLayer.Layer = layer;
                // Save runs after Layer is assigned; the Layers assertion below expects exactly
                // this layer object back as the item's only layer.
                item.MainLayer.Save();

                Folder folder = item.ParentFolder;
                // After Open and the layer save, the parent folder lists exactly one item, Stores.
                Assert.Equal(new[] { "Stores" }, folder.Items.Select(i => i.Name).ToArray());
                // The comments set on the item are expected as the whole text of a Comments.txt
                // file in the item's Files store.
                using (var comments = new StreamReader(item.Files.OpenRead("Comments.txt")))
                    Assert.Equal("3 mile ring", comments.ReadToEnd());
                Assert.Equal(new ILayer[] { layer }, item.Layers.Select(l => l.Layer).ToArray());
                // A proposed name equal to an existing item plus a trailing slash yields "Stores
                // (2)"; a name of only "/" yields "noname".
                Assert.Equal("Stores (2)", folder.GetUnusedItemName("Stores/"));
                Assert.Equal("noname", folder.GetUnusedItemName("/"));

                ((IFeatureWorkspace)item.MainLayer.Workspace).CreateTable("TradeArea", new FieldsClass(), null, null, "");
                // With a table named TradeArea already in the main layer's workspace, the next
                // free feature class name for the Stores item is TradeArea_1, the taken name with
                // a suffix.
                Assert.Equal("TradeArea_1", folder.GetUnusedFeatureClassName("Stores").Name);
                // Item R was never created in the folder, yet Open still returns a ReportItem for
                // it.
                Assert.IsType<ReportItem>(ReportItem.Open(new FolderItemPath { Workspace = "W", Project = "P", Item = "R" }));
            }
        }

        [Fact]
        public void LayerMetadataRoundTripsThroughTheFeatureClass()
        {
            IFeatureClass featureClass = GeoprocessingData.NewFeatureClass("TA");
            var geoLevels = new MetadataValues.StdGeoLevelsMd { DSLayerID = "US.Tracts", UseDataFC = true };
            // Key A7 gets two pairs, and the second pair has a null middle argument; this checks
            // that pairs under one key keep their order and that a null survives the round trip.
            geoLevels.AddPair("A7", 3, "0601");
            geoLevels.AddPair("A7", null, "0602");
            geoLevels.AddPair("B2", 5, "0700");
            // The writer is disposed right after Serialize. The reader below is a new object built
            // from a layer over the same feature class, so every value has to come back from what
            // was stored.
            using (var written = new MetadataValues(featureClass))
            {
                written.LayerType = MetadataValues.LayerTypes.TradeAreaLayer;
                written.Comment = "Q3";
                // 12345678901 is above the uint maximum of 4294967295, so this value checks that
                // all 64 bits of the fingerprints are kept.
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
            // Concatenating a null OidGL with " " gives just " ", so the second A7 pair reads "
            // 0602". The AddPair order is expected back.
            Assert.Equal(new[] { "3 0601", " 0602" }, read.StdGeoLevelMetadata.GetValuesByKey("A7").Select(p => p.OidGL + " " + p.Id).ToArray());
            Assert.Equal(new[] { "5 0700" }, read.StdGeoLevelMetadata.GetValuesByKey("B2").Select(p => p.OidGL + " " + p.Id).ToArray());
            // The comment is also expected at the end of the feature class's metadata abstract
            // text, after a newline and "Comments: ".
            var abstractText = (object[])((IMetadata)featureClass).Metadata.GetProperty("idinfo/descript/abstract");
            Assert.EndsWith("\nComments: Q3", (string)abstractText[0]);
        }

        /// <summary>
        /// Builds a table info whose FileName is tpl.gdb\ plus the name, the value later asserted
        /// on report tables, and appends the given fields in order.
        /// </summary>
        static ReportTemplateMetadata.ReportTableInfo Table(string name, string progName, params ReportTemplateMetadata.ReportTableInfo.FieldInfo[] fields)
        {
            var table = new ReportTemplateMetadata.ReportTableInfo { Name = name, ProgName = progName, FileName = "tpl.gdb\\" + name };
            table.Fields.AddRange(fields);
            return table;
        }

        [Fact]
        public void ReportTemplateLoadsFromItsFolderAndCreatesReportTablesWithHeaderValues()
        {
            using (var templateFolder = new TempDir())
            using (var reportFolder = new TempDir())
            {
                var template = new ReportTemplateMetadata();
                template.TemplateInfos.Add(new ReportTemplateMetadata.ReportTemplateInfo
                {
                    Title = "Demographics", Orientation = "Landscape", VersionStr = "BA92",
                    Type = BAInterfaces.esriBAReportTemplateType.esriBAReportTemplateTypeTable,
                });
                // TITLE has a string type and a value; AREA has an empty Value. The created header
                // row is expected to hold "Site 1" and DBNull for them.
                template.HeaderTableInfos.Add(Table("Header", "HEADER",
                    new ReportTemplateMetadata.ReportTableInfo.FieldInfo { Name = "TITLE", Type = esriFieldType.esriFieldTypeString, Value = "Site 1" },
                    new ReportTemplateMetadata.ReportTableInfo.FieldInfo { Name = "AREA", Value = "" }));
                // POP maps to TOTPOP, which is expected as the only entry of FieldsMapTo.
                template.DataTableInfos.Add(Table("Segments", "SEG",
                    new ReportTemplateMetadata.ReportTableInfo.FieldInfo { Name = "POP", MapTo = "TOTPOP" }));
                // Seg_C has a dbf FileName, and the second entry of the created files list is
                // expected to be Seg_C.dbf in the report folder.
                template.DataTableInfos.Add(new ReportTemplateMetadata.ReportTableInfo { Name = "Seg_C", ProgName = "SEGC", FileName = "seg.dbf" });
                template.Serialize(templateFolder.Path);
                var objects = new TemplateObjects();
                // The heading has spaces around it; the loaded template is expected to return it
                // trimmed as "Population".
                objects.AddHeader(new HeaderCell { Name = "h1", Heading = " Population " });
                objects.AddHeader(new HeaderCell { Name = "h2" });
                objects.AddValue(new ValueCell { Name = "v1" });
                // Header and value cells are looked up separately: a value cell's name gives null
                // from Header, and a header cell's name gives null from Value.
                Assert.Null(objects.Header("v1"));
                Assert.Null(objects.Value("h2"));
                objects.Serialize(templateFolder.Path);

                // One Deserialize call is expected to bring back both the template metadata and
                // the template objects serialized into the same folder.
                ReportTemplateMetadata loaded = ReportTemplateMetadata.Deserialize(templateFolder.Path);
                List<object> files;
                // Three file entries are expected, one for each of the Header, Segments and Seg_C
                // tables.
                loaded.CreateReportTables(reportFolder.Path, out files);
                ReportTemplateMetadata.ReportTableInfo header = loaded.GetHeaderTableByProgName("HEADER");
                ITable headerTable = header.ITable;
                // The row is read before CloseTables, because afterwards header.ITable is expected
                // to be null.
                IRow row = headerTable.Search(null, false).NextRow();
                loaded.CloseTables();

                // TemplateName comes from the template folder's own name, and Comments from the
                // template info's Title.
                Assert.Equal(Path.GetFileName(templateFolder.Path), loaded.TemplateName);
                Assert.Equal("Demographics", loaded.Comments);
                Assert.Equal("Landscape", loaded.GetTempateByOrientation(true).Orientation);
                Assert.Equal(new[] { "TOTPOP" }, loaded.FieldsMapTo);
                Assert.Equal("Population", loaded.ReportFields.Header("h1").Heading);
                Assert.Equal("v1", loaded.ReportFields.Value("v1").Name);
                Assert.Equal(3, files.Count);
                Assert.Equal(Path.Combine(reportFolder.Path, "Seg_C.dbf"), files[1]);
                Assert.Equal(1, headerTable.RowCount(null));
                Assert.Equal("Site 1", row.get_Value(headerTable.FindField("TITLE")));
                Assert.Equal(System.DBNull.Value, row.get_Value(headerTable.FindField("AREA")));
                Assert.Null(header.ITable);
            }
        }

        [Fact]
        public void ReportMetadataTakesTemplateTablesAndRoundTripsThroughItsFolder()
        {
            // Segments is added as a data table before Header is added as a header table; Tables
            // is still expected to list Header first.
            var template = new ReportTemplateMetadata();
            template.TemplateInfos.Add(new ReportTemplateMetadata.ReportTemplateInfo { Title = "Demographics", FileName = "demo.rpt" });
            template.DataTableInfos.Add(Table("Segments", "SEG"));
            template.HeaderTableInfos.Add(Table("Header", "HEADER"));

            using (var root = new TempDir())
            {
                string folder = Path.Combine(root.Path, "Report 1");
                // The report folder does not exist yet; the Deserialize call below reads from it
                // after Serialize.
                var report = new ReportMetadata(template, folder) { SubTitle = "Site 1" };
                report.Serialize(folder);
                string created = report.CreationTime;

                ReportMetadata read = ReportMetadata.Deserialize(folder);
                // Saving the read copy again must keep the creation time of the first save, which
                // is compared with created below.
                read.Serialize(folder);

                Assert.Equal("Demographics", read.Report.Title);
                Assert.Equal("demo.rpt", read.Report.FileName);
                Assert.Equal("Site 1", read.SubTitle);
                Assert.Equal(new[] { "Header", "Segments" }, read.Tables.Cast<ReportTemplateMetadata.ReportTableInfo>().Select(t => t.Name).ToArray());
                Assert.Equal("tpl.gdb\\Header", ((ReportTemplateMetadata.ReportTableInfo)read.Tables[0]).FileName);
                Assert.Equal(folder, read.FolderPath);
                // The creation time is filled in during serialization, so it is not empty.
                Assert.NotEqual("", created);
                Assert.Equal(created, read.CreationTime);
            }
        }

        [Fact]
        public void SegmentationStudyRoundTripsWithSubReportParametersAndLoadsGeneratedSubReports()
        {
            using (var root = new TempDir())
            {
                string folder = Path.Combine(root.Path, "Study A");
                Directory.CreateDirectory(folder);
                // Only Sub 1 is marked as generated and given parameters; its int and string
                // values are expected back with their types.
                var generated = new SubReport("Sub 1", "Profile", SourceTypes.Unknown) { GeneratedSuccessfully = true };
                generated.Parameters.SetProperty("Rings", 3);
                generated.Parameters.SetProperty("Title", "North");
                var study = new SegStudyMetadata();
                study.SubReports.Add(generated);
                study.SubReports.Add(new SubReport("Sub 2", "Profile", SourceTypes.Unknown));
                // A second sub-report named Sub 1 throws ArgumentException even though its type
                // string differs, so a name appears only once in the collection.
                Assert.Throws<System.ArgumentException>(() => study.SubReports.Add(new SubReport("Sub 1", "Other", SourceTypes.Unknown)));
                study.Serialize(folder);
                // After Serialize, SourceName equals the study folder's name, Study A.
                Assert.Equal("Study A", study.SourceName);
                // Report metadata is written into the Sub 1 subfolder before the study is read
                // back and RefreshTableLinks runs on it.
                new ReportMetadata { SubTitle = "North" }.Serialize(Path.Combine(folder, "Sub 1"));

                SegStudyMetadata read = SegStudyMetadata.Deserialize(folder);
                read.RefreshTableLinks();

                Assert.Equal("Study A", read.SourceName);
                // FileName is never set in this test, so SegStudy.pdf is the study's default.
                Assert.Equal("SegStudy.pdf", read.FileName);
                Assert.True(read.SubReports.Contains("Sub 2"));
                Assert.Equal(3, read.SubReports[0].Parameters.GetProperty("Rings"));
                Assert.Equal("North", read.SubReports[0].Parameters.GetProperty("Title"));
                Assert.Equal(study.CreationTime, read.CreationTime);
            }
        }

        [Fact]
        public void TerritoryLayerPathsInItsFolderMoveWithIt()
        {
            using (var oldFolder = new TempDir())
            using (var newFolder = new TempDir())
            {
                // This layer path lies outside the old folder and is expected back unchanged after
                // the move.
                string elsewhere = Path.Combine(Path.GetTempPath(), "roads.lyr");
                var territory = new TerritoryMetadata(oldFolder.Path, "main.lyr");
                // With only a path, the layer goes into slot 0. The entry given index 5 reads back
                // at index 1, and index 2 reads back as an empty string.
                territory.set_AdditionalLayer(Path.Combine(oldFolder.Path, "extra.lyr"));
                territory.set_AdditionalLayer(5, elsewhere);
                // Serialize gets both folders: paths under oldFolder come back under newFolder,
                // and other paths are kept as they are.
                territory.Serialize(oldFolder.Path, newFolder.Path);

                TerritoryMetadata read = TerritoryMetadata.Deserialize(newFolder.Path);
                Assert.Equal(Path.Combine(newFolder.Path, "main.lyr"), read.MainLayer);
                Assert.Equal(Path.Combine(newFolder.Path, "extra.lyr"), read.get_AdditionalLayer(0));
                Assert.Equal(elsewhere, read.get_AdditionalLayer(1));
                Assert.Equal("", read.get_AdditionalLayer(2));
            }
        }

        [Theory]
        [InlineData("A=01,02; B=07", "A=01,02; B=07")]
        [InlineData(" A =01,,02;;", "A=01,02")]
        public void TargetGroupReadsAndWritesItsTextForm(string text, string expected)
        {
            var groups = new TargetGroupDataClass(text);
            Assert.Equal(expected, groups.ToString());
            // Both inputs give the clusters 01 and 02 for group A.
            Assert.Equal(new[] { "01", "02" }, groups.GetTargetClusters("A"));
        }

        [Fact]
        public void ProjectMetadataKeepsItsCreationTimeAndDataset()
        {
            using (var root = new TempDir())
            {
                string folder = Path.Combine(root.Path, "Project");
                var project = new esriBA.Core.ProjectMetadata();
                project.Info.DatasetName = "USA_2020";
                ProjectMetadataSerialization.Serialize(project, folder);
                string created = project.CreationTime;
                // A deserialize-and-save cycle in between checks that saving again keeps the first
                // creation time.
                ProjectMetadataSerialization.Serialize(ProjectMetadataSerialization.Deserialize(folder), folder);

                esriBA.Core.ProjectMetadata read = ProjectMetadataSerialization.Deserialize(folder);
                Assert.Equal("USA_2020", read.Info.DatasetName);
                Assert.Equal(created, read.CreationTime);
                // FolderPath is expected to be the folder that was deserialized.
                Assert.Equal(folder, read.FolderPath);
            }
        }

        [Fact]
        public void HuffModelParametersKeepTravelTypeAndReopenTheirDriveTimeTable()
        {
            using (var folder = new TempDir())
            {
                // The travel type is set as text and expected back as the DriveDistance enum
                // value.
                var model = new HuffModelParametersMetadata(folder.Path) { TypeOfTravelTimeString = "DriveDistance", HuffModelVariablesFileName = "vars.hmv" };
                ITable created = model.CreateDriveTimeTable();
                // One row is created before Serialize, and the table reopened after Deserialize is
                // expected to hold that one row.
                IRow row = created.CreateRow();
                model.Serialize(folder.Path);

                HuffModelParametersMetadata read = HuffModelParametersMetadata.Deserialize(folder.Path);
                ITable table = read.OpenDriveTimeTable();

                Assert.Equal(esriDistanceCalcType.esriDistanceCalcTypeDriveDistance, read.TypeOfTravelTime);
                Assert.Equal("vars.hmv", read.HuffModelVariablesFileName);
                Assert.Equal(HuffModelParametersMetadata.DEFAULT_DISTANCES_FILENAME, read.DriveTimeTableName);
                Assert.Equal(1, table.RowCount(null));
                Assert.NotEqual(-1, table.FindField(HuffModelParametersMetadata.DISTANCES_FLD_NAME));
                // Calling CreateDriveTimeTable again gives a table with no rows, unlike
                // OpenDriveTimeTable.
                Assert.Equal(0, model.CreateDriveTimeTable().RowCount(null));
            }
        }

        [Theory]
        [InlineData("out.gdb")]
        [InlineData("")]
        public void SuppressionInfoIsWrittenBesideTheGeodatabaseAndReadsBack(string geodatabase)
        {
            using (var folder = new TempDir())
            {
                // Path.Combine with an empty name returns the folder itself. In both cases
                // SuppressionInfo.xml is read from the temp folder: beside out.gdb in the first
                // case, and in the target folder when the name is empty.
                string target = Path.Combine(folder.Path, geodatabase);
                Directory.CreateDirectory(target);
                var feature = new DemocalcSuppressionUtilities.FeatureSuppressionInfo { OID = 7, TotalNumber = 2 };
                feature.FieldsSuppressionInfo.Add(new DemocalcSuppressionUtilities.FieldSuppressionInfo { SumName = "TOTPOP", SuppressedNumber = 2 });
                DemocalcSuppressionUtilities.SerializeToXML(new List<DemocalcSuppressionUtilities.FeatureSuppressionInfo> { feature }, target);

                var read = (List<DemocalcSuppressionUtilities.FeatureSuppressionInfo>)XMLUtilities.DeserializeFromFile(
                    Path.Combine(folder.Path, "SuppressionInfo.xml"), typeof(List<DemocalcSuppressionUtilities.FeatureSuppressionInfo>));
                Assert.Equal(7, read.Single().OID);
                Assert.Equal("TOTPOP", read.Single().FieldsSuppressionInfo.Single().SumName);
            }
        }
    }
}
