/*
 * Keeps the tool's geoprocessing parameters in three synchronized lookups: a name-to-parameter
 * table, a name-to-position table and the IArray handed to the framework, plus a list that holds
 * them in the order they were added. AddParameter fills all of them, RearrangeParameters rebuilds
 * the array and positions in comparer order, and Clear empties them together. Name lookups then
 * drive the pack and unpack helpers, which read or write values at a parameter's array position
 * through IGPUtilities. The remaining factory methods build ready-configured input parameters
 * (type, direction, required or optional, domain, default value, dependencies) that callers are
 * expected to pass to AddParameter.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geodatabase;
using dalraRa.Common.res;

namespace dalraRa.Common
{
    /// <summary>Base class for all GP-function.</summary>
public abstract partial class BaseGPFunction : IGPFunction
{
    /// <summary>Provides support to work with GP-parameters.</summary>
    public partial class GPParametersSupport : IDisposable
    {
        #region private support properties
        /// <summary>More lightweight replacement for GPUtilities in some cases.</summary>
        private IGPUtilities GPUtilities
        {
            get
            {
                // With no owning function, a private GPUtilitiesClass is created on first use and
                // reused afterwards; with an owner, the owner's instance is returned instead and
                // the private one is never created.
                if (m_baseGPFunction == null)
                {
                    if (m_ipGPUtilities == null)
                        m_ipGPUtilities = new GPUtilitiesClass();

                    return m_ipGPUtilities;
                }
                else
                    return m_baseGPFunction.m_ipGPUtilities;
            }
        }
        #endregion

        #region ArrayList/Hashtable approach
        public void AddParameter(IGPParameter param)
        {
            // Names must be unique because every lookup in this class is keyed by name.
            if (m_name2index.ContainsKey(param.Name))
                throw new BAException(string.Format("Parameter with name {0} already exists.", param.Name));

            // Both collections grow by one on each successful add, so a count mismatch means the
            // array was replaced or changed outside this method, and further positions would no
            // longer line up.
            if (m_array.Count != m_name2index.Count) // parameters not synchronized
                throw new BAException("Invalid state of internal parameters.");

            // The new parameter's position is the current count: for example, the third parameter
            // added gets index 2 and DisplayOrder 2.
            int index = m_name2index.Count;
            ((IGPParameterEdit)param).DisplayOrder = index;
            // Note, we cannot have multiple parameters with same name...
            // ...so we don't have to create entry of ArrayList type.
            m_name2parameter[param.Name] = param;
            m_name2index[param.Name] = index;
            // The add-order list is what RearrangeParameters sorts, so it must receive every
            // parameter even after m_array has been rebuilt.
            m_originalOrderedParams.Add(param); // keep as ArrayList part of datamember
            m_array.Add(param); // must be kept as IArray part of datamember
        }

        /// <summary>
        /// Returns -1 for an unknown name; callers that pass the result straight to get_Element do
        /// not check for it.
        /// </summary>
        public int Name2Index(string name)
        {
            if (m_name2index.ContainsKey(name))
                return (int)m_name2index[name];
            else
                return -1;
        }

        /// <summary>
        /// Falls back to the internal name itself, so the result is never null when a name is
        /// given.
        /// </summary>
        public string Name2DisplayName(string name)
        {
            IGPParameter param = Name2Parameter(name);
            string displayName = name; // if not found => set to 'name'
            if (param != null)
                displayName = param.DisplayName;
            return displayName;
        }

        /// <summary>
        /// Prefers the object currently stored in the array at the parameter's position, so a
        /// parameter replaced in the array is the one returned.
        /// </summary>
        public IGPParameter Name2Parameter(string name)
        {
            IGPParameter returnValue = null;
            int index = Name2Index(name);
            if (index != -1 && m_array != null)
            {
                try
                {
                    // Failures and non-parameter elements are ignored here and handled by the
                    // fallback below.
                    returnValue = m_array.get_Element(index) as IGPParameter;
                }
                catch { }
            }

            // Falls back to the object registered by AddParameter when the array lookup gave
            // nothing, such as when the array is shorter than the stored position.
            if (returnValue == null && m_name2parameter.ContainsKey(name))
                returnValue = (IGPParameter)m_name2parameter[name];
            return returnValue;
        }

        /// <summary>
        /// Sorts the add-order list with GPParamsComparer and rebuilds m_array in that order,
        /// updating each name's position to match.
        /// </summary>
        public void RearrangeParameters()
        {
            try
            {
                IGPParameter[] paramArr = new IGPParameter[m_originalOrderedParams.Count];

                for (int i = 0; i < m_originalOrderedParams.Count; i++)
                    paramArr[i] = (IGPParameter)m_originalOrderedParams[i];

                // A copy is sorted so the add-order list itself stays untouched for later
                // rebuilds.
                Array.Sort(paramArr, new GPParamsComparer());
                m_array = new ArrayClass();
                foreach (IGPParameter param in paramArr)
                {
                    ((IGPParameterEdit)param).DisplayOrder = (int)m_name2index[param.Name]; // resets index
                    // After this line Name2Index and Name2Parameter resolve to the sorted
                    // position.
                    m_name2index[param.Name] = m_array.Count;
                    m_array.Add(param);
                }
            }
            catch (Exception ex)
            {
                // Any failure is only traced; the array may then be partly rebuilt.
                Logger.Trace(ex.ToString());
            }
        }

        /// <summary>
        /// Resets every collection at once so AddParameter's count check holds for the next build.
        /// </summary>
        public void Clear()
        {
            m_name2parameter.Clear();
            m_name2index.Clear();
            m_array = new ArrayClass();
            m_originalOrderedParams.Clear();
            // Dropping the messages makes ParamMessages create a fresh set sized to the next
            // parameter list.
            m_paramMessages = null;
        }

        /// <summary>
        /// Emptiness is judged by registered names, not by m_array, which the Parameters setter can
        /// fill without registering names.
        /// </summary>
        public bool IsEmpty()
        {
            return m_name2index.Count == 0;
        }

        /// <summary>
        /// Sizes the messages from m_array directly, so this does not trigger the lazy fill done by
        /// Parameters.
        /// </summary>
        public void ResetMessages()
        {
            m_paramMessages = new GPMessagesClass();
            m_paramMessages.InitializeMessages(m_array.Count);
        }

        /// <summary>
        /// Reading an empty or missing array asks the owning function's ParameterInfo to build the
        /// list.
        /// </summary>
        public IArray Parameters
        {
            get
            {
                if (m_array == null || m_array.Count == 0)
                {
                    // The flag stops recursion when ParameterInfo itself reads Parameters while
                    // building; such a nested read returns the array as it is at that moment.
                    if (!m_fillInProgress)
                    {
                        try
                        {
                            m_fillInProgress = true;
                            // this is a switch to make method override decision
                            m_array = m_baseGPFunction.ParameterInfo;
                        }
                        finally
                        {
                            // Cleared in finally so that a failing ParameterInfo does not block
                            // later fill attempts.
                            m_fillInProgress = false;
                        }
                    }
                }
                return m_array;
            }
            set
            {
                // Assigning here bypasses the name tables, so positions from Name2Index only match
                // an array with the same order.
                m_array = value;
            }
        }

        /// <summary>
        /// Only stored here; how the flag is used is decided by callers.
        /// </summary>
        public bool UpdateValues
        {
            get
            {
                return m_updateValues;
            }
            set
            {
                m_updateValues = value;
            }
        }

        public IGPEnvironmentManager EnvManager
        {
            get
            {
                return m_envManager;
            }
            set
            {
                m_envManager = value;
            }
        }

        /// <summary>
        /// Created on first read with one message slot per array element.
        /// </summary>
        public IGPMessages ParamMessages
        {
            get
            {
                if (m_paramMessages == null)
                {
                    m_paramMessages = new GPMessagesClass();
                    m_paramMessages.InitializeMessages(m_array.Count);
                }
                // Throws when parameters were added or the array replaced after the messages were
                // created; ResetMessages or Clear brings the counts back in line.
                if (m_paramMessages.Count != m_array.Count)
                    throw new BAException("Number of messages doesn't match number of parameters.");
                return m_paramMessages;
            }
            set
            {
                m_paramMessages = value;
            }
        }
        #endregion

        #region packaging/unpackaging

        public void PackGPValue(IGPValue gpValue, string paramName)
        {
            // Resolves the name to its current array position; after RearrangeParameters this is
            // the sorted position.
            PackGPValue(gpValue, Parameters, Name2Index(paramName));
        }

        public void PackGPValue(IGPValue gpValue, IArray inputs, int element)
        {
            // The element is read before packing so it is still available to the fallback if
            // packing throws.
            object elementValue = inputs.get_Element(element);
            try
            {
                // Writes gpValue into the existing parameter or value object in place.
                GPUtilities.PackGPValue(gpValue, elementValue);
            }
            catch
            {
                // When in-place packing fails and the slot holds a bare value rather than a
                // parameter, the slot is replaced by gpValue, provided the array supports IArray2;
                // otherwise the failure is silently dropped.
                IGPValue igpValue = elementValue as IGPValue;
                IArray2 iarray2 = inputs as IArray2;

                if (igpValue != null && iarray2 != null)
                    iarray2.Replace(element, gpValue);
            }
        }

        /// <summary>
        /// Same as the overload below for callers that do not need the derived flag.
        /// </summary>
        public IGPValue UnpackGPValue(string name)
        {
            bool derived;
            return UnpackGPValue(Parameters, Name2Index(name), out derived);
        }

        public IGPValue UnpackGPValue(string name, out bool derived)
        {
            return UnpackGPValue(Parameters, Name2Index(name), out derived);
        }

        public IGPValue UnpackGPValue(IArray parameters, int inputPos, out bool derived)
        {
            object input = parameters.get_Element(inputPos);
            return UnpackGPValue(input, out derived);
        }

        /// <summary>
        /// The derived flag is taken from the raw element, before unpacking, and tells whether the
        /// framework treats it as a derived (computed) value.
        /// </summary>
        public IGPValue UnpackGPValue(object input, out bool derived)
        {
            derived = GPUtilities.IsDerived(input);
            return GPUtilities.UnpackGPValue(input);
        }

        public IDataElement UnpackDataElement(string paramName)
        {
            // The element is read from Parameters, so an empty array is first filled through
            // ParameterInfo.
            object recordSet = Parameters.get_Element(Name2Index(paramName));
            return UnpackDataElement(recordSet);
        }

        /// <summary>
        /// Unpacks the value and treats it as a data element; a value with a null or empty catalog
        /// path yields null, so callers can test for "no dataset chosen".
        /// </summary>
        public IDataElement UnpackDataElement(object input)
        {
            bool derived;
            IGPValue gpValue = UnpackGPValue(input, out derived);
            IDataElement dataElement = gpValue as IDataElement;
            string catalogPath = dataElement.CatalogPath;
            if (catalogPath == String.Empty || catalogPath == null)
                dataElement = null;
            return dataElement;
        }

        /// <summary>
        /// Tries three shapes in turn: a table data element itself, a table view's underlying
        /// table, then a feature layer's feature class; returns null if none match.
        /// </summary>
        public IDETable GetDETable(IGPValue gpValue)
        {
            IDETable deTable = gpValue as IDETable;
            if (deTable == null)
            {
                IGPTableView gpTableView = gpValue as IGPTableView;
                if (gpTableView != null)
                    deTable = gpTableView.DETable;
                else
                {
                    IGPFeatureLayer featureLayer = gpValue as IGPFeatureLayer;
                    if (featureLayer != null)
                    {
                        IDEFeatureClass fc = featureLayer.DEFeatureClass;
                        // A feature class data element is used through its table interface here.
                        deTable = fc as IDETable;
                    }
                }
            }

            return deTable;
        }
        #endregion

        #region INPUT parameters
        /// <summary>
        /// Uses the literal labels "true" and "false" for the two choices.
        /// </summary>
        public IGPParameterEdit CreateInputBoolParam(string name, string dispName, bool defaultValue)
        {
            return CreateInputBoolParam(name, dispName, "true", "false", defaultValue);
        }

        /// <summary>
        /// Optional boolean parameter whose coded domain shows trueValue and falseValue as the
        /// labels for true and false, with defaultValue as its starting value.
        /// </summary>
        public IGPParameterEdit CreateInputBoolParam(string name, string dispName, string trueValue, string falseValue, bool defaultValue)
        {
            IGPParameterEdit param = new GPParameterClass();
            IGPDataType dataType = new GPBooleanTypeClass();
            param.DataType = dataType;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeOptional;

            IGPBoolean gpBool = new GPBooleanClass();
            gpBool.Value = defaultValue;
            param.Value = (IGPValue)gpBool;

            IGPCodedValueDomain ipCodedValueDomain = new GPCodedValueDomainClass();

            IGPBoolean gpBoolTrue = new GPBooleanClass();
            gpBoolTrue.Value = true;
            ipCodedValueDomain.AddCode((IGPValue)gpBoolTrue, trueValue);

            IGPBoolean gpBoolFalse = new GPBooleanClass();
            gpBoolFalse.Value = false;
            ipCodedValueDomain.AddCode((IGPValue)gpBoolFalse, falseValue);

            param.Domain = (IGPDomain)ipCodedValueDomain;
            return param;
        }

        public IGPParameterEdit CreateInputFLParam(string name, string dispName)
        {
            IGPParameterEdit param = new GPParameterClass();
            IGPDataType dataType = new GPFeatureLayerTypeClass();
            param.DataType = dataType;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
            // An empty string creates an empty value of the feature layer type, so the parameter
            // starts with no layer chosen.
            param.Value = dataType.CreateValue("");
            return param;
        }

        /// <summary>
        /// Same setup as CreateInputFLParam, but with the general layer type instead of feature
        /// layer.
        /// </summary>
        public IGPParameterEdit CreateInputLayer(string name, string dispName)
        {
            IGPParameterEdit param = new GPParameterClass();
            IGPDataType dataType = new GPLayerTypeClass();
            param.DataType = dataType;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
            param.Value = dataType.CreateValue("");
            return param;
        }

        /// <summary>
        /// Optional string parameter linked to the parameter named tdLayer, so the framework can
        /// re-validate it when that layer changes.
        /// </summary>
        public IGPParameterEdit CreateInputTDLevelsParam(string name, string tdLayer, string dispName)
        {
            IGPParameterEdit param = CreateInputParam(name, dispName, new GPStringTypeClass(), "");
            param.ParameterType = esriGPParameterType.esriGPParameterTypeOptional;
            // AddDependency takes the other parameter's name, which must match the name it is
            // added under.
            param.AddDependency(tdLayer);
            return param;
        }

        /// <summary>
        /// Required field picker filtered to the parameter named dependenceLayer; a caller-supplied
        /// domain is used as given.
        /// </summary>
        public IGPParameterEdit CreateInputFieldParam(string name, string dispName,
                                                      string dependenceLayer, IGPFieldDomain fldDom)
        {
            IGPParameterEdit param = new GPParameterClass();
            IGPDataType dataType = new FieldTypeClass();
            param.DataType = dataType;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;

            // The default domain admits object ID, integer, float, double and string fields.
            if (fldDom == null)
            {
                fldDom = new GPFieldDomainClass();
                fldDom.AddType(esriFieldType.esriFieldTypeOID);
                fldDom.AddType(esriFieldType.esriFieldTypeSmallInteger);
                fldDom.AddType(esriFieldType.esriFieldTypeInteger);
                fldDom.AddType(esriFieldType.esriFieldTypeSingle);
                fldDom.AddType(esriFieldType.esriFieldTypeDouble);
                fldDom.AddType(esriFieldType.esriFieldTypeString);
            }

            param.Domain = (IGPDomain)fldDom;
            param.Value = dataType.CreateValue("");
            param.AddDependency(dependenceLayer);
            return param;
        }

        /// <summary>
        /// Same as CreateInputFieldParam except the default domain leaves out the object ID field
        /// type.
        /// </summary>
        public IGPParameterEdit CreateInputFieldParamWithoutOID(string name, string dispName,
                                                      string dependenceLayer, IGPFieldDomain fldDom)
        {
            IGPParameterEdit param = new GPParameterClass();
            IGPDataType dataType = new FieldTypeClass();
            param.DataType = dataType;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;

            if (fldDom == null)
            {
                fldDom = new GPFieldDomainClass();
                fldDom.AddType(esriFieldType.esriFieldTypeSmallInteger);
                fldDom.AddType(esriFieldType.esriFieldTypeInteger);
                fldDom.AddType(esriFieldType.esriFieldTypeSingle);
                fldDom.AddType(esriFieldType.esriFieldTypeDouble);
                fldDom.AddType(esriFieldType.esriFieldTypeString);
            }

            param.Domain = (IGPDomain)fldDom;
            param.Value = dataType.CreateValue("");
            param.AddDependency(dependenceLayer);
            return param;
        }

        /// <summary>
        /// usedTypes only builds the domain when fldDom is null; a supplied domain is used
        /// unchanged and usedTypes is then ignored.
        /// </summary>
        public IGPParameterEdit CreateInputFieldParam(string name, string dispName, string dependenceLayer,
            IGPFieldDomain fldDom, esriFieldType[] usedTypes)
        {
            IGPParameterEdit param = new GPParameterClass();
            IGPDataType dataType = new FieldTypeClass();
            param.DataType = dataType;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;

            if (fldDom == null)
            {
                fldDom = new GPFieldDomainClass();
                // A null usedTypes with a null fldDom would fail in this loop, so callers using
                // the default domain must pass an array.
                foreach (esriFieldType fType in usedTypes)
                    fldDom.AddType(fType);
            }

            param.Domain = (IGPDomain)fldDom;
            param.Value = dataType.CreateValue("");
            param.AddDependency(dependenceLayer);
            return param;
        }

        /// <summary>
        /// Required double parameter; pass Double.NegativeInfinity as lowLimit to get no domain at
        /// all.
        /// </summary>
        public IGPParameterEdit CreateInputNumericParam(string name, string dispName, string defaultValue, double lowLimit)
        {
            IGPParameterEdit param = new GPParameterClass();
            IGPDataType dataType = new GPDoubleTypeClass();
            param.DataType = dataType;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
            // A null default becomes an empty string so CreateValue yields an empty double value.
            if (defaultValue == null)
                defaultValue = "";
            param.Value = dataType.CreateValue(defaultValue);
            if (lowLimit != Double.NegativeInfinity)
            {
                IGPNumericDomain gpDomain = new GPNumericDomainClass();
                // With the numeric domain present, an empty value is not accepted, in addition to
                // values below lowLimit.
                gpDomain.AllowEmpty = false;
                gpDomain.LowLimit = lowLimit;
                param.Domain = (IGPDomain)gpDomain;
            }
            return param;
        }

        public IGPParameterEdit CreateInputStringParam(string name, string dispName, string defaultValue)
        {
            // Passes a null domain, so any string is accepted.
            return CreateInputStringParam(name, dispName, null, defaultValue);
        }

        public IGPParameterEdit CreateInputStringParam(string name, string dispName, IGPCodedValueDomain gpDomain, string defaultValue)
        {
            return CreateInputParam(name, dispName, new GPStringTypeClass(), (IGPDomain)gpDomain, defaultValue);
        }

        public IGPParameterEdit CreateInputParam(string name, string dispName, IGPDataType type, string defaultValue)
        {
            return CreateInputParam(name, dispName, type, null, defaultValue);
        }

        /// <summary>
        /// Core builder that most string and numeric helpers delegate to; callers change
        /// ParameterType afterwards when the parameter should be optional.
        /// </summary>
        public IGPParameterEdit CreateInputParam(string name, string dispName, IGPDataType type, IGPDomain gpDomain, string defaultValue)
        {
            IGPParameterEdit param = new GPParameterClass();
            param.DataType = type;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
            // A null domain leaves the parameter unrestricted.
            param.Domain = gpDomain;
            if (defaultValue == null)
                defaultValue = "";
            param.Value = type.CreateValue(defaultValue);
            return param;
        }

        /// <summary>
        /// Codes are the unit IDs and the labels are the unit names, in the order the utility list
        /// gives them.
        /// </summary>
        public IGPCodedValueDomain CreateMeasureUnitDomain()
        {
            IGPCodedValueDomain measureUnitDomain = new GPCodedValueDomainClass();
            foreach (ListItem item in Utilities.DISTANCE_UNITS_WITH_NAMES)
            {
                measureUnitDomain.AddStringCode(item.ID, item.Name);
            }
            return measureUnitDomain;
        }

        /// <summary>
        /// When skipTimeUnits is true, the entry whose name equals the localized minutes string is
        /// left out, leaving only the remaining units.
        /// </summary>
        public IGPCodedValueDomain CreateDriveTimeMeasureUnitDomain(bool skipTimeUnits = false)
        {
            IGPCodedValueDomain driveTimeMeasureUnitDomain = new GPCodedValueDomainClass();
            foreach (ListItem item in Utilities.DRIVE_TIME_UNITS)
            {
                // The match is by display name, so it depends on the localized string and the list
                // entry using the same text.
                if (skipTimeUnits && item.Name == localization.IDS_MINUTES)
                    continue;

                driveTimeMeasureUnitDomain.AddStringCode(item.ID, item.Name);
            }
            return driveTimeMeasureUnitDomain;
        }

        /// <summary>
        /// Builds from the time-only unit list with no filtering.
        /// </summary>
        public IGPCodedValueDomain CreateTimeOnlyMeasureUnitDomain()
        {
            IGPCodedValueDomain driveTimeMeasureUnitDomain = new GPCodedValueDomainClass();
            foreach (ListItem item in Utilities.DRIVE_TIME_UNITS_TIME_ONLY)
            {
                driveTimeMeasureUnitDomain.AddStringCode(item.ID, item.Name);
            }
            return driveTimeMeasureUnitDomain;
        }

        /// <summary>
        /// Required string parameter restricted to the distance unit codes.
        /// </summary>
        public IGPParameterEdit CreateInputMeasureUnitParam(string name, string dispName)
        {
            IGPParameterEdit param = new GPParameterClass();
            IGPDataType dataType = new GPStringTypeClass();
            param.DataType = dataType;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;

            IGPCodedValueDomain ipUnitCodedValueDomain = CreateMeasureUnitDomain();

            param.Domain = (IGPDomain)ipUnitCodedValueDomain;
            string defVal = null;
            // The default is the ID of the first distance unit whose numeric value equals
            // esriMiles.
            foreach (ListItem item in Utilities.DISTANCE_UNITS_WITH_NAMES)
            {
                if (item.Value == (int)esriUnits.esriMiles)
                {
                    defVal = item.ID;
                    break;
                }
            }
            // If no unit matches miles, the parameter is left with no initial value.
            if (defVal != null)
                param.Value = dataType.CreateValue(defVal);

            return param;
        }

        /// <summary>
        /// Required string parameter restricted to the drive-time unit domain, optionally without
        /// the minutes entry.
        /// </summary>
        public IGPParameterEdit CreateInputDriveTimeMeasureUnitParam(string name, string dispName, bool skipTimeUnits = false)
        {
            IGPParameterEdit param = new GPParameterClass();
            IGPDataType dataType = new GPStringTypeClass();
            param.DataType = dataType;
            param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            param.Name = name;
            param.DisplayName = dispName;
            param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;

            IGPCodedValueDomain ipUnitCodedValueDomain = CreateDriveTimeMeasureUnitDomain(skipTimeUnits);
            // Without skipping, the default is found through the first drive-time unit's name;
            // with skipping, through the first distance unit's ID, or null when the distance list
            // is empty.
            param.Value = !skipTimeUnits ? ipUnitCodedValueDomain.FindValue(Utilities.DRIVE_TIME_UNITS[0].Name) : Utilities.DISTANCE_UNITS_WITH_NAMES.Length > 0 ? ipUnitCodedValueDomain.FindValue(Utilities.DISTANCE_UNITS_WITH_NAMES[0].ID) : null;
            param.Domain = (IGPDomain)ipUnitCodedValueDomain;
            return param;
        }

        /// <summary>
        /// Builds three linked parameters for choosing sites: a mode of all, single or selected, a
        /// choice of matching by ID or by name, and the site itself. The dependencies refer to the
        /// fixed names set here, so the three must be added under these names.
        /// </summary>
        public void CreateInputSitesFilterParam(out IGPParameterEdit optionParam,
                                                out IGPParameterEdit nameOrIDParam,
                                                out IGPParameterEdit sitesParam)
        {
            optionParam = new GPParameterClass();
            IGPDataType dataType = new GPStringTypeClass();
            optionParam.DataType = dataType;
            optionParam.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            optionParam.Name = "All_Or_Single_Or_Selected";
            optionParam.DisplayName = RMW.GetStr("IDS_SITES_TO", typeof(BaseGPFunction));
            optionParam.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
            // The mode starts as ALL, with the same string used as both code and label for each
            // choice.
            optionParam.Value = dataType.CreateValue("ALL");

            IGPCodedValueDomain gpDomain = new GPCodedValueDomainClass();
            gpDomain.AddStringCode("ALL", "ALL");
            gpDomain.AddStringCode("SINGLE", "SINGLE");
            gpDomain.AddStringCode("SELECTED", "SELECTED");
            optionParam.Domain = (IGPDomain)gpDomain;

            nameOrIDParam = new GPParameterClass();
            dataType = new GPStringTypeClass();
            nameOrIDParam.DataType = dataType;
            nameOrIDParam.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            nameOrIDParam.Name = "ByID_Or_ByName";
            nameOrIDParam.DisplayName = RMW.GetStr("IDS_SELECT", typeof(BaseGPFunction));
            nameOrIDParam.ParameterType = esriGPParameterType.esriGPParameterTypeOptional;
            nameOrIDParam.Value = dataType.CreateValue("");
            // Starts disabled, which fits the ALL default where no single site is picked.
            nameOrIDParam.Enabled = false;

            gpDomain = new GPCodedValueDomainClass();
            gpDomain.AddStringCode("ID", "ID");
            gpDomain.AddStringCode("NAME", "NAME");
            nameOrIDParam.Domain = (IGPDomain)gpDomain;
            nameOrIDParam.AddDependency("All_Or_Single_Or_Selected");

            sitesParam = new GPParameterClass();
            dataType = new GPStringTypeClass();
            sitesParam.DataType = dataType;
            sitesParam.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
            sitesParam.Name = "Single_Site";
            sitesParam.DisplayName = RMW.GetStr("IDS_SITE", typeof(BaseGPFunction));
            sitesParam.ParameterType = esriGPParameterType.esriGPParameterTypeOptional;
            sitesParam.Value = dataType.CreateValue("");
            sitesParam.Enabled = true;
            // The site parameter depends on both the mode and the ID-or-name choice, so it is
            // re-validated when either changes.
            sitesParam.AddDependency("All_Or_Single_Or_Selected");
            sitesParam.AddDependency("ByID_Or_ByName");
        }

        /// <summary>
        /// Builds the inputs for placing a potential store either by longitude and latitude or by
        /// picking an object from a feature layer; only the mode is required, and the others are
        /// made optional so either route can be left blank.
        /// </summary>
        public void CreateInputPotentialStoreLocationParams(out IGPParameterEdit wayToDefineStoreLocationParam,
                                                            out IGPParameterEdit latCoordParam,
                                                            out IGPParameterEdit longCoordParam,
                                                            out IGPParameterEdit potenLayerParam,
                                                            out IGPParameterEdit store)
        {
            // Starts in BY_COORDINATES mode; the domain below limits the mode to the two codes.
            wayToDefineStoreLocationParam = CreateInputParam("WayToDefineStoreLocation", RMW.GetStr("IDS_DEFINE_POTENTIAL_STORE", typeof(BaseGPFunction)),
                                                             new GPStringTypeClass(), "BY_COORDINATES");
            IGPCodedValueDomain gpDomain = new GPCodedValueDomainClass();
            gpDomain.AddStringCode("BY_COORDINATES", "BY_COORDINATES");
            gpDomain.AddStringCode("FROM_LAYER", "FROM_LAYER");
            wayToDefineStoreLocationParam.Domain = (IGPDomain)gpDomain;

            // Longitude is created before latitude, unlike the order of the out parameters, but
            // the order only affects these two calls.
            longCoordParam = CreateInputParam("Longitude", RMW.GetStr("IDS_LONGITUDE", typeof(BaseGPFunction)),
                                              new GPDoubleTypeClass(), "");
            longCoordParam.ParameterType = esriGPParameterType.esriGPParameterTypeOptional;
            latCoordParam = CreateInputParam("Latitude", RMW.GetStr("IDS_LATITUDE", typeof(BaseGPFunction)),
                                             new GPDoubleTypeClass(), "");
            latCoordParam.ParameterType = esriGPParameterType.esriGPParameterTypeOptional;

            potenLayerParam = CreateInputFLParam("PotentialStoreLayer", RMW.GetStr("IDS_POTENTIAL_STORE", typeof(BaseGPFunction)));
            potenLayerParam.ParameterType = esriGPParameterType.esriGPParameterTypeOptional;
            // The object ID is a long value that names one feature in the potential store layer.
            store = CreateInputParam("PotentialStoreOID", RMW.GetStr("IDS_POTENTIAL_STORE_OBJECT", typeof(BaseGPFunction)),
                                     new GPLongTypeClass(), "");
            store.ParameterType = esriGPParameterType.esriGPParameterTypeOptional;
        }
        #endregion
    }
}
}
