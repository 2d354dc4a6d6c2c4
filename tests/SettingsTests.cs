/*
 * Checks how settings are read, written, defaulted and stored across the library. This covers
 * global and per-dataset registry properties, scratch session overrides, demographic calculation
 * and drive-time settings, time-of-day options, project and repository folders, and start-up
 * tasks. It also covers helpers for XML, property sets, list items, random numbers and logging.
 * Most tests run inside a SettingsScope, which records each global value before changing it and
 * puts registry keys, datasets and its folder back on Dispose. Tests that change process-wide
 * state the scope does not track, such as culture, environment variables or scratch session
 * objects, restore it themselves in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using BADatasetsManagerLib;
using BDSLib;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using Xunit;

namespace dalraRa.Common.Tests
{
    /// <summary>
    /// Tests share process-wide static state such as the dataset manager's list and the global
    /// properties, so each one undoes its changes before returning.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void GlobalPropertiesReadAndWriteTheRegistrySettings()
        {
            using (var scope = new SettingsScope())
            {
                // SetGlobal records the old values first so the scope can restore them; null
                // clears them for the test.
                scope.SetGlobal("ActiveProject", null);
                scope.SetGlobal("ActiveWorkspace", null);
                // Values written through GlobalProperties and through the global property set must
                // both reach the same registry values that are read back below.
                GlobalProperties.ActiveProject = "Outlets";
                BAPropertiesUtilities.GetBAGlobalProperties().SetProperty("ActiveWorkspace", "Regional");

                Assert.Equal("Outlets", BARegistryUtilities.GetGlobalProperty("ActiveProject"));
                Assert.Equal("Regional", GlobalProperties.ActiveWorkspace);

                // With UseIt on, the scratch session's values take over reads through
                // GlobalProperties while the registry keeps its own value. The finally block
                // switches it off so later reads go back to the registry.
                var session = new dalraRa.BAInterfaces.ScratchGlobalPropertiesClass { UseIt = true };
                try
                {
                    session.SetProperty("ActiveProject", "Session");
                    Assert.Equal("Session", GlobalProperties.ActiveProject);
                    Assert.Equal("Outlets", BARegistryUtilities.GetGlobalProperty("ActiveProject"));
                }
                finally { session.UseIt = false; session.DeleteSubProperty(""); }
            }
        }

        /// <summary>
        /// Each flag has its own default when unset: EnableScenarios is off and the other two are
        /// on. Text that is not a boolean, such as "yes", falls back to that default, while "TRUE"
        /// parses regardless of case.
        /// </summary>
        [Theory]
        [InlineData(null, true, false, true)]
        [InlineData("False", false, false, false)]
        [InlineData("TRUE", true, true, true)]
        [InlineData("yes", true, false, true)]
        public void GlobalFlagsFallBackToTheirOwnDefaults(string stored, bool serverIntegration, bool scenarios, bool preferOnline)
        {
            using (var scope = new SettingsScope())
            {
                scope.SetGlobal("EnableBAServerIntegration", stored);
                scope.SetGlobal("EnableScenarios", stored);
                scope.SetGlobal("PreferOnlineData", stored);

                Assert.Equal(serverIntegration, GlobalProperties.EnableBAServerIntegration);
                Assert.Equal(scenarios, GlobalProperties.EnableScenarios);
                Assert.Equal(preferOnline, GlobalProperties.PreferOnlineData);
            }
        }

        [Fact]
        public void DatasetPropertiesAreKeptPerInstalledDataset()
        {
            using (var scope = new SettingsScope())
            {
                // The dataset added here is made current, so GetCurrentDatasetProperties resolves
                // to it.
                string id = scope.AddCurrentDataset();
                string other = scope.AddDataset();

                // Lookup by ID ignores case: the upper-cased ID finds the lower-case one that Guid
                // "N" formatting produces, and SetProperty reports true.
                Assert.True(BAPropertiesUtilities.GetDatasetProperties(id.ToUpperInvariant()).SetProperty("Distance Units", "9"));
                // An ID the dataset manager does not list gives null instead of an empty property
                // set.
                Assert.Null(BAPropertiesUtilities.GetDatasetProperties("not_installed_" + id));

                Assert.Equal("9", BAPropertiesUtilities.GetCurrentDatasetProperties().GetProperty("Distance Units"));
                Assert.Equal("9", BARegistryUtilities.GetDatasetProperty(id, "Distance Units"));
                // A setting that was never written for another dataset reads as an empty string,
                // not null.
                Assert.Equal("", BAPropertiesUtilities.GetDatasetProperties(other).GetProperty("Distance Units"));
            }
        }

        /// <summary>
        /// IVariantStream backed by a queue, so values are read back in the order they were
        /// written.
        /// </summary>
        class VariantStream : IVariantStream
        {
            public Queue<object> Values = new Queue<object>();
            public object Read() { return Values.Dequeue(); }
            public void Write(object value) { Values.Enqueue(value); }
        }

        [Fact]
        public void PersistentPropertiesTravelThroughTheDocumentStream()
        {
            var saved = new BAPersistentProperties();
            saved.SetProperty("Repository_ActiveProject", "Stores");
            var stream = new VariantStream();
            // Save writes into the queue, and Load on a new instance reads the same values back
            // out.
            saved.Save(stream);

            var loaded = new BAPersistentProperties();
            loaded.Load(stream);
            Assert.Equal("Stores", loaded.GetProperty("Repository_ActiveProject"));
            Assert.Null(loaded.GetProperty("Missing"));
            // ID names the class by its full type name.
            Assert.Equal("dalraRa.Common.BAPersistentProperties", loaded.ID.Value);

            // When the stream holds something other than a saved property set, Load drops the
            // earlier properties instead of throwing.
            stream.Write("not a property set");
            loaded.Load(stream);
            Assert.Null(loaded.GetProperty("Repository_ActiveProject"));
        }

        [Fact]
        public void DemoCalcSettingsComeFromTheCurrentDataset()
        {
            using (var scope = new SettingsScope())
            {
                string id = scope.AddCurrentDataset();
                // The current dataset gets a top-level method selection mode and a cascading
                // tolerance key under Standard holding two threshold entries.
                BARegistryUtilities.SetDatasetProperty(id + @"\DemoCalcSettings", "MethodSelectionMode", "Hybrid");
                string tolerance = id + @"\DemoCalcSettings\Standard\CascadingTolerance";
                // Entry 0 uses the key ThresholdArea0 and entry 1 uses Threshold1; both values are
                // stored as strings.
                foreach (var pair in new Dictionary<string, string> {
                    { "SquaredMeasureUnit", "esriKilometers" }, { "ThresholdsCount", "2" },
                    { "ThresholdArea0", "4" }, { "CalcMethod0", "BlockApportion" }, { "DemoDataLayer0", "BlockGroups" },
                    { "Threshold1", "9" }, { "CalcMethod1", "CentroidsInPolygon" }, { "DemoDataLayer1", "Tracts" } })
                    BARegistryUtilities.SetDatasetProperty(tolerance, pair.Key, pair.Value);

                // GetPropertySet reads the current dataset's keys into a nested property set.
                IPropertySet settings = new DemoCalcSettings().GetPropertySet();

                Assert.Equal("Hybrid", settings.GetProperty("MethodSelectionMode"));
                var cascading = (IPropertySet)settings.GetProperty("CascadingTolerance");
                // SquaredMeasureUnit is turned from its name into an esriUnits value and
                // ThresholdsCount into an int. MeasureType comes back as "Area" even though no key
                // for it was written.
                Assert.Equal(esriUnits.esriKilometers, cascading.GetProperty("SquaredMeasureUnit"));
                Assert.Equal("Area", cascading.GetProperty("MeasureType"));
                Assert.Equal(2, cascading.GetProperty("ThresholdsCount"));
                Assert.Equal("4", cascading.GetProperty("ThresholdArea0"));
                Assert.Equal("9", cascading.GetProperty("Threshold1"));
                Assert.Equal("Tracts", cascading.GetProperty("DemoDataLayer1"));

                // A scratch DemoCalcSettings with UseIt on overrides MethodSelectionMode for new
                // readers; finally clears it so the dataset value applies again.
                var session = new BABusinessObjectsLib.ScratchDemoCalcSettingsClass { UseIt = true, MethodSelectionMode = "BlockApportionAlways" };
                try { Assert.Equal("BlockApportionAlways", new DemoCalcSettings().GetPropertySet().GetProperty("MethodSelectionMode")); }
                finally { session.UseIt = false; session.MethodSelectionMode = null; }
            }
        }

        [Fact]
        public void DemoCalcSettingsFallBackToTheHierarchyDefaults()
        {
            using (var scope = new SettingsScope())
            {
                scope.AddCurrentDataset();
                // The current dataset has no DemoCalcSettings keys, so the hierarchy's defaults
                // fill the cascading tolerance.
                var hierarchy = new BDSHierarchyFile { Name = "Regions" };
                hierarchy.Defaults.ThresholdMeasureType = esriBAThresholdMeasureType.esriBAThresholdMeasureTypeLinear;
                hierarchy.Defaults.Methods.Add(new BDSCalculationMethod { ThresholdArea = "3", CalculationType = "CentroidsInPolygon", LayerName = "Counties" });

                var cascading = (IPropertySet)new DemoCalcSettings().GetPropertySet(hierarchy).GetProperty("CascadingTolerance");

                // A linear measure type yields "Linear", miles as the default unit, and Threshold0
                // keys (not ThresholdArea0) that carry the method's ThresholdArea.
                Assert.Equal("Linear", cascading.GetProperty("MeasureType"));
                Assert.Equal(esriUnits.esriMiles, cascading.GetProperty("SquaredMeasureUnit"));
                Assert.Equal(1, cascading.GetProperty("ThresholdsCount"));
                Assert.Equal("3", cascading.GetProperty("Threshold0"));
                Assert.Equal("Counties", cascading.GetProperty("DemoDataLayer0"));
            }
        }

        [Fact]
        public void PropertySetWrapReadsEachNamedSettingOnce()
        {
            // A random name guarantees no earlier value; SetGlobal with null records that absence
            // so Dispose puts it back.
            string name = "Wrapped_" + Guid.NewGuid().ToString("N");
            using (var scope = new SettingsScope())
            {
                scope.SetGlobal(name, null);
                // The indexer writes straight through to the registry, as the check below
                // confirms.
                BAPropertySetWrap.GlobalProperties[name] = "on";

                // Repeated names collapse into one entry and an unknown name maps to an empty
                // string, which leaves two values.
                IDictionary<string, object> subset = BAPropertySetWrap.GlobalProperties.GetSubset(new[] { name, name, name + "x" });

                Assert.Equal(new object[] { "on", "" }, subset.Values.ToArray());
                Assert.Equal("on", BARegistryUtilities.GetGlobalProperty(name));
            }
        }

        [Fact]
        public void SnapToleranceMissingValuesGetDefaultsThatAreStored()
        {
            using (var scope = new SettingsScope())
            {
                // A maximum of -1 and missing units are treated as unset. They read as 6 and
                // esriMiles, and those defaults are written back to the registry as text.
                scope.SetGlobal("SnapToleranceMin", "0.5");
                scope.SetGlobal("SnapToleranceMax", "-1");
                scope.SetGlobal("SnapToleranceUnits", null);
                double min, max;
                esriUnits units;

                BAPropertiesUtilities.GetSnapToleranceProperties(out min, out max, out units);

                Assert.Equal(new object[] { 0.5, 6.0, esriUnits.esriMiles }, new object[] { min, max, units });
                Assert.Equal("6", BARegistryUtilities.GetGlobalProperty("SnapToleranceMax"));
                Assert.Equal(((int)esriUnits.esriMiles).ToString(), BARegistryUtilities.GetGlobalProperty("SnapToleranceUnits"));

                // Under German culture, with its comma decimal separator, doubles passed to
                // SetGlobal still read back as the same numbers.
                using (new TempCulture("de-DE"))
                {
                    scope.SetGlobal("SnapToleranceMin", 0.25);
                    scope.SetGlobal("SnapToleranceMax", 4.5);
                    BAPropertiesUtilities.GetSnapToleranceProperties(out min, out max, out units);
                    Assert.Equal(new[] { 0.25, 4.5 }, new[] { min, max });
                }
            }
        }

        /// <summary>
        /// Test double for IDriveTimeRoadsSettings that records whatever PassDriveTimeRoadsSettings
        /// hands it.
        /// </summary>
        class DriveTimeFunction : IDriveTimeRoadsSettings
        {
            public Dictionary<string, bool> Restrictions = new Dictionary<string, bool>();
            public object Categories, Speeds;
            public void CopyTo(IDriveTimeRoadsSettings other) { }
            public bool DirectionTowardsFacility { get; set; }
            public void EnableRestriction(string restrictionName, bool enable) { Restrictions[restrictionName] = enable; }
            public void SetRoadSpeeds(object categories, object speeds) { Categories = categories; Speeds = speeds; }
            public DateTime TimeOfDay { get; set; }
            public bool UseTimeOfDay { get; set; }
        }

        [Fact]
        public void DriveTimeToolsGetTheNetworkRestrictionsAndRoadSpeeds()
        {
            // A unique network name keeps its DriveTimeSettings key from clashing with any
            // existing one.
            string network = "Streets" + Guid.NewGuid().ToString("N");
            using (var scope = new SettingsScope())
            {
                string id = scope.AddCurrentDataset();
                // Both the dataset and the global setting point at the same network path. The
                // restrictions and speeds below are stored under DriveTimeSettings, keyed by the
                // network's file name.
                BARegistryUtilities.SetDatasetProperty(id, "StreetsNetwork", Path.Combine(scope.Folder, network));
                scope.SetGlobal("StreetsNetwork", Path.Combine(scope.Folder, network));
                scope.SetGlobal("DirectionTowardsFacility", "True");
                // Restrictions are name=value pairs separated by semicolons, and a value such as
                // "maybe" counts as false. A road speed that is not a number, like Ferry's, is
                // left out of both arrays.
                BARegistryUtilities.SetGlobalProperty(@"DriveTimeSettings\" + network, "Restrictions", "Oneway=True;Turns=maybe");
                BARegistryUtilities.SetGlobalProperty(@"DriveTimeSettings\" + network, "RoadSpeeds", "Highway=65;Local=25.5;Ferry=slow");
                var function = new DriveTimeFunction();

                GPFunctionUtilities.PassDriveTimeRoadsSettings(function);
                // The scope does not track this key, so it is deleted here straight after use.
                BARegistryUtilities.DeleteGlobalSubKey(@"DriveTimeSettings\" + network);

                Assert.Equal(new Dictionary<string, bool> { { "Oneway", true }, { "Turns", false } }, function.Restrictions);
                Assert.True(function.DirectionTowardsFacility);
                // UseTimeOfDay stays false because no time-of-day settings were stored.
                Assert.False(function.UseTimeOfDay);
                Assert.Equal(new[] { "Highway", "Local" }, function.Categories);
                Assert.Equal(new[] { 65, 25.5 }, function.Speeds);
            }
        }

        /// <summary>
        /// Every row expects false, whether both values are missing, the flag is not a boolean, the
        /// time cannot be parsed, or the flag is missing.
        /// </summary>
        [Theory]
        [InlineData(null, null, false)]
        [InlineData("Monday 08:30", "maybe", false)]
        [InlineData("Someday 25:99", "True", false)]
        [InlineData("Monday 08:30", null, false)]
        public void TimeOfDayOptionsNeedBothDatasetSettings(string timeOfDay, string useTimeOfDay, bool expected)
        {
            using (var scope = new SettingsScope())
            {
                string id = scope.AddCurrentDataset();
                BARegistryUtilities.SetDatasetProperty(id, "TimeOfDay", timeOfDay);
                BARegistryUtilities.SetDatasetProperty(id, "UseTimeOfDay", useTimeOfDay);
                TimeOfDayOptions options;

                Assert.Equal(expected, BAPropertiesUtilities.TryGetTimeOfDayOptions(out options));
                // Options are built whenever a time text is stored, even one that cannot be
                // parsed, and are null only when the text is missing.
                Assert.Equal(timeOfDay == null, options == null);
            }
        }

        [Theory]
        [InlineData("Friday 17:45", "1990-01-05T17:45:00", false)]
        [InlineData("2024-03-05 08:30", "2024-03-05T08:30:00", true)]
        public void TimeOfDayIsADayOfTheReferenceWeekOrASpecificDate(string value, string expected, bool specificDate)
        {
            // A day-and-time text is placed in a fixed reference week in which Friday is 5 January
            // 1990. A full date is kept as that date, with UseSpecificDate set.
            TimeOfDayOptions options = TimeOfDayOptions.FromProperties(new Dictionary<string, object> {
                { TimeOfDayOptions.c_UseTimeOfDayPropertyName, "True" }, { TimeOfDayOptions.c_TimeOfDayPropertyName, value } });

            Assert.True(options.UseTimeOfDay);
            Assert.Equal(specificDate, options.UseSpecificDate);
            Assert.Equal(DateTime.Parse(expected), options.DateAndTime);
            // The options' own Properties parse back to the same date and time.
            Assert.Equal(options.DateAndTime, TimeOfDayOptions.FromProperties(options.Properties).DateAndTime);
        }

        [Fact]
        public void LayerKeepsAttachedValuesInOnePropertySetExtension()
        {
            // Reading before any value has been attached gives null.
            ILayer layer = new GroupLayerClass();
            Assert.Null(layer.GetValue(AttachedLayerProperties.Id));

            layer.SetValue(AttachedLayerProperties.Id, 7);
            layer.SetValue("Source", "stores.lyr");

            Assert.Equal(7, layer.GetValue(AttachedLayerProperties.Id));
            Assert.Equal("stores.lyr", layer.GetValue("Source"));
            Assert.Null(layer.GetValue("Missing"));
            // Both values share one layer extension instead of adding one each.
            Assert.Equal(1, ((ILayerExtensions)layer).ExtensionCount);
            // Attached values work on a feature layer as well as on a group layer.
            ILayer featureLayer = new FeatureLayerClass();
            featureLayer.SetValue("Source", "blocks.lyr");
            Assert.Equal("blocks.lyr", featureLayer.GetValue("Source"));
        }

        [Fact]
        public void ChartPreferencesRoundTripThroughXmlFile()
        {
            // ShowTrendLine(2) grows the trend-line list to three entries and leaves the first two
            // off.
            var prefs = new ChartPreferences { ShowLabels = true };
            prefs.ShowTrendLine(2, true);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");

            // SerializeToXml returns the path it wrote to.
            Assert.Equal(path, prefs.SerializeToXml(path));
            ChartPreferences read = ChartPreferences.DeserializeFromXml(path);
            File.Delete(path);

            Assert.True(read.ShowLabels);
            Assert.Equal(3, read.TrendLinesCount);
            Assert.False(read.IsTrendLineShow(0));
            Assert.True(read.IsTrendLineShow(2));
            // Reading the file after it has been deleted returns null instead of throwing.
            Assert.Null(ChartPreferences.DeserializeFromXml(path));
        }
        [Fact]
        public void ActiveProjectComesFromTheRepositoryAndLeadsTheRecentProjects()
        {
            using (var scope = new SettingsScope())
            {
                // KeepTree empties the Projects key, so the recent list starts empty, and puts the
                // key back afterwards.
                scope.KeepTree(BARegistryUtilities.BA_KEY_PATH + @"\Projects");
                scope.SetGlobal("RepositoryFolder", scope.Folder);
                scope.SetGlobal("ActiveProject", null);
                scope.SetGlobal("UseMXDProjectSetting", null);
                Directory.CreateDirectory(Path.Combine(scope.Folder, "Projects", "Outlets"));
                Directory.CreateDirectory(Path.Combine(scope.Folder, "Projects", "Default Project"));
                // With no active project set, the Default Project folder under the repository's
                // Projects folder is used.
                Assert.Equal(Path.Combine(scope.Folder, "Projects", "Default Project", "Analyses"), Utilities.GetActiveProject().AnalysesFolder.Path);

                // Each call makes its project active and moves it to the front of the recent list
                // without duplicates, so Stores, Outlets, Stores, Outlets leaves Outlets then
                // Stores.
                foreach (string name in new[] { "Stores", "Outlets", "Stores", "Outlets" })
                    Utilities.SetProjectProperty(null, name);

                Assert.Equal(new[] { "Outlets", "Stores" }, Utilities.GetRecentProjects());
                Assert.Equal(scope.Folder, Utilities.RepositoryFolderPath);
                Assert.Equal(Path.Combine(scope.Folder, "Projects", "Outlets", "Analyses"), Utilities.GetActiveProject().AnalysesFolder.Path);
                GlobalProperties.ActiveProject = "Stores";
                // An active project with no folder in the repository gives null.
                Assert.Null(Utilities.GetActiveProject());
                // A shorter list replaces the stored one, so entries beyond its length are
                // removed.
                Utilities.SetRecentProjects(new[] { "1", "2", "3", "4", "5" });
                Utilities.SetRecentProjects(new[] { "Solo" });
                Assert.Equal(new[] { "Solo" }, Utilities.GetRecentProjects());
            }
        }

        [Fact]
        public void TempDirectoryLivesInTheRepositoryUntilDisposed()
        {
            using (var scope = new SettingsScope())
            {
                // Temp directories are created in the Temp folder of the repository.
                scope.SetGlobal("RepositoryFolder", scope.Folder);
                string path;
                using (var first = new TempDirectory(true))
                using (var second = new TempDirectory(true))
                {
                    path = first.Path;
                    Assert.Equal(Path.Combine(scope.Folder, "Temp"), Path.GetDirectoryName(path));
                    // Each folder name is two characters long.
                    Assert.Equal(2, Path.GetFileName(path).Length);
                    Assert.True(Directory.Exists(second.Path));
                }
                // Dispose removes the folder.
                Assert.False(Directory.Exists(path));
            }
        }

        [Fact]
        public void ReportTemplatesAreCopiedIntoTheRepositoryKeepingNewerUserFiles()
        {
            using (var scope = new SettingsScope())
            {
                scope.SetGlobal("RepositoryFolder", Path.Combine(scope.Folder, "repo"));
                string id = scope.AddDataset();
                BARegistryUtilities.SetDatasetProperty(id, "ReportsDir", Path.Combine(scope.Folder, "predefined"));
                foreach (string file in new[] { @"Retail/summary.xml", @"Retail/detail.xml", @"Retail/old.xml", @"Health/summary.xml" })
                    scope.WriteFile("predefined/" + file, "predefined");
                // User copies sit under "Report Templates_" plus the dataset ID. summary.xml is
                // dated a day ahead, so it is newer and kept; old.xml is a day behind and gets
                // replaced.
                string user = "repo/Report Templates_" + id + "/Retail/";
                File.SetLastWriteTime(scope.WriteFile(user + "summary.xml", "mine"), DateTime.Now.AddDays(1));
                File.SetLastWriteTime(scope.WriteFile(user + "old.xml", "mine"), DateTime.Now.AddDays(-1));

                Utilities.CopyReportTemplatesIfNeeded();

                string templates = Path.Combine(scope.Folder, "repo", "Report Templates_" + id);
                // Files the user folder lacked, detail.xml and Health/summary.xml, are copied in.
                Assert.Equal(new[] { "mine", "predefined", "predefined", "predefined" },
                    new[] { @"Retail/summary.xml", @"Retail/detail.xml", @"Retail/old.xml", @"Health/summary.xml" }
                        .Select(file => File.ReadAllText(Path.Combine(templates, file))));
            }
        }

        [Theory]
        [InlineData("SegmentationProfilesDir", "Profiles", "SegProfileMetadata")]
        [InlineData("TargetGroups", "Target groups", "TargetGroupMetadata")]
        public void SegmentationItemsAreCopiedIntoEachProjectUnlessFromTheSameSystem(string property, string folder, string metadata)
        {
            using (var scope = new SettingsScope())
            {
                scope.SetGlobal("RepositoryFolder", Path.Combine(scope.Folder, "repo"));
                string id = scope.AddCurrentDataset();
                // The Segmentation task, with system Lifestyles, is added to the dataset just
                // created, which is the last one in the manager's list.
                var task = new DSTask { ID = "Segmentation" };
                task.SimpleProperties.Add("SegmentationSystem", "Lifestyles");
                DSManagerFactoryClass.Datasets.Last().Tasks.Add(task);
                BARegistryUtilities.SetDatasetProperty(id, property, Path.Combine(scope.Folder, "predefined"));
                // This metadata names the same segmentation system as the dataset's task.
                string xml = "<" + metadata + "><SegmentationSystem>Lifestyles</SegmentationSystem></" + metadata + ">";
                scope.WriteFile("predefined/Urban/metadata.xml", xml);
                scope.WriteFile("predefined/Urban/item.txt", "predefined");
                // Project A already holds the item from the same system, so it is not overwritten;
                // project B has none and receives the predefined copy.
                string mine = "repo/Projects/A/Segmentation/" + folder + "/Urban/";
                scope.WriteFile(mine + "metadata.xml", xml);
                scope.WriteFile(mine + "item.txt", "mine");
                Directory.CreateDirectory(Path.Combine(scope.Folder, "repo", "Projects", "B"));
                Utilities.UpdatePredefinedSegmentationItems();

                string projects = Path.Combine(scope.Folder, "repo", "Projects");
                Assert.Equal("mine", File.ReadAllText(Path.Combine(projects, "A", "Segmentation", folder, "Urban", "item.txt")));
                Assert.Equal("predefined", File.ReadAllText(Path.Combine(projects, "B", "Segmentation", folder, "Urban", "item.txt")));
                // Copied files are left writable.
                Assert.False(new FileInfo(Path.Combine(projects, "B", "Segmentation", folder, "Urban", "item.txt")).IsReadOnly);
            }
        }
        [Fact]
        public void StartUpTasksApplyWhatIsInstalledOnceAndSetTheUICulture()
        {
            // Unique names keep the update and dataset keys from colliding with existing ones.
            string update = "u_" + Guid.NewGuid().ToString("N"), dataset = "ds_" + Guid.NewGuid().ToString("N");
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            using (var scope = new SettingsScope())
            {
                // Empties the product's whole user key, as on a first start; DropNewKeys removes
                // whatever start-up adds elsewhere under Software.
                scope.KeepTree(BARegistryUtilities.BA_KEY_PATH);
                scope.DropNewKeys("Software");
                // Machine-wide keys: an update carrying a global property, and a dataset carrying
                // ReportsDir.
                using (var key = scope.MachineKey(BARegistryUtilities.BA_KEY_PATH + @"\Updates\" + update))
                    key.CreateSubKey("GlobalProperties").SetValue("StartUpProbe", "updated");
                scope.MachineKey(BARegistryUtilities.BA_KEY_PATH + @"\Datasets\" + dataset).SetValue("ReportsDir", "reports");
                try
                {
                    // The first run copies the update's global property into the user's settings.
                    Utilities.ExecuteAtBAStarting();
                    Assert.Equal("updated", BARegistryUtilities.GetGlobalProperty("StartUpProbe"));
                    BARegistryUtilities.SetGlobalProperty("StartUpProbe", "mine");
                    // The second run leaves the user's changed value alone, because the update is
                    // now recorded under the user's Updates key.
                    Utilities.ExecuteAtBAStarting();

                    Assert.Equal("mine", BARegistryUtilities.GetGlobalProperty("StartUpProbe"));
                    Assert.NotNull(BARegistryUtilities.GetValue(RegistryRoots.CURRENT_USER, BARegistryUtilities.BA_KEY_PATH + @"\Updates", update));
                    Assert.Equal("reports", BARegistryUtilities.GetDatasetProperty(dataset, "ReportsDir"));
                    // Start-up also picks a current dataset and sets the UI culture and the
                    // toolbox index language to the installed culture.
                    Assert.False(string.IsNullOrEmpty(GlobalProperties.DatasetID));
                    Assert.Equal(CultureInfo.InstalledUICulture, Thread.CurrentThread.CurrentUICulture);
                    Assert.Equal(CultureInfo.InstalledUICulture.TwoLetterISOLanguageName, GlobalProperties.BAToolboxIndexLanguage);
                }
                finally
                {
                    // Start-up changes the default thread UI culture, so both that default and
                    // this thread's culture are put back.
                    CultureInfo.DefaultThreadCurrentUICulture = null;
                    Thread.CurrentThread.CurrentUICulture = culture;
                }
            }
        }

        [Fact]
        public void UnitListsLineUpWithTheDistanceUnits()
        {
            // Builds the static unit lists before they are read.
            Utilities.InitializeStaticMembers();

            // Drive-time units are minutes followed by every distance unit ID, in the same order.
            Assert.Equal(new[] { "Minutes" }.Concat(Utilities.DISTANCE_UNITS_IDS), Utilities.DRIVE_TIME_UNITS.Select(item => item.ID));
            Assert.Equal(Utilities.DISTANCE_UNITS.Cast<int>(), Utilities.DISTANCE_UNITS_WITH_NAMES.Select(item => item.Value));
            // Index 2 of the named list is feet, while single names are indexed by the esriUnits
            // value.
            Assert.Equal("Feet", Utilities.DISTANCE_UNITS_WITH_NAMES[2].Name);
            Assert.Equal("foot", Utilities.DISTANCE_UNITS_SINGLE_NAMES[(int)esriUnits.esriFeet]);
            Assert.Equal("minute", Utilities.DRIVE_TIME_UNITS[0].NameSingleLowerCased);
        }
        [Fact]
        public void ErrorMessagesListTheMessageStackWithoutNullReferences()
        {
            // The innermost NullReferenceException is left out of the stack.
            var error = new BAException("Report failed", new InvalidOperationException("No template\nin folder", new NullReferenceException()));

            // The outer message gets the prefix and the inner lines get the prefix plus three
            // spaces. Messages are joined with \r\n, and a line break inside a message keeps the
            // deeper indent.
            Assert.Equal("  Report failed\r\n     No template\n     in folder", MsgUtilities.GetMessagesStack(error, "  ", false));
            Assert.StartsWith("Error message stack:\r\n  Report failed\r\n     No template", MsgUtilities.GetErrorMessage(error));
            // With false, only the outer message is returned; a null error gives "Unknown error!".
            Assert.Equal("Report failed", MsgUtilities.GetErrorMessage(error, false));
            Assert.Equal("Unknown error!", MsgUtilities.GetErrorMessage(null, false));
        }

        [Fact]
        public void WizardPageDistanceUnitsFallBackToTheResultThenTheSettings()
        {
            using (var scope = new SettingsScope())
            {
                // Dataset and global settings both hold kilometres. The result's MeasureUnits
                // overrides them, and a unit stored on the wizard for the page overrides both.
                string kilometers = ((int)esriUnits.esriKilometers).ToString();
                BARegistryUtilities.SetDatasetProperty(scope.AddCurrentDataset(), "Distance Units", kilometers);
                scope.SetGlobal("Distance Units", kilometers);
                IPropertySet wizard = new PropertySetClass(), result = new PropertySetClass();

                Assert.Equal(esriUnits.esriKilometers, WizardUtilities.GetDistanceUnits(wizard, null, "Rings"));
                result.SetProperty("MeasureUnits", (int)esriUnits.esriFeet);
                Assert.Equal(esriUnits.esriFeet, WizardUtilities.GetDistanceUnits(wizard, result, "Rings"));
                WizardUtilities.SetDistanceUnits(wizard, "Rings", esriUnits.esriMeters);
                Assert.Equal(esriUnits.esriMeters, WizardUtilities.GetDistanceUnits(wizard, result, "Rings"));
            }
        }

        /// <summary>
        /// Only the exact text "false" turns attachment off; "False" and a missing value leave it
        /// on.
        /// </summary>
        [Theory]
        [InlineData(null, true)]
        [InlineData("false", false)]
        [InlineData("False", true)]
        public void StoreAttributesAreAttachedUnlessTurnedOff(string stored, bool expected)
        {
            using (var scope = new SettingsScope())
            {
                scope.SetGlobal("AttachStoreAttributesToTradeAreas", stored);
                Assert.Equal(expected, WizardUtilities.AttachStoreAttributes());
            }
        }

        [Fact]
        public void ListItemsSortByIndexElseByName()
        {
            // When set, the index decides the order, so Beta with index 1 sorts before Alpha with
            // index 2.
            var items = new[] { new ListItemString("Alpha", "a", 2), new ListItemString("Beta", "b", 1) };
            Array.Sort(items);

            Assert.Equal(new[] { "b", "a" }, items.Select(item => item.Value));
            // With index -1 on both, names are compared, so Beta comes after Alpha.
            Assert.True(new ListItemString("Beta", "b", -1).CompareTo(new ListItemString("Alpha", "a", -1)) > 0);
            Assert.Equal(0, new ListItemString("", "b", -1).CompareTo(new ListItemString("Alpha", "a", 3)));
            // Any item compares greater than null.
            Assert.Equal(1, items[0].CompareTo(null));
        }

        [Fact]
        public void XmlPropertiesAndAttributesAreWrittenAlongPathsTheyCreate()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Settings/>");
            // Elements missing along the path are created, writing again replaces the value, and
            // the text is escaped.
            XMLUtilities.WriteXMLProperty(doc, "Settings/Report/Page", "Title", "Draft");
            XMLUtilities.WriteXMLProperty(doc, "Settings/Report/Page", "Title", "Sales & <Costs>");
            XMLUtilities.WriteXMLAttribute(doc, "Settings/Report/Chart", "type", "bar");
            XMLUtilities.WriteXMLAttribute(doc, "Settings/Report/Chart", "type", "pie");

            // Chart remains a single element whose type attribute has been replaced.
            Assert.Equal("<Settings><Report><Page><Title>Sales &amp; &lt;Costs&gt;</Title></Page><Chart type=\"pie\" /></Report></Settings>", doc.OuterXml);
            Assert.Equal("Sales & <Costs>", XMLUtilities.ReadXMLProperty(doc, "Settings/Report/Page/Title"));
            // A missing path reads as an empty string, while a missing attribute reads as null.
            Assert.Equal("", XMLUtilities.ReadXMLProperty(doc, "Settings/Missing"));
            Assert.Equal("pie", XMLUtilities.ReadXMLAttribute(doc, "Settings/Report/Chart", "type"));
            Assert.Null(XMLUtilities.ReadXMLAttribute(doc, "Settings/Report/Chart", "size"));
            // EncodeForXml escapes an already escaped entity again, and DecodeFromXml undoes
            // exactly one level.
            Assert.Equal("a &amp;lt; &quot;b&quot;", XMLUtilities.EncodeForXml("a &lt; \"b\""));
            Assert.Equal("a &lt; \"b\"", XMLUtilities.DecodeFromXml(XMLUtilities.EncodeForXml("a &lt; \"b\"")));
        }

        [Fact]
        public void ObjectsSerializeToXmlTextAndFiles()
        {
            using (var scope = new SettingsScope())
            {
                var list = new List<string> { "a", "b" };
                string xml = XMLUtilities.SerializeToXml(list);
                string path = Path.Combine(scope.Folder, "list.xml");
                XMLUtilities.SerializeToFile(list, path);

                // The text has no XML declaration or namespace attributes.
                Assert.Equal("<ArrayOfString><string>a</string><string>b</string></ArrayOfString>", xml);
                Assert.Equal(list, XMLUtilities.DeserializeFromXml<List<string>>(xml));
                // Malformed XML gives null instead of throwing.
                Assert.Null(XMLUtilities.DeserializeFromXml<List<string>>("<ArrayOfString>"));
                Assert.Equal(list, XMLUtilities.DeserializeFromFile(path, typeof(List<string>)));
                Assert.Equal("b", XMLUtilities.ReadXMLProperty(XMLUtilities.OpenXMLFile(path), "ArrayOfString/string[2]"));
                // For a missing file, OpenXMLFile returns null while DeserializeFromFile throws
                // BAException.
                Assert.Null(XMLUtilities.OpenXMLFile(path + ".missing"));
                Assert.Throws<BAException>(() => XMLUtilities.DeserializeFromFile(path + ".missing", typeof(List<string>)));
            }
        }

        [Fact]
        public void PropertySetValuesConvertToTheTypeAsked()
        {
            IPropertySet set = new PropertySetClass();
            Guid id = Guid.NewGuid();
            set.SetProperty("Count", "42");
            set.SetProperty("Id", id);
            set.SetProperty("Name", null);
            set.SetProperty("Rings", "three");
            int count;
            string text;

            // TryGetProperty converts a stored value to the type asked for. A Guid becomes its
            // string form, and a null value succeeds as a string but fails as an int.
            Assert.True(set.TryGetProperty("Count", out count) && count == 42);
            Assert.True(set.TryGetProperty("Id", out text) && text == id.ToString());
            Assert.True(set.TryGetProperty("Name", out text) && text == null);
            Assert.False(set.TryGetProperty("Name", out count));
            Assert.False(set.TryGetProperty("Missing", out text));
            Assert.False(set.TryGetProperty("Rings", out count));
            IFeatureClass fc = GeoprocessingData.NewFeatureClass("Stores");
            fc.CreateFeature().Store();
            // A one-feature ID selection makes AnyFeatures report true.
            Assert.True(new HostSelection { SelectionSet = fc.Select(null, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null) }.AnyFeatures(null));
            Dictionary<string, object> values = PropertySetUtils.ToDictionary(set);
            // ToDictionary keeps the order in which the properties were set.
            Assert.Equal(new[] { "Count", "Id", "Name", "Rings" }, values.Keys);
            Assert.Equal(7, PropertySetUtils.GetProperty(values, "Missing", 7));
            set.SetProperty("Count", "4200000000");
            set.SetProperty("Id", id.ToString());
            esriFieldType kind;
            Guid read;
            // 4200000000 is larger than int.MaxValue, so the conversion fails. Text that names no
            // enum value fails too, and the Guid's string parses back to the same Guid.
            Assert.False(set.TryGetProperty("Count", out count));
            Assert.False(set.TryGetProperty("Rings", out kind));
            Assert.True(set.TryGetProperty("Id", out read) && read == id);
        }

        [Fact]
        public void SeededRandomNumbersRepeat()
        {
            // Setting the same seed restarts the same sequence.
            BARandom.SetSeed(11);
            var first = new[] { BARandom.Next(1000), BARandom.NextDouble() };
            BARandom.SetSeed(11);

            Assert.Equal(first, new[] { BARandom.Next(1000), BARandom.NextDouble() });
        }

        [Fact]
        public void FileLoggerAppendsLinesToTheProcessLogInTemp()
        {
            using (var scope = new SettingsScope())
            {
                string temp = Environment.GetEnvironmentVariable("TEMP");
                // TEMP points at the scope's folder so the log lands there; finally restores the
                // old value.
                Environment.SetEnvironmentVariable("TEMP", scope.Folder);
                Action trace = () => FileLogger.TraceLine(this, "started");
                // The log file name carries the current process ID.
                string name = "BAGPToolsLOG_" + Process.GetCurrentProcess().Id + ".txt";
                // Statics are per application domain, so FileLogger starts with fresh state in
                // this domain.
                AppDomain domain = AppDomain.CreateDomain("TEMP unset", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    trace();
                    // With TEMP unset, a new start logs into the system's temporary folder.
                    Environment.SetEnvironmentVariable("TEMP", null);
                    domain.DoCallBack(() => FileLogger.TraceLine("unset"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("TEMP", temp);
                    AppDomain.Unload(domain);
                }

                string log = Path.Combine(scope.Folder, name), systemLog = Path.Combine(Path.GetTempPath(), name);
                // Shared read-write access lets the file be read while the logger may still hold
                // it open; an instance call puts the caller's class name and " -- " before the
                // message.
                using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    Assert.EndsWith(":  SettingsTests -- started", reader.ReadToEnd().TrimEnd());
                using (var reader = new StreamReader(new FileStream(systemLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                {
                    // FileShare.Delete lets the file be deleted while the reader still has it
                    // open.
                    File.Delete(systemLog);
                    // A static call with no object logs just the message after ":  ".
                    Assert.EndsWith(":  unset", reader.ReadToEnd().TrimEnd());
                }
            }
        }
    }
}
