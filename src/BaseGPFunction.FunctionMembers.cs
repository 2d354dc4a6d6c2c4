using System;
using System.Collections.Generic;
using System.Diagnostics;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;

namespace dalraRa.Common
{
    /// <summary>
    /// The state of a tool, its geoprocessing function members and the parameter helpers the other
    /// parts call. A tool declares its parameters in AddParameters, may test them further in
    /// ValidateParameters and does its work in ExecuteFunction.
    /// </summary>
    public abstract partial class BaseGPFunction : IGPFunction
    {
        protected const string OUT_FEATURE_CLASS = GPFunctionsParamNames.OUT_FEATURE_CLASS;

        /// <summary>Length of the prefix that every extension code name starts with.</summary>
        private static readonly int s_licenseExtensionCodeLength = "esriLicenseExtensionCode".Length;

        protected readonly GPParametersSupport m_paramsSupport;
        protected IGPUtilities m_ipGPUtilities;

        /// <summary>Output folder category of the tool ("Trade Areas", "Analysis", ...); null for none.</summary>
        protected string m_category;
        /// <summary>Whether the output carries the editable fields of the input over.</summary>
        protected bool m_attachStoreAttributes;
        /// <summary>Whether validation also checks derived values.</summary>
        protected bool m_checkDerived;
        /// <summary>Whether an existing output is deleted before it is created again.</summary>
        protected bool m_overwriteOutput;

        /// <summary>Where the output feature class goes, parsed from OUT_FEATURE_CLASS by Execute.</summary>
        protected string m_workspacePath = "";
        protected DBUtilities.WorkspaceType m_wsType = DBUtilities.WorkspaceType.FileBasedGeodatabase;
        protected string m_FCName = "";

        private readonly FieldMap m_fieldMap = new FieldMap();
        /// <summary>Datasets, layers and file or folder paths made by the current run.</summary>
        private readonly List<object> m_outputItems = new List<object>();
        private readonly List<IFeatureClassLoad> m_featureClassesInLoadOnlyMode = new List<IFeatureClassLoad>();

        /// <summary>Runs once at the end of Execute, whatever its outcome.</summary>
        private event Action Cleanup;

        protected BaseGPFunction()
        {
            m_ipGPUtilities = new GPUtilitiesClass();
            m_paramsSupport = new GPParametersSupport(this);
        }

        public abstract string Name { get; }

        public abstract string DisplayName { get; }

        /// <summary>Declares the tool's parameters through m_paramsSupport.</summary>
        protected abstract void AddParameters();

        /// <summary>
        /// Tests the parameters beyond the host's own validation; the values and messages are in
        /// m_paramsSupport. None by default.
        /// </summary>
        protected virtual void ValidateParameters(ref bool badParameters)
        {
        }

        /// <summary>The tool's work, with the validated parameters in m_paramsSupport.</summary>
        protected abstract void ExecuteFunction(ITrackCancel trackCancel, IGPMessages messages);

        /// <summary>
        /// A new set of parameters on each call, in argument order (required, optional, derived);
        /// the dialog keeps the order of declaration.
        /// </summary>
        public IArray ParameterInfo
        {
            get
            {
                m_paramsSupport.Clear();
                AddParameters();
                m_paramsSupport.RearrangeParameters();
                return m_paramsSupport.Parameters;
            }
        }

        /// <summary>
        /// Whether the extension licence of this library is checked out; a tool that needs another
        /// extension overrides it.
        /// </summary>
        public virtual bool IsLicensed()
        {
            return Utilities.IsBAExtensionLicenseCheckedOut();
        }

        /// <summary>
        /// Runs the host's validation and then the tool's tests, and returns one message per
        /// parameter. A test that fails on half-entered values only leaves a trace.
        /// </summary>
        public IGPMessages Validate(IArray paramvalues, bool updateValues, IGPEnvironmentManager envMgr)
        {
            m_paramsSupport.UpdateValues = updateValues;
            try
            {
                m_paramsSupport.Validate(paramvalues, updateValues, envMgr);
                bool badParameters = false;
                ValidateParameters(ref badParameters);
            }
            catch (Exception e)
            {
                Logger.Trace(e.ToString(), TraceLevel.Error);
            }
            return m_paramsSupport.ParamMessages;
        }

        /// <summary>
        /// Refuses without the licence or with bad parameters, unpacks the output location and runs
        /// the tool. Failures go to the messages; on failure the files and folders made are
        /// removed. Load-only mode is switched off and the cleanup handlers run in any case.
        /// </summary>
        public void Execute(IArray paramvalues, ITrackCancel trackCancel, IGPEnvironmentManager envMgr, IGPMessages messages)
        {
            m_outputItems.Clear();
            bool succeeded = false;
            try
            {
                if (!IsLicensed())
                {
                    GPFunctionUtilities.AddError(messages, GPMessageIDs.GPM_LICENSE_IS_NOT_AVAILABLE);
                    return;
                }

                string errors = CheckErrorMessages(Validate(paramvalues, false, envMgr));
                if (errors.Length != 0)
                {
                    int id = GPMessageIDs.GPM_FAILED_TO_EXECUTE_0_INVALID_PARAMS;
                    string text = GPFunctionUtilities.FormatMessage(id, DisplayName) + Environment.NewLine + errors;
                    GPFunctionUtilities.MessageManager.AddMessageText(esriGPMessageType.esriGPMessageTypeError, id, text, messages);
                    return;
                }

                if (m_paramsSupport.Name2Index(OUT_FEATURE_CLASS) != -1)
                {
                    string layerPath = "";
                    GPFunctionUtilities.ParseOutputDEFeatureClass(m_paramsSupport.UnpackGPValue(OUT_FEATURE_CLASS), envMgr,
                        ref m_wsType, ref m_workspacePath, ref m_FCName, ref layerPath);
                }

                if (Logger.IsCategoryEnabled("GPToolsPythonSnippets"))
                    GenerateGpToolsPythonSnippets(paramvalues);

                ExecuteFunction(trackCancel, messages);
                succeeded = true;
            }
            catch (BAException e)
            {
                e.AddToMessages(messages);
            }
            catch (Exception e)
            {
                new BAGPException(GPMessageIDs.GPM_EXECUTION_FAILED, e).AddToMessages(messages);
            }
            finally
            {
                foreach (IFeatureClassLoad loadFC in m_featureClassesInLoadOnlyMode)
                {
                    try
                    {
                        loadFC.LoadOnlyMode = false;
                    }
                    catch (Exception e)
                    {
                        Logger.Trace(e.ToString());
                    }
                }
                m_featureClassesInLoadOnlyMode.Clear();

                if (!succeeded)
                    DeleteUncommonOutput();

                RunCleanup();
            }
        }

        /// <summary>
        /// Gives each input feature layer whose feature class has no spatial index to the handler,
        /// as parameter name, layer name and message ID.
        /// </summary>
        protected virtual void CheckLayersSpatialIndexes(Action<string, string, int> reportLayer)
        {
            IArray parameters = m_paramsSupport.Parameters;
            for (int i = 0; i < parameters.Count; i++)
            {
                IGPParameter param = parameters.get_Element(i) as IGPParameter;
                if (param == null || param.Direction != esriGPParameterDirection.esriGPParameterDirectionInput
                    || !(param.Value is IGPFeatureLayer) || param.Value.IsEmpty())
                    continue;

                try
                {
                    IFeatureClass featureClass = m_paramsSupport.DecodeFeatureClass(param.Name);
                    if (featureClass != null && !GPFunctionUtilities.AttributeIndexExists((ITable)featureClass, featureClass.ShapeFieldName))
                        reportLayer(param.Name, param.Value.GetAsText(), GPMessageIDs.GPM_FEATURE_LAYER_HAVE_NO_SPATIAL_INDEX);
                }
                catch (Exception e)
                {
                    Logger.Trace(e.ToString());
                }
            }
        }

        private void RunCleanup()
        {
            Action cleanup = Cleanup;
            Cleanup = null;
            if (cleanup == null)
                return;

            // Each handler runs even when one before it fails.
            foreach (Action handler in cleanup.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Logger.Trace(e.ToString(), TraceLevel.Error);
                }
            }
        }

        /// <summary>
        /// Orders parameters for the argument list: required, then optional, then derived, each
        /// kind in the order of declaration.
        /// </summary>
        private class GPParamsComparer : IComparer<IGPParameter>
        {
            public int Compare(IGPParameter x, IGPParameter y)
            {
                int result = Rank(x).CompareTo(Rank(y));
                if (result == 0)
                    result = ((IGPParameterEdit)x).DisplayOrder.CompareTo(((IGPParameterEdit)y).DisplayOrder);
                return result;
            }

            private static int Rank(IGPParameter param)
            {
                switch (param.ParameterType)
                {
                    case esriGPParameterType.esriGPParameterTypeRequired:
                        return 0;
                    case esriGPParameterType.esriGPParameterTypeOptional:
                        return 1;
                    default:
                        return 2;
                }
            }
        }

        /// <summary>
        /// Where the fields given to a new output feature class ended up. Validation may rename a
        /// field (an input NAME carried over beside the tool's own NAME), so the output index is
        /// looked up by the original name, apart for the tool's own (native) fields and the ones
        /// carried over from the input (foreign).
        /// </summary>
        private class FieldMap
        {
            private readonly Dictionary<string, int> m_native = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            private readonly Dictionary<string, int> m_foreign = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            /// <summary>The tool's own fields, which come first in the output fields.</summary>
            public IFields NativeFields { get; set; }

            /// <summary>The input fields, whose carried-over ones follow the native fields.</summary>
            public IFields ForeignFields { get; set; }

            /// <summary>
            /// origFields are the fields asked for and validatedFields the fields created, in the
            /// same order.
            /// </summary>
            public void Parse(IFeatureClass featureClass, IFields origFields, IFields validatedFields)
            {
                m_native.Clear();
                m_foreign.Clear();
                int nativeCount = (NativeFields == null || ForeignFields == null) ? int.MaxValue : NativeFields.FieldCount;
                int count = Math.Min(origFields.FieldCount, validatedFields.FieldCount);
                for (int i = 0; i < count; i++)
                {
                    int index = featureClass.FindField(validatedFields.get_Field(i).Name);
                    if (index == -1)
                        continue;

                    string name = origFields.get_Field(i).Name;
                    // Fields added after the carried-over ones (an object ID) are not foreign.
                    bool foreign = i >= nativeCount && ForeignFields.FindField(name) != -1;
                    (foreign ? m_foreign : m_native)[name] = index;
                }
            }

            /// <summary>Output index of the field first named name, or -1.</summary>
            public int OrigName2FixedIndex(string name, bool native)
            {
                int index;
                return (native ? m_native : m_foreign).TryGetValue(name, out index) ? index : -1;
            }
        }

        public partial class GPParametersSupport : IDisposable
        {
            /// <summary>Drops the parameters, messages and host objects held.</summary>
            public void Dispose()
            {
                Clear();
                m_envManager = null;
                m_ipGPUtilities = null;
            }

            #region parameter messages

            public bool IsParameterBad(string name)
            {
                return ParamMessages.GetMessage(Name2Index(name)).IsError();
            }

            /// <summary>An empty message in the parameter's place marks it good.</summary>
            public void SetGoodParameter(string name)
            {
                GPFunctionUtilities.MessageManager.SetMessageText(esriGPMessageType.esriGPMessageTypeEmpty, 0, "", Name2Index(name), ParamMessages);
            }

            public void SetBadParameter(string name, int messageID)
            {
                SetBadParameter(messageID, null, Name2Index(name), ParamMessages);
            }

            public void SetBadParameter(string name, int messageID, string argument)
            {
                SetBadParameter(messageID, new string[] { argument }, Name2Index(name), ParamMessages);
            }

            /// <summary>Puts the error message, with its arguments filled in, in the parameter's place.</summary>
            public void SetBadParameter(int messageID, string[] arguments, int pos, IGPMessages messages)
            {
                SetParameterMessage(esriGPMessageType.esriGPMessageTypeError, messageID, arguments, pos, messages);
            }

            public void SetWarningParameter(string name, int messageID, string argument)
            {
                SetWarningParameter(messageID, new string[] { argument }, Name2Index(name), ParamMessages);
            }

            public void SetWarningParameter(int messageID, string[] arguments, int pos, IGPMessages messages)
            {
                SetParameterMessage(esriGPMessageType.esriGPMessageTypeWarning, messageID, arguments, pos, messages);
            }

            private static void SetParameterMessage(esriGPMessageType type, int messageID, string[] arguments, int pos, IGPMessages messages)
            {
                string text = GPFunctionUtilities.FormatMessage(messageID, arguments);
                GPFunctionUtilities.MessageManager.SetMessageText(type, messageID, text, pos, messages);
            }

            /// <summary>The value has the wrong type: typeName is the type expected.</summary>
            public void BadParameter(string dispName, string typeName, int pos, IGPMessages messages)
            {
                SetBadParameter(GPMessageIDs.GPM_0_PARAMETER_IS_NOT, new string[] { dispName, typeName }, pos, messages);
            }

            /// <summary>The value is not one its domain allows.</summary>
            public void BadDomainMember(string dispName, int pos, IGPMessages messages)
            {
                SetBadParameter(GPMessageStdIDs.GPM_NOT_A_MEMBER_OF, new string[] { dispName }, pos, messages);
            }

            #endregion

            #region values

            public void SetStringValue(string name, string value)
            {
                UnpackGPValue(name).SetAsText(value);
            }

            /// <summary>Sets badParameters when the value is missing or empty; writes no message.</summary>
            public void TestEmptiness(string name, ref bool badParameters)
            {
                IGPValue value = UnpackGPValue(name);
                if (value == null || value.IsEmpty())
                    badParameters = true;
            }

            /// <summary>A required parameter without a value is bad (80017, as in TestStringParam).</summary>
            public void TestRequiredParameter(string name, ref bool badParameters)
            {
                IGPParameter param = Name2Parameter(name);
                if (param == null || param.ParameterType != esriGPParameterType.esriGPParameterTypeRequired)
                    return;

                bool empty = false;
                TestEmptiness(name, ref empty);
                if (empty)
                {
                    SetBadParameter(name, 80017);
                    badParameters = true;
                }
            }

            /// <summary>
            /// For tools with the sites filter of CreateInputSitesFilterParam: the ID or name choice
            /// is enabled only for a single site and defaults to ID, and a single site must be
            /// given. Tools without the filter are left alone.
            /// </summary>
            public void TestSitesFilterParameters(bool updateValues, ref bool badParameters)
            {
                const string optionName = "All_Or_Single_Or_Selected";
                const string nameOrIDName = "ByID_Or_ByName";
                const string siteName = "Single_Site";
                IGPParameterEdit nameOrIDParam = Name2Parameter(nameOrIDName) as IGPParameterEdit;
                if (Name2Parameter(optionName) == null || nameOrIDParam == null || Name2Parameter(siteName) == null)
                    return;

                bool single = UnpackGPValue(optionName).GetAsText() == "SINGLE";
                if (updateValues)
                {
                    nameOrIDParam.Enabled = single;
                    bool noChoice = false;
                    TestEmptiness(nameOrIDName, ref noChoice);
                    if (single && noChoice)
                        SetStringValue(nameOrIDName, "ID");
                }

                if (single)
                {
                    bool noSite = false;
                    TestEmptiness(siteName, ref noSite);
                    if (noSite)
                    {
                        SetBadParameter(siteName, 80017);
                        badParameters = true;
                    }
                }
            }

            #endregion

            #region decoding

            /// <summary>The first dependency of param that decodes to a feature class, or null.</summary>
            public IFeatureClass EvalFeatureClassDependency(IGPParameter param)
            {
                IEnumBSTR dependencies = param == null ? null : param.ParameterDependencies;
                if (dependencies == null)
                    return null;

                dependencies.Reset();
                string dependencyName;
                while ((dependencyName = dependencies.Next()) != null)
                {
                    IFeatureClass featureClass = DecodeFeatureClass(dependencyName);
                    if (featureClass != null)
                        return featureClass;
                }
                return null;
            }

            // The decoders give null for an unknown name, an empty value or data that cannot be opened.

            public IFeatureLayer DecodeFeatureLayer(string name)
            {
                IGPValue value = UnpackNonEmpty(name);
                return value == null ? null : DBUtilities.GetFeatureLayer(value);
            }

            public IFeatureClass DecodeFeatureClass(string name)
            {
                IGPValue value = UnpackNonEmpty(name);
                if (value == null)
                    return null;

                IFeatureClass featureClass = null;
                IQueryFilter queryFilter;
                try
                {
                    GPUtilities.DecodeFeatureLayer(value, out featureClass, out queryFilter);
                }
                catch (Exception e)
                {
                    Logger.Trace(e.ToString());
                }
                return featureClass;
            }

            public ITable DecodeTable(string name)
            {
                IGPValue value = UnpackNonEmpty(name);
                return value == null ? null : DBUtilities.GetTable(GetDETable(value));
            }

            private IGPValue UnpackNonEmpty(string name)
            {
                if (Name2Index(name) == -1)
                    return null;
                IGPValue value = UnpackGPValue(name);
                return (value == null || value.IsEmpty()) ? null : value;
            }

            #endregion
        }
    }
}
