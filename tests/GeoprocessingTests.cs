/*
 * Tests the base geoprocessing tool classes and their helpers. Two small tools, RingTool and
 * SegmentTool, derive from the base classes to test licence refusal, parameter order and
 * validation. Other tests cover adding fields through the host tool, turning exceptions into GP
 * messages, checking messages, formatting messages, parsing paths, message code ranges, trade area
 * fields, component process arguments and the progress helpers. Values and Message set parameter
 * values by name and read each parameter's message by index. The Progress stub records every
 * position change and message, so tests can assert exact sequences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using dalraRa.BACommon.Utilities.ProgressHelper;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class GeoprocessingTests
    {
        /// <summary>A minimal tool, as a product deriving from the base would write one.</summary>
        class RingTool : BaseGPFunction
        {
            /// <summary>
            /// Only ExecuteFunction sets Ran. It shows whether the base class let execution go
            /// ahead.
            /// </summary>
            public bool Ran;
            public override string Name { get { return "RingTool"; } }
            public override string DisplayName { get { return "Ring tool"; } }

            protected override void AddParameters()
            {
                var s = m_paramsSupport;
                s.AddParameter(s.CreateInputBoolParam("Dissolve", "Dissolve", false));
                s.AddParameter(s.CreateOutputParam("Count", "Count", new GPLongTypeClass(), ""));
                ((IGPParameterEdit)s.Name2Parameter("Count")).ParameterType = esriGPParameterType.esriGPParameterTypeDerived;
                s.AddParameter(s.CreateInputNumericParam("Radius", "Radius", "1", 0));
                // Label starts empty, and ValidateParameters treats it as required. An empty Label
                // is therefore an error.
                s.AddParameter(s.CreateInputStringParam("Label", "Label", ""));
                IGPParameterEdit option, nameOrID, site;
                // The three site filter parameters come back together and are added in this order.
                s.CreateInputSitesFilterParam(out option, out nameOrID, out site);
                s.AddParameter(option);
                s.AddParameter(nameOrID);
                s.AddParameter(site);
            }

            protected override void ValidateParameters(ref bool badParameters)
            {
                m_paramsSupport.TestRequiredParameter("Label", ref badParameters);
            }

            protected override void ExecuteFunction(ITrackCancel trackCancel, IGPMessages messages)
            {
                Ran = true;
            }
        }

        /// <summary>
        /// SegmentTool has no parameters. It exists only to show that the segmentation base also
        /// refuses to run.
        /// </summary>
        class SegmentTool : BaseSegmentationGPFunction
        {
            public bool Ran;
            public override string Name { get { return "SegmentTool"; } }
            public override string DisplayName { get { return "Segment tool"; } }
            protected override void AddParameters() { }
            protected override void ExecuteFunction(ITrackCancel trackCancel, IGPMessages messages) { Ran = true; }
        }

        /// <summary>
        /// Takes name and value pairs, so the list must have an even length. Each value is set as
        /// text on every parameter with that name; names that match nothing are skipped.
        /// </summary>
        static IArray Values(RingTool tool, params string[] nameValues)
        {
            IArray values = tool.ParameterInfo;
            for (int i = 0; i < nameValues.Length; i += 2)
                for (int j = 0; j < values.Count; j++)
                    if (((IGPParameter)values.get_Element(j)).Name == nameValues[i])
                        ((IGPParameter)values.get_Element(j)).Value.SetAsText(nameValues[i + 1]);
            return values;
        }

        /// <summary>
        /// Looks up the parameter's index and reads the message at the same index. It returns
        /// "error", "warning" or "" for that message, and null for an unknown name.
        /// </summary>
        static string Message(IGPMessages messages, IArray values, string name)
        {
            for (int j = 0; j < values.Count; j++)
                if (((IGPParameter)values.get_Element(j)).Name == name)
                    return messages.GetMessage(j).IsError() ? "error" : messages.GetMessage(j).IsWarning() ? "warning" : "";
            return null;
        }

        [Fact]
        public void ToolExecuteRefusesWithoutExtensionLicence()
        {
            var tool = new RingTool();
            var messages = new GPMessagesClass();
            // Nothing in the test grants the licence. Both tools are expected to add the same
            // licence error and never run.
            tool.Execute(Values(tool, "Label", "A"), null, null, messages);
            var segmentTool = new SegmentTool();
            segmentTool.Execute(segmentTool.ParameterInfo, null, null, messages);

            Assert.False(tool.Ran || segmentTool.Ran);
            Assert.Equal(2, messages.Count);
            Assert.Equal(messages.GetMessage(0).Description, messages.GetMessage(1).Description);
            Assert.True(messages.GetMessage(0).IsError());
            Assert.Contains(GPMessageIDs.GPM_LICENSE_IS_NOT_AVAILABLE.ToString(), messages.GetMessage(0).Description);
        }

        [Fact]
        public void ParameterInfoPutsRequiredThenOptionalThenDerivedInDeclaredOrder()
        {
            var tool = new RingTool();
            IArray parameters = tool.ParameterInfo;
            var names = Enumerable.Range(0, parameters.Count).Select(i => ((IGPParameter)parameters.get_Element(i)).Name).ToArray();

            // Declared order is Dissolve, Count, Radius, Label and the site parameters. Required
            // ones come first (Radius, Label, the site choice), then optional ones (Dissolve,
            // ByID_Or_ByName, Single_Site), then the derived Count.
            Assert.Equal(new[] { "Radius", "Label", "All_Or_Single_Or_Selected", "Dissolve", "ByID_Or_ByName", "Single_Site", "Count" }, names);
        }

        /// <summary>
        /// Each row sets two parameters, and only the fifth value should get an error. In row 1,
        /// Radius is -1. In row 2, Label is empty. In row 3, "SOME" is not a valid choice. In row
        /// 4, SINGLE is chosen with no site given, so Single_Site fails.
        /// </summary>
        [Theory]
        [InlineData("Radius", "-1", "Label", "A", "Radius")]
        [InlineData("Radius", "2", "Label", "", "Label")]
        [InlineData("Label", "A", "All_Or_Single_Or_Selected", "SOME", "All_Or_Single_Or_Selected")]
        [InlineData("Label", "A", "All_Or_Single_Or_Selected", "SINGLE", "Single_Site")]
        public void ValidateMarksTheBadParameterOnly(string name1, string value1, string name2, string value2, string bad)
        {
            var tool = new RingTool();
            IArray values = Values(tool, name1, value1, name2, value2);
            // Updates are off here. The next test passes true and sees the parameters change.
            IGPMessages messages = tool.Validate(values, false, null);

            for (int j = 0; j < values.Count; j++)
            {
                string name = ((IGPParameter)values.get_Element(j)).Name;
                // Every other parameter must have an empty message, not a warning.
                Assert.Equal(name == bad ? "error" : "", Message(messages, values, name));
            }
        }

        [Fact]
        public void ValidateWithUpdatesEnablesSiteChoiceAndDefaultsItToID()
        {
            var tool = new RingTool();
            IArray values = Values(tool, "Label", "A", "All_Or_Single_Or_Selected", "SINGLE", "Single_Site", "7");
            tool.Validate(values, true, null);

            // Index 4 is ByID_Or_ByName in the order shown above.
            var choice = values.get_Element(4) as IGPParameterEdit;
            Assert.Equal("ByID_Or_ByName", choice.Name);
            Assert.True(choice.Enabled);
            Assert.Equal("ID", choice.Value.GetAsText());
        }

        [Fact]
        public void AddFieldToFeatureClassRunsTheHostToolAndReportsItsErrors()
        {
            IFeatureClass featureClass = GeoprocessingData.NewFeatureClass("Stores");
            featureClass.CreateFeature();
            // The feature class has one feature and is wrapped as a GP layer value, the form the
            // host tool takes.
            IGPValue value = new GPUtilitiesClass().MakeGPLayerFromLayer(new FeatureLayerClass { FeatureClass = featureClass });

            Utilities.AddFieldToFeatureClass(value, "DIST", esriFieldType.esriFieldTypeDouble, 12, 3);
            // Adding the same field a second time must throw BAUserInfoException, and its message
            // must name the field.
            var exception = Assert.Throws<BAUserInfoException>(() => Utilities.AddFieldToFeatureClass(value, "DIST", esriFieldType.esriFieldTypeDouble, 12, 3));

            IField field = featureClass.Fields.get_Field(featureClass.FindField("DIST"));
            Assert.Equal(esriFieldType.esriFieldTypeDouble, field.Type);
            Assert.Equal(3, field.Scale);
            // Field 2 follows OBJECTID and SHAPE. The existing feature gets null in the new
            // column.
            Assert.Equal(DBNull.Value, featureClass.GetFeature(1).get_Value(2));
            Assert.Contains("DIST", exception.Message);
            Utilities.AddFieldToFeatureClass(value, "SHARE", esriFieldType.esriFieldTypeSingle, 6, 2);
            Assert.Equal(esriFieldType.esriFieldTypeSingle, featureClass.Fields.get_Field(featureClass.FindField("SHARE")).Type);
        }

        [Fact]
        public void ExceptionsAddInnerGPErrorsFirstButUserInfoOnlyItsOwnMessage()
        {
            var messages = new GPMessagesClass();
            // Four exceptions must give five error messages. The nested GP pair gives two; each of
            // the other three gives one.
            new BAGPException(GPMessageIDs.GPM_EXECUTION_FAILED, new BAGPException(GPMessageIDs.GPM_CANT_CREATE_OUTPUT_FC)).AddToMessages(messages);
            new BAGPException(GPMessageIDs.GPM_EXECUTION_FAILED, new BAException("plain")).AddToMessages(messages);
            new BAGPException(GPMessageIDs.GPM_EXECUTION_FAILED, new BAGPUserInfoException(GPMessageIDs.GPM_ANY_CUSTOMERS_NOT_FOUND)).AddToMessages(messages);
            new AGOException("Sign in first", null, -2147220220).AddToMessages(messages);

            Assert.Equal(5, messages.Count);
            Assert.Contains("80012", messages.GetMessage(0).Description);
            Assert.Contains("80022", messages.GetMessage(1).Description);
            Assert.Contains("80022", messages.GetMessage(2).Description);
            // The user-info inner exception adds only its own message, "Message 80039".
            Assert.Equal("Message 80039", messages.GetMessage(3).Description);
            Assert.Equal("Sign in first", messages.GetMessage(4).Description);
            Assert.True(Enumerable.Range(0, 5).All(i => messages.GetMessage(i).IsError()));
        }

        [Fact]
        public void CheckMessagesThrowsAllErrorsTogetherOrCancelOnAbort()
        {
            var messages = new GPMessagesClass();
            messages.Add(new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "one"));
            messages.Add(new GPMessageClass(esriGPMessageType.esriGPMessageTypeWarning, "careful"));
            messages.Add(new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "two"));

            // Each error is followed by CRLF, and the warning is left out. GetWarnings returns
            // only the warning.
            Assert.Equal("one\r\ntwo\r\n", Assert.Throws<BAUserInfoException>(() => GPFunctionUtilities.CheckMessages(messages)).Message);
            Assert.Equal(new[] { "careful" }, GPFunctionUtilities.GetWarnings(messages).ToArray());

            // Once an abort message is present, CheckMessages throws CancelException instead of
            // the error exception.
            messages.Add(new GPMessageClass(esriGPMessageType.esriGPMessageTypeAbort, "stop"));
            var cancel = Assert.Throws<CancelException>(() => GPFunctionUtilities.CheckMessages(messages));
            // GetFromException searches through nested inner exceptions and returns the same
            // CancelException instance.
            Assert.Same(cancel, CancelException.GetFromException(new BAException("outer", new Exception("middle", cancel))));
        }

        /// <summary>
        /// %1 and %2 pick arguments by position. %s takes the argument after the last one used, so
        /// "%2 then %s" gives "c". %% prints a single %.
        /// </summary>
        [Theory]
        [InlineData("%1 of %2", "a of b")]
        [InlineData("%2 then %s", "b then c")]
        [InlineData("%s is 100%% %s", "a is 100% b")]
        public void FormatMessageFillsPercentMarkers(string format, string expected)
        {
            Assert.Equal(expected, GPFunctionUtilities.FormatMessage(format, new[] { "a", "b", "c" }));
        }

        /// <summary>
        /// Rows cover the three workspace types. A .gdb or .mdb folder is a geodatabase, and its
        /// layer file sits beside it. A plain folder holds shapefiles, and the layer file goes
        /// inside it. In every row the feature class name loses ".shp".
        /// </summary>
        [Theory]
        [InlineData("out.gdb", "TA", DBUtilities.WorkspaceType.FileBasedGeodatabase, "TA.lyr")]
        [InlineData("out.mdb", "TA", DBUtilities.WorkspaceType.PersonalGeodatabase, "TA.lyr")]
        [InlineData("shapes", "TA.shp", DBUtilities.WorkspaceType.Shapefile, "shapes/TA.lyr")]
        public void ParseDatasetPathTellsWorkspaceTypeAndLayerFile(string workspace, string name, DBUtilities.WorkspaceType type, string layer)
        {
            // Nothing creates this folder.
            string root = Path.Combine(Path.GetTempPath(), "g3_none");
            DBUtilities.WorkspaceType wsType;
            string workspacePath, fcName, layerPath;
            GPFunctionUtilities.ParseDatasetPath(Path.Combine(root, workspace, name), out wsType, out workspacePath, out fcName, out layerPath);

            Assert.Equal(type, wsType);
            Assert.Equal(Path.Combine(root, workspace), workspacePath);
            Assert.Equal("TA", fcName);
            Assert.Equal(Path.Combine(root, layer), layerPath);
        }

        [Fact]
        public void MessageCodesAreUniqueInTheirRangeAndClassIDsGiveTheRegistryKey()
        {
            Func<Type, int[]> codes = t => t.GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (int)f.GetValue(null)).ToArray();
            int[] own = codes(typeof(GPMessageIDs)), std = codes(typeof(GPMessageStdIDs));

            Assert.Equal(own.Length, own.Distinct().Count());
            // The project's own codes start at GPM_UNKNOWN_ERROR and lie wholly above every
            // standard code.
            Assert.True(own.Min() == GPMessageIDs.GPM_UNKNOWN_ERROR && std.Max() < own.Min());
            // The last argument makes the comparison ignore case.
            Assert.Equal(@"HKEY_CLASSES_ROOT\CLSID\{84e0b2b0-8dd0-4256-b45a-5d7ad2301f92}", BACATIDs.GetCLSID(typeof(DataAccess.FolderItemPath)), true);
        }

        /// <summary>
        /// A minimal store table that exposes only the fields the generator reads.
        /// </summary>
        class StoreTable : IDETable
        {
            public IFields Fields { get; set; }
        }

        /// <summary>
        /// With attach set to "false", a store ID field is expected: STORE_NUM, an integer copied
        /// from the store table, or STORE_ID, a string, when there is no store table. With the
        /// value cleared, no store ID field is expected at all.
        /// </summary>
        [Theory]
        [InlineData("false", true, "Shape AREA_ID STORE_NUM RING RING_DEFN AREA_DESC TA_DESC")]
        [InlineData("false", false, "Shape AREA_ID STORE_ID RING RING_DEFN AREA_DESC TA_DESC")]
        [InlineData(null, true, "Shape AREA_ID RING RING_DEFN AREA_DESC TA_DESC")]
        public void TradeAreaFieldsCarryStoreIDOnlyWhenStoreAttributesAreNotAttached(string attach, bool storeTable, string expected)
        {
            var storeFields = new FieldsClass();
            storeFields.AddField(new FieldClass { Name = "STORE_NUM", Type = esriFieldType.esriFieldTypeInteger });
            var generator = new TAFieldsGenerator(true, true) { StoreIDFieldNameInStoreLayer = "STORE_NUM" };
            if (storeTable)
                generator.StoreDETable = new StoreTable { Fields = storeFields };

            IFields fields;
            using (new TempGlobalValue("AttachStoreAttributesToTradeAreas", attach))
                fields = generator.GenerateFields();

            Assert.Equal(expected, string.Join(" ", Enumerable.Range(0, fields.FieldCount).Select(i => fields.get_Field(i).Name)));
            // Field 2 is the store ID. Its type follows the store table's field when there is one.
            Assert.Equal(storeTable ? esriFieldType.esriFieldTypeInteger : esriFieldType.esriFieldTypeString, fields.get_Field(2).Type);
        }

        /// <summary>
        /// The stub only needs to be passed through the event unchanged.
        /// </summary>
        class Result : IGeoProcessorResult
        {
            public IGPMessages GetResultMessages() { return null; }
        }

        [Fact]
        public void ComponentProcessPassesToolArgumentsAsInvariantTextWithHashForMissing()
        {
            BAComponentProcess process;
            // Under German culture 2.5 would be written "2,5". The expected "2.5" therefore shows
            // invariant formatting, and both null and "" become "#".
            using (new TempCulture("de-DE"))
                process = new BAComponentProcess("RingTool", new object[] { "stores", null, 2.5, "", 3 }, true);
            var result = new Result();
            IGeoProcessorResult executed = null;
            process.ComponentExecuted += (sender, e) => executed = e.GPResult;
            process.OnPostToolExecute(result);

            // The method group get_Element reads each stored argument in order.
            Assert.Equal(new object[] { "stores", "#", "2.5", "#", "3" }, Enumerable.Range(0, process.Parameters.Count).Select(process.Parameters.get_Element).ToArray());
            Assert.True(process.ForceForeground);
            Assert.Same(result, executed);
        }

        /// <summary>The host's progress dialog: keeps the range, the positions and messages shown, and the cancel button.</summary>
        class Progress : ITrackCancel, IStepProgressor
        {
            public bool Cancelled;
            public List<int> Positions = new List<int>();
            public List<string> Messages = new List<string>();
            int m_position;
            public IProgressor Progressor { get { return this; } }
            public bool Continue() { return !Cancelled; }
            /// <summary>
            /// Setting the message adds to the list, and reading it returns the latest entry.
            /// </summary>
            public string Message { get { return Messages.LastOrDefault(); } set { Messages.Add(value); } }
            public int MinRange { get; set; }
            public int MaxRange { get; set; }
            public int StepValue { get; set; }
            /// <summary>
            /// Only real changes are recorded, so setting the same position again adds nothing.
            /// </summary>
            public int Position { get { return m_position; } set { if (value != m_position) Positions.Add(value); m_position = value; } }
            public void Show() { }
            public void Hide() { }
            public void Step() { Position += StepValue; }
        }

        [Fact]
        public void ProgressHandlerMovesTheBarThroughItsActionsAndStopsOnCancel()
        {
            var progress = new Progress();
            var handler = new ProgressHandler(progress);
            // The range is expected to be 150: four steps of 25 for Rings, then 50 for Save.
            // SetProgress(0.5) on Save gives 125 and Finish gives 150, even after cancel is set.
            handler.AddIteration("Rings", 4, 25);
            handler.AddSingleAction("Save", 0.5);
            handler.FinishInitialize();
            var rings = (IIteration)handler.Actions.First();
            var save = (ISingleAction)handler.Actions.Last();

            rings.Start();
            for (int i = 0; i < 4; i++)
                rings.DoStep();
            rings.Finish();
            save.Start();
            save.SetProgress(0.5);
            progress.Cancelled = true;
            save.Finish();

            Assert.Equal(150, progress.MaxRange);
            Assert.Equal(new[] { 25, 50, 75, 100, 125, 150 }, progress.Positions);
            // Each action's name is shown once, when it starts.
            Assert.Equal(new[] { "Rings", "Save" }, progress.Messages);

            // Cancelled is still set. Start on the new iteration does not throw, but its first
            // DoStep does.
            handler.ClearHelper();
            handler.AddIteration("Again", 2);
            handler.FinishInitialize();
            var again = (IIteration)handler.Actions.Single();
            again.Start();
            Assert.Throws<CancelException>(() => again.DoStep());
        }

        [Fact]
        public void PhaseProgressMapsIntoItsPartOfTheMasterBar()
        {
            var master = new Progress { MinRange = 0, MaxRange = 200 };
            // The phase maps its own range onto master positions 100 to 200. The range 0 to 10
            // with step 2 makes one step 20 master units, so the positions are 100, 120, 150 at
            // half, and 200 when complete.
            ITrackCancel phase = ProgressorUtilities.StartPhase(master, 100, 200, "Rings: {0}");
            ProgressorUtilities.SetRange(phase, 0, 10, 2);
            ProgressorUtilities.DoStep(phase, "ring 1");
            ProgressorUtilities.SetRelativePosition(phase, 0.5);
            ProgressorUtilities.CompleteProgressor(phase);

            Assert.Equal(new[] { 100, 120, 150, 200 }, master.Positions);
            Assert.Equal(new[] { "Rings: ring 1" }, master.Messages);
            master.Cancelled = true;
            // The phase checks the master's cancel flag.
            Assert.Throws<CancelException>(() => ProgressorUtilities.DoStep(phase));
            var bar = new Progress { MinRange = 100, MaxRange = 300 };
            // Halfway between 100 and 300 is 200.
            ProgressorUtilities.SetRelativePosition(bar, 0.5);
            Assert.Equal(200, bar.Position);
        }

        [Fact]
        public void TaskProgressScalesSubtaskPercentsIntoItsRange()
        {
            var shown = new List<string>();
            var progress = new TaskProgress((percent, message) => shown.Add(percent + " " + message));
            progress.StartSubtask(20, 60, "rings");
            progress.SetProgressOfSubtask(50);
            progress.Message = "dissolve";

            // The subtask covers 20 to 60, so 50 percent of it is 20 + 0.5 × 40 = 40. Changing
            // only the message reports 40 again.
            Assert.Equal(new[] { "0 ", "20 rings", "40 rings", "40 dissolve" }, shown);
        }
    }
}
