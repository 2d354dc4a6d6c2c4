using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class GeoprocessingTests
    {
        /// <summary>A minimal tool, as a product deriving from the base would write one.</summary>
        class RingTool : BaseGPFunction
        {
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
                s.AddParameter(s.CreateInputStringParam("Label", "Label", ""));
                IGPParameterEdit option, nameOrID, site;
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

        class SegmentTool : BaseSegmentationGPFunction
        {
            public bool Ran;
            public override string Name { get { return "SegmentTool"; } }
            public override string DisplayName { get { return "Segment tool"; } }
            protected override void AddParameters() { }
            protected override void ExecuteFunction(ITrackCancel trackCancel, IGPMessages messages) { Ran = true; }
        }

        static IArray Values(RingTool tool, params string[] nameValues)
        {
            IArray values = tool.ParameterInfo;
            for (int i = 0; i < nameValues.Length; i += 2)
                for (int j = 0; j < values.Count; j++)
                    if (((IGPParameter)values.get_Element(j)).Name == nameValues[i])
                        ((IGPParameter)values.get_Element(j)).Value.SetAsText(nameValues[i + 1]);
            return values;
        }

        static string Message(IGPMessages messages, IArray values, string name)
        {
            for (int j = 0; j < values.Count; j++)
                if (((IGPParameter)values.get_Element(j)).Name == name)
                    return messages.GetMessage(j).IsError() ? "error" : messages.GetMessage(j).IsWarning() ? "warning" : "";
            return null;
        }

        // C1
        [Fact]
        public void ToolExecuteRefusesWithoutExtensionLicence()
        {
            var tool = new RingTool();
            var messages = new GPMessagesClass();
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

            Assert.Equal(new[] { "Radius", "Label", "All_Or_Single_Or_Selected", "Dissolve", "ByID_Or_ByName", "Single_Site", "Count" }, names);
        }

        [Theory]
        [InlineData("Radius", "-1", "Label", "A", "Radius")]
        [InlineData("Radius", "2", "Label", "", "Label")]
        [InlineData("Label", "A", "All_Or_Single_Or_Selected", "SOME", "All_Or_Single_Or_Selected")]
        [InlineData("Label", "A", "All_Or_Single_Or_Selected", "SINGLE", "Single_Site")]
        public void ValidateMarksTheBadParameterOnly(string name1, string value1, string name2, string value2, string bad)
        {
            var tool = new RingTool();
            IArray values = Values(tool, name1, value1, name2, value2);
            IGPMessages messages = tool.Validate(values, false, null);

            for (int j = 0; j < values.Count; j++)
            {
                string name = ((IGPParameter)values.get_Element(j)).Name;
                Assert.Equal(name == bad ? "error" : "", Message(messages, values, name));
            }
        }

        [Fact]
        public void ValidateWithUpdatesEnablesSiteChoiceAndDefaultsItToID()
        {
            var tool = new RingTool();
            IArray values = Values(tool, "Label", "A", "All_Or_Single_Or_Selected", "SINGLE", "Single_Site", "7");
            tool.Validate(values, true, null);

            var choice = values.get_Element(4) as IGPParameterEdit;
            Assert.Equal("ByID_Or_ByName", choice.Name);
            Assert.True(choice.Enabled);
            Assert.Equal("ID", choice.Value.GetAsText());
        }
    }
}
