/*
 * Builds geoprocessing parameter objects and checks parameter values for the parameter-support
 * class nested in a GP function. The creation helpers make a GPParameter with its data type,
 * direction, required flag and a starting value from the data type's CreateValue, sometimes with a
 * coded domain. Validate runs the framework's internal validation into the shared message set,
 * stores the value array as Parameters, adds spatial index warnings, checks the sites filter input
 * and marks dependent parameters for revalidation. The Test methods read a value by name or index,
 * write an error or warning into the message at that parameter's index, and set the caller's ref
 * flag to true on failure. Many overloads only turn a name into an index with Name2Index and pass
 * on the shared Parameters and ParamMessages.
 */
using System;
using System.Collections;
using System.IO;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesFile;

using dalraRa.Common;
using BaseGPFunctions;

using BDSLib;
using esriBA;

using ESRI.ArcGIS.Display;
using ESRI.ArcGIS;
using ESRI.ArcGIS.Carto;

namespace dalraRa.Common
{
    public abstract partial class BaseGPFunction : IGPFunction
    {
        public partial class GPParametersSupport : System.IDisposable
        {
            #region Helper Methods for Sub Function Classes to call

            #region Methods to Create Parameters

            /// <summary>
            /// Creates two input parameters. The first is a string chooser whose coded domain holds
            /// only MANUALLY and USE_CALIBRATED_RESULT, with MANUALLY as its default so the
            /// starting value is already a domain member. The second is a folder parameter made
            /// optional after creation, with an empty default.
            /// </summary>
            public void CreateInputHPParametersSelectorWayParams(out IGPParameterEdit wayToDefineParams, out IGPParameterEdit pathToCalibratedResults)
            {
                wayToDefineParams = CreateInputParam("WayToDefineParams", RMW.GetStr("IDS_DEFINE_HUFF_MODEL", typeof(BaseGPFunction)), new GPStringType(), "MANUALLY");
                IGPCodedValueDomain gpCodedDomain = new GPCodedValueDomain();
                gpCodedDomain.AddStringCode("MANUALLY", "MANUALLY");
                gpCodedDomain.AddStringCode("USE_CALIBRATED_RESULT", "USE_CALIBRATED_RESULT");
                wayToDefineParams.Domain = gpCodedDomain as IGPDomain;
                pathToCalibratedResults = CreateInputParam("PathToCalibratedResult", RMW.GetStr("IDS_EXISTING_HUFF_MODEL", typeof(BaseGPFunction)), new DEFolderType(), "");
                pathToCalibratedResults.ParameterType = esriGPParameterType.esriGPParameterTypeOptional;
            }

            /// <summary>
            /// Wraps the member data type in a GPMultiValueType, so each entry of the list is
            /// checked as memberType. The parameter is a required input.
            /// </summary>
            public IGPParameterEdit CreateInputMultiValueParam(string name, string dispName, IGPDataType memberType)
            {
                IGPParameterEdit param = new GPParameter();
                IGPMultiValueType multiType = new GPMultiValueType();
                multiType.MemberDataType = memberType;
                param.DataType = multiType;
                param.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
                param.Name = name;
                param.DisplayName = dispName;
                param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;

                // The CreateValue method expects a string; however, an empty string is
                // is OK since a value will be set later. This method is being used to
                // assign the correct interface to the GPValue.
                //
                param.Value = multiType.CreateValue("");
                return param;
            }

            /// <summary>
            /// STRAIGHT_LINE_DISTANCE is added in every case, so the default passed below is always
            /// a member of the domain. With straightLineOnly true the domain holds only that one
            /// code, and the two drive options are left out.
            /// </summary>
            public IGPParameterEdit CreateInputTravelTimeOptionsParam(string name, string dispName, bool straightLineOnly = false)
            {
                IGPCodedValueDomain codedDomain = new GPCodedValueDomain();
                codedDomain.AddStringCode("STRAIGHT_LINE_DISTANCE", "STRAIGHT_LINE_DISTANCE");
                if (!straightLineOnly)
                {
                    codedDomain.AddStringCode("DRIVE_DISTANCE", "DRIVE_DISTANCE");
                    codedDomain.AddStringCode("DRIVE_TIME", "DRIVE_TIME");
                }

                return CreateInputStringParam(name, dispName, codedDomain, "STRAIGHT_LINE_DISTANCE");
            }

            /// <summary>
            /// Required output feature class parameter. Its value is created from an empty string,
            /// so no default output path is filled in.
            /// </summary>
            public IGPParameterEdit CreateOutputFCParam(string name, string dispName)
            {
                IGPParameterEdit param = new GPParameter();
                IGPDataType gpDT = new DEFeatureClassTypeClass();
                param.DataType = gpDT;
                param.Direction = esriGPParameterDirection.esriGPParameterDirectionOutput;
                param.Name = name;
                param.DisplayName = dispName;
                param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
                param.Value = gpDT.CreateValue("");
                return param;
            }

            /// <summary>
            /// A null defaultValue is replaced by an empty string before CreateValue, so callers
            /// may pass null to mean no default.
            /// </summary>
            public IGPParameterEdit CreateOutputParam(string name, string dispName, IGPDataType type, string defaultValue)
            {
                IGPParameterEdit param = new GPParameter();
                param.DataType = type;
                param.Direction = esriGPParameterDirection.esriGPParameterDirectionOutput;
                param.Name = name;
                param.DisplayName = dispName;
                param.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
                if (defaultValue == null)
                {
                    defaultValue = "";
                }
                param.Value = type.CreateValue(defaultValue);
                return param;
            }

            /// <summary>
            /// Wraps a ProgID string in a UID object.
            /// </summary>
            public UID CreateUID(string progID)
            {
                UID uid = new UIDClass();
                uid.Value = progID;
                return uid;
            }

            #endregion

            /// <summary>
            /// Acts only when the parameter is flagged bad. It then sets the value to the first
            /// code (index 0) of the parameter's coded domain and marks the parameter good. The
            /// domain must be a coded value domain with at least one code.
            /// </summary>
            public void CreateParamValueFromDomainIfParamIsBad(string paramName)
            {
                if (IsParameterBad(paramName))
                {
                    IGPParameter param = Parameters.get_Element(Name2Index(paramName)) as IGPParameter;
                    IGPCodedValueDomain codedDomain = param.Domain as IGPCodedValueDomain;
                    (param as IGPParameterEdit).Value = codedDomain.get_Value(0);
                    SetGoodParameter(paramName);
                }
            }

            /// CheckLayersSpatialIndexes
            /// (10/05/2012) This Validate method will check all the Characteristic and Marketing layer's
            /// (i.e. the input layers) spatial indexes. 
            public void Validate(IArray paramvalues, bool updateValues, IGPEnvironmentManager envMgr)
            {
                // ParameterInfo holds the function's parameter definitions. InternalValidate
                // checks the incoming values against them and returns one message per parameter,
                // which every Test method below reads and rewrites by index.
                IArray parameterInfo = m_baseGPFunction.ParameterInfo;

                // 2011-08-29: validateParameters now returns an IGPMessages object which contains
                // attribute validation information for each parameter. This is so that the
                // validateValue and memberOof methods do not have to be called more than once
                // (previously they were called by the calling code and by validateParameters).
                // 
                m_paramMessages = this.GPUtilities.InternalValidate(parameterInfo, paramvalues, updateValues, m_baseGPFunction.m_checkDerived, envMgr);

                // Stored before the checks below so that they read the values just validated
                // rather than those from an earlier call.
                Parameters = paramvalues;

                // The callback turns each layer reported by the spatial index check into a warning
                // on the named parameter, with the given message ID and the layer name as its
                // argument.
                m_baseGPFunction.CheckLayersSpatialIndexes(delegate(String paramName, String layerName, Int32 messageID)
                {
                    SetWarningParameter(paramName, messageID, layerName);
                });

                // Ensure that the first input is always a selected Filter template (not a Characteristic template)
                bool badFirstParam = false;
                // Receives updateValues, so the filter check knows whether values may be changed
                // in this pass.
                TestSitesFilterParameters(updateValues, ref badFirstParam);

                // 2011-05-11
                // For functions where parameters depend upon each other for their properties,
                // this is where those properties are calculated. An example would be a domain
                // that depends upon the value of a previous parameter.
                //
                for (int i = 0; i < Parameters.Count; i++)
                {
                    // For each parameter already marked validated, this walks the names of the
                    // parameters it depends on. If one of them resolves and is not yet validated,
                    // the dependent parameter's flag is cleared so it is checked again, and the
                    // walk stops at that first match. For example, a field parameter that depends
                    // on a table parameter whose value has just changed loses its validated flag.
                    // Dependency names that don't resolve are ignored.
                    IGPParameter gpParam = Parameters.get_Element(i) as IGPParameter;
                    if (gpParam != null && gpParam.HasBeenValidated)
                    {
                        IEnumBSTR enumParamName = gpParam.ParameterDependencies;
                        if (enumParamName != null)
                        {
                            enumParamName.Reset();
                            string sDepParamName;
                            while ((sDepParamName = enumParamName.Next()) != null)
                            {
                                IGPParameter depParam = Name2Parameter(sDepParamName);
                                if (depParam != null && (!depParam.HasBeenValidated))
                                {
                                    (gpParam as IGPParameterEdit).HasBeenValidated = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                // TestOutputDataElementParameter(string, ref bool) reads EnvManager, so it uses
                // this call's environment manager only after this line has run.
                EnvManager = envMgr;
            }

            #region Methods to Test Required Parameters

            /// TestInputBDSLayerParameter
            /// BDS = Business Data Standard = Standardized Characteristic Files

            public void TestInputBDSLayerParameter(string name, ref bool badParameters, bool checkDerived)
            {
                // Convenience overload for callers that don't need the decoded feature class.
                IFeatureClass bdsFC = null;
                TestInputBDSLayerParameter(name, ref badParameters, checkDerived, out bdsFC);
            }

            public void TestInputBDSLayerParameter(string name, ref bool badParameters, bool checkDerived, out IFeatureClass bdsFC)
            {
                // bdsFC stays null on every early return. It is set only at the end, once all the
                // checks have passed.
                bdsFC = null;

                // Only polygon and point layers are accepted as input.
                esriGeometryType[] validChars = new esriGeometryType[] { esriGeometryType.esriGeometryPolygon, esriGeometryType.esriGeometryPoint };
                TestInputDataElementParameter(validChars, name, ref badParameters, checkDerived);

                // The index into ParamMessages and Parameters for this parameter, used by every
                // step below.
                int pos = Name2Index(name);

                // No need for further checking if this parameter was not selected (it is optional)
                //
                if (ParamMessages == null) return;

                // An error already recorded for this parameter, whether from framework validation
                // or the geometry test above, ends the check without adding a second message.
                IGPMessage paramMsg = ParamMessages.GetMessage(pos);
                if (paramMsg.IsError())
                    return;

                IFeatureClass featureClass = null;
                IQueryFilter queryFilter = null;

                IGPValue gpValue = (Parameters.get_Element(pos) as IGPParameter).Value;
                // A missing or empty value returns with badParameters unchanged, so an unset layer
                // is not reported here.
                if (gpValue == null || gpValue.IsEmpty()) return;
                try
                {
                    // Decode failures are swallowed. featureClass then stays null, and the next
                    // check handles that.
                    GPUtilities.DecodeFeatureLayer(gpValue, out featureClass, out queryFilter);
                }
                catch {}

                if (featureClass == null)
                {
                    // A value that could not be decoded into a feature class is flagged bad, but
                    // no message is added for it.
                    badParameters = true;
                    return;
                }

                /// Check to make sure that the Characteristic File is a BDS File

                if (!Utilities.IsFeatureClassBDS(featureClass))
                {
                    // A layer that is not BDS is reported as an error, or only as a warning when
                    // the value is derived and checkDerived is true. badParameters is set to true
                    // in both cases.
                    bool derived = (GPUtilities.IsDerived(gpValue) && checkDerived);
                    esriGPMessageType type = derived ? esriGPMessageType.esriGPMessageTypeWarning : esriGPMessageType.esriGPMessageTypeError;

                    GPFunctionUtilities.MessageManager.SetMessageText(type, GPMessageIDs.GPM_FEATURE_LAYER_IS_NOT_BDS, GPFunctionUtilities.GetMessage(GPMessageIDs.GPM_FEATURE_LAYER_IS_NOT_BDS) + ".", pos, ParamMessages);

                    badParameters = true;
                    return;
                }

                bdsFC = featureClass;
            }

            public void ValidateValue(string name, bool testRequired, ref bool badParameter)
            {
                // A name that does not resolve to a parameter leaves both the message and the flag
                // untouched.
                IGPParameter param = Name2Parameter(name);
                if (param != null)
                {
                    IGPDataType gpDT = param.DataType as IGPDataType;

                    // The data type checks the unpacked value against the parameter's domain.
                    // Replace overwrites the stored message at that index, so an empty result
                    // clears any earlier message for this parameter.
                    IGPMessage validateMsg = gpDT.ValidateValue(this.UnpackGPValue(name), param.Domain);
                    ParamMessages.Replace(this.Name2Index(name), validateMsg);
                    if (validateMsg.Type != esriGPMessageType.esriGPMessageTypeEmpty)
                    {
                        badParameter = true;
                    }
                    else if (testRequired)
                    {
                        // The required check runs only when the type and domain check produced no
                        // message.
                        this.TestRequiredParameter(name, ref badParameter);
                    }
                }
            }

            public void TestInputDataElementParameter(esriGeometryType[] validTypes, string paramName, ref bool badParameters, bool checkDerived)
            {
                int pos = Name2Index(paramName);

                // The whole parameter object is passed to InternalValidateValue as the value to
                // check. The message at pos is updated in place.
                object data = Parameters.get_Element(pos);
                IGPMessage paramMsgs = ParamMessages.GetMessage(pos);

                // checkDerived is passed through, and no environment manager is given for input
                // data.
                GPUtilities.InternalValidateValue(this.Name2Parameter(paramName), data, false, checkDerived, null, paramMsgs);

                // If there is a problem with the data element, return (no further testing can succeed)
                if (paramMsgs.IsError())
                {
                    badParameters = true;
                    return;
                }

                // The geometry test runs only on data that passed the framework check.
                TestGeometryType(paramName, validTypes, ref badParameters);
            }

            public void TestGeometryType(string paramName, esriGeometryType[] validTypes, ref bool badParameters)
            {
                bool optional;
                // Returns without testing when UnpackGPValue reports the parameter as optional or
                // its value is empty, so nothing is flagged in either case.
                IGPValue val = UnpackGPValue(paramName, out optional);

                // If optional or no value for parameter, return
                if (optional || val.IsEmpty()) return;

                // It's possible at 10.0 to have a bad geometry when attempting to decode it from the GPValue object.
                // TestGeometryType tests the geometry's type, so if it is a bad geometry a runtime exception may occur.
                // Differentiate between a runtime exception and a failure by wrapping the sensative code in a try block.
                try
                {
                    // DecodeDETable can return a table with no fields. In that case the data
                    // element is rebuilt from the catalog path held in the value's text. If both
                    // attempts give null, the overload below flags the parameter bad without a
                    // message.
                    IDETable tbl = GPUtilities.DecodeDETable(val);
                    if (tbl == null || tbl.Fields.FieldCount == 0)
                    {
                        IName name = GPUtilities.GetNameObjectFromLocation(val.GetAsText());
                        if (name != null)
                        {
                            tbl = GPUtilities.MakeDataElementFromNameObject(name) as IDETable;
                        }
                    }
                    TestGeometryType(tbl, paramName, validTypes, ref badParameters);
                }
                catch
                {
                    // Any exception while decoding or reading the shape type is reported as an
                    // invalid-geometry error that names the parameter by its display name.
                    badParameters = true;  // Set this no matter what
                    GPFunctionUtilities.MessageManager.SetMessage1Args(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_0_INVALID_GEOMETRY,
                        Name2DisplayName(paramName), Name2Index(paramName), ParamMessages);
                }
            }

            /// <summary>
            /// Only feature classes carry a shape type, so any other table is flagged bad here
            /// without a message.
            /// </summary>
            public void TestGeometryType(IDETable ipDETable, string paramName, esriGeometryType[] validTypes, ref bool badParameters)
            {
                IDEFeatureClass dEFeatureClass = ipDETable as IDEFeatureClass;
                esriGeometryType geom = 0;
                if (dEFeatureClass != null)
                {
                    geom = dEFeatureClass.ShapeType;
                }
                else
                {
                    // Set the error here in case we are normally passing.
                    // This validation is redundant and would only be triggered
                    // due to a programming error.
                    //
                    badParameters = true;
                    return;
                }

                // Linear search through validTypes. For example, with validTypes {Polygon, Point}
                // and a polyline layer, no entry matches and the invalid-geometry error is set.
                bool foundMatch = false;
                foreach (esriGeometryType type in validTypes)
                {
                    if (geom == type)
                    {
                        foundMatch = true;
                        break;
                    }
                }
                if (!foundMatch)
                {
                    badParameters = true;
                    GPFunctionUtilities.MessageManager.SetMessage1Args(esriGPMessageType.esriGPMessageTypeError, GPMessageIDs.GPM_0_INVALID_GEOMETRY,
                        Name2DisplayName(paramName), Name2Index(paramName), ParamMessages);
                }
            }

            public void TestOutputDataElementParameter(string name, ref bool badParameters)
            {
                // Uses the shared utilities, values, messages and the environment manager stored
                // by Validate.
                TestOutputDataElementParameter(GPUtilities, Parameters, Name2Index(name), ref badParameters, ParamMessages, EnvManager);
            }

            protected void TestOutputDataElementParameter(IGPUtilities pGPUtilities, IArray pParameters, int outputPos, ref bool badParameters, IGPMessages pMessages, IGPEnvironmentManager pEnvMgr)
            {
                IGPParameter outputGPParameter = pParameters.get_Element(outputPos) as IGPParameter;
                IGPMessage outputMsg = pMessages.GetMessage(outputPos);
                // The parameter itself is the value being checked. checkDerived is false, and the
                // environment manager is passed, presumably for output location and overwrite
                // rules. The message at outputPos is updated in place.
                pGPUtilities.InternalValidateValue(outputGPParameter, outputGPParameter as object, false, false, pEnvMgr, outputMsg);
                if (outputMsg.IsError())
                    badParameters = true;
            }

            public void TestInputDEFolderParameter(string name, ref bool badParameters)
            {
                // The folder must exist at the path given by the value's text. Directory.Exists
                // returns false for an empty or invalid path, so an unset value is flagged bad
                // too.
                IGPValue val = UnpackGPValue(name);
                string path = val.GetAsText();

                if (!Directory.Exists(path))
                {
                    badParameters = true;
                    SetBadParameter(name, GPMessageIDs.GPM_FOLDER_DOESNT_EXIST);
                }
            }

            public void TestInputDEFileParameter(string name, ref bool badParameters)
            {
                // Same rule for a file. File.Exists is false for empty, invalid or directory
                // paths.
                IGPValue val = UnpackGPValue(name);
                string path = val.GetAsText();

                if (!System.IO.File.Exists(path))
                {
                    badParameters = true;
                    SetBadParameter(name, GPMessageIDs.GPM_FILE_DOESNT_EXIST);
                }
            }

            public void TestOutputDEFolderParameter(string name, ref bool badParameters)
            {
                // The output folder must not exist yet. An empty path passes, because
                // Directory.Exists returns false for it.
                IGPValue val = UnpackGPValue(name);
                string path = val.GetAsText();

                if (Directory.Exists(path))
                {
                    badParameters = true;
                    SetBadParameter(name, GPMessageIDs.GPM_FOLDER_ALREADY_EXIST);
                }
            }

            public void TestOutputDEFileParameter(string name, ref bool badParameters)
            {
                // The output file must not exist yet. As with the folder check, an empty path is
                // not flagged.
                IGPValue val = UnpackGPValue(name);
                string path = val.GetAsText();

                if (System.IO.File.Exists(path))
                {
                    badParameters = true;
                    SetBadParameter(name, GPMessageIDs.GPM_FILE_ALREADY_EXIST);
                }
            }

            public void TestStringParameter(string inputName, ref bool badParameters)
            {
                // The required check is on by default for this overload.
                TestStringParameter(inputName, true/*testRequired*/, ref badParameters);
            }

            public void TestStringParameter(string inputName, bool testRequired, ref bool badParameters)
            {
                TestStringParameter(Parameters, inputName, testRequired, ref badParameters, ParamMessages);
            }

            public void TestStringParameter(IArray pParameters, string inputName, bool testRequired, ref bool badParameters, IGPMessages pMessages)
            {
                // The parameter's domain is cast to a coded value domain, which is null when the
                // name doesn't resolve or the domain is of another kind.
                IGPParameter param = Name2Parameter(inputName);
                IGPCodedValueDomain codedDomain = null;
                if (param != null) codedDomain = param.Domain as IGPCodedValueDomain;
                TestStringParameter(pParameters, Name2Index(inputName), inputName, testRequired, ref badParameters, pMessages, codedDomain);
            }

            public void TestStringParameter(IArray pParameters, int inputPos, string inputName, bool testRequired, ref bool badParameters, IGPMessages pMessages, IGPCodedValueDomain pCodedValueDomain)
            {

                bool optional;
                // The value is read by index from the array passed in, not by name.
                IGPValue val = UnpackGPValue(pParameters, inputPos, out optional);
                IGPParameter param = pParameters.get_Element(inputPos) as IGPParameter;

                // A non-null value that is not an IGPString gets a type error naming "String", and
                // testing stops. A null value skips this check and the domain test, so only the
                // required test can flag it.
                IGPString gpStr = val as IGPString;
                if ((gpStr == null) && (val != null))
                {
                    BadParameter(Name2DisplayName(inputName), "String", inputPos, pMessages);
                    badParameters = true;
                    return;
                }

                TestDomain(inputName, Name2DisplayName(inputName), param, val, ref badParameters);

                if (testRequired)
                {
                    TestRequiredParameter(inputName, ref badParameters);
                }
            }

            /// <summary>
            /// Returns true when the parameter is bad. An unknown name counts as bad. A parameter
            /// already validated while values are being updated is skipped and reported good. The
            /// parameter is always re-enabled before testing, and the required test is left to the
            /// emptiness logic below.
            /// </summary>
            public bool TestStringParam(string name, string defaultValue)
            {
                IGPParameter gpParam = Name2Parameter(name);
                if (gpParam == null)
                    return true;

                if (gpParam.HasBeenValidated && m_updateValues)
                {
                    return false;
                }

                bool badParameters = false;
                (gpParam as IGPParameterEdit).Enabled = true;
                TestStringParameter(Parameters, Name2Index(name), name, false, ref badParameters, ParamMessages,
                     gpParam.Domain as IGPCodedValueDomain);

                if (badParameters)
                {
                    return true;
                }

                // Initialize empty parameter to default value
                //
                if (m_updateValues && defaultValue != null)
                {
                    TestEmptiness(name, ref badParameters);
                    // SetGoodParameter follows each TestEmptiness call, so only the outcome below
                    // decides whether a message stays on the parameter.
                    SetGoodParameter(name);

                    if (badParameters)
                    {
                        badParameters = false;
                        SetStringValue(name, defaultValue);
                    }
                }

                TestEmptiness(name, ref badParameters);
                SetGoodParameter(name);

                // An empty required parameter gets an error and returns true. An empty optional
                // parameter returns false with no message. For example, an optional parameter with
                // an empty value and m_updateValues false returns false.
                if (badParameters)
                {
                    if (gpParam.ParameterType == esriGPParameterType.esriGPParameterTypeRequired)
                        SetBadParameter(name, 80017);
                    else
                        return false;

                    return true;
                }

                return false;
            }

            public void TestLongParameter(string inputName, ref bool badParameters)
            {
                IGPParameter gpParam = Name2Parameter(inputName);
                IGPValue val = UnpackGPValue(inputName);

                // Same pattern as the string test: a non-null value of the wrong kind gets a type
                // error naming "Long" and stops. Otherwise the domain test and the required test
                // both run.
                IGPLong lng = val as IGPLong;
                if ((lng == null) && (val != null))
                {
                    BadParameter(Name2DisplayName(inputName), "Long", Name2Index(inputName), ParamMessages);
                    badParameters = true;
                    return;
                }

                TestDomain(inputName, Name2DisplayName(inputName), gpParam, val, ref badParameters);
                TestRequiredParameter(inputName, ref badParameters);
            }

            public void TestDoubleParameter(string inputName, ref bool badParameters)
            {
                IGPParameter gpParam = Name2Parameter(inputName);
                IGPValue val = UnpackGPValue(inputName);
                // A non-null value that is not an IGPDouble gets a type error naming "Double".
                // Otherwise the domain and required tests run.
                IGPDouble dbl = val as IGPDouble;
                if ((dbl == null) && (val != null))
                {
                    BadParameter(Name2DisplayName(inputName), "Double", Name2Index(inputName), ParamMessages);
                    badParameters = true;
                    return;
                }

                TestDomain(inputName, Name2DisplayName(inputName), gpParam, val, ref badParameters);
                TestRequiredParameter(inputName, ref badParameters);
            }

            public void TestDuplicatesInMultiValueParam(string inputName, ref bool badParameters)
            {
                // The value must be an IGPMultiValue, or the cast throws. Entries are compared by
                // their text with case-sensitive string equality.
                ArrayList fieldNames = new ArrayList();
                IGPMultiValue multi = (IGPMultiValue)(UnpackGPValue(inputName));
                IEnumGPValue enumVal = multi.Values;
                if (enumVal != null)
                {
                    enumVal.Reset();
                    IGPValue val = enumVal.Next();
                    while (val != null)
                    {
                        string testName = val.GetAsText();
                        // Stops at the first repeat and names it in the message. For example,
                        // "POP", "INC", "POP" fails on the third entry with POP.
                        if (fieldNames.Contains(testName))
                        {
                            SetBadParameter(inputName, GPMessageIDs.GPM_IS_A_DUPLICATE_VALUE, val.GetAsText());
                            badParameters = true;
                            return;
                        }
                        else
                        {
                            fieldNames.Add(testName);
                        }
                        val = enumVal.Next();
                    }
                }
            }

            public void TestBoolParameter(string inputName, ref bool badParameters)
            {
                IGPParameter gpParam = Name2Parameter(inputName);
                IGPValue val = UnpackGPValue(inputName);

                // A non-null value that is not an IGPBoolean gets a type error naming "Boolean".
                // Otherwise the domain and required tests run.
                IGPBoolean b = val as IGPBoolean;
                if ((b == null) && (val != null))
                {
                    BadParameter(Name2DisplayName(inputName), "Boolean", Name2Index(inputName), ParamMessages);
                    badParameters = true;
                    return;
                }

                TestDomain(inputName, Name2DisplayName(inputName), gpParam, val, ref badParameters);
                TestRequiredParameter(inputName, ref badParameters);
            }

            public void TestDomain(string inputName, ref bool badParameters)
            {
                // Looks up the parameter, its value and its display name by name, then hands them
                // to the full check.
                IGPParameter param = Name2Parameter(inputName);
                IGPValue val = UnpackGPValue(inputName);
                string dispName = Name2DisplayName(inputName);

                TestDomain(inputName, dispName, param, val, ref badParameters);
            }

            protected void TestDomain(string inputName, string dispName, IGPParameter param, IGPValue gpValue, ref bool badParameters)
            {
                // Null or empty values, and parameters without a domain, pass unchecked. Any
                // non-empty message from MemberOf becomes a domain-member error on this parameter.
                if (gpValue != null)
                {
                    bool empty = gpValue.IsEmpty();
                    if (!empty)
                    {
                        IGPDomain pDomain = param.Domain;
                        if (pDomain != null)
                        {
                            IGPMessage message = pDomain.MemberOf(gpValue);
                            esriGPMessageType type = message.Type;
                            if (type != esriGPMessageType.esriGPMessageTypeEmpty)
                            {
                                BadDomainMember(dispName, Name2Index(inputName), ParamMessages);
                                badParameters = true;
                            }
                        }
                    }
                }
            }

            public void TestFieldParameter(string inputName, ref bool badParameters)
            {
                bool derived = false;
                IDETable dETable = null;

                // The named parameter must exist, since its dependencies are read directly. The
                // first dependency whose value decodes to a table supplies the table, and derived
                // is taken from that dependency. Decode exceptions are ignored so the next
                // dependency is tried. If none gives a table, the field's presence is not checked.
                IEnumBSTR fieldDependencies = Name2Parameter(inputName).ParameterDependencies;
                if (fieldDependencies != null)
                {
                    fieldDependencies.Reset();
                    string paramDependecyName;
                    while ((paramDependecyName = fieldDependencies.Next()) != null)
                    {
                        try
                        {
                            IGPValue gpValue = UnpackGPValue(paramDependecyName);
                            if (gpValue != null)
                            {
                                dETable = GPUtilities.DecodeDETable(gpValue);

                                if (dETable != null)
                                {
                                    derived = GPUtilities.IsDerived(paramDependecyName);
                                    break;
                                }
                            }
                        }
                        catch { };
                    }
                }

                TestFieldParameter(inputName, ref badParameters, dETable, derived);
            }

            public void TestFieldParameter(string inputName, ref bool badParameters, IDETable pDETable, bool derived)
            {
                TestFieldParameter(Parameters, Name2Index(inputName), inputName, ref badParameters,
                    ParamMessages, pDETable, derived);
            }

            public void TestFieldParameter(IArray pParameters, string inputName, ref bool badParameters, IGPMessages pMessages, IDETable pDETable, bool derived)
            {
                TestFieldParameter(pParameters, Name2Index(inputName), inputName, ref badParameters, pMessages, pDETable, derived);
            }

            protected void TestFieldParameter(IArray pParameters, int inputPos, string inputName, ref bool badParameters, IGPMessages pMessages, IDETable pDETable, bool derived)
            {
                bool optional;
                // The field value is read by index from the array passed in.
                IGPValue val = UnpackGPValue(pParameters, inputPos, out optional);
                Object obj;
                obj = pParameters.get_Element(inputPos);

                // The message names the parameter by its display name.
                TestFieldGPValue(val, inputPos, Name2DisplayName(inputName), ref badParameters, pMessages, pDETable, derived);
                TestRequiredParameter(inputName, ref badParameters);
            }

            public void TestFieldGPValue(IGPValue gpValue, string inputName, ref bool badParameters, IDETable pDETable, bool derived)
            {
                TestFieldGPValue(gpValue, Name2Index(inputName), inputName, ref badParameters, ParamMessages, pDETable, derived);
            }

            protected void TestFieldGPValue(IGPValue gpValue, string inputName, ref bool badParameters, IGPMessages pMessages, IDETable pDETable, bool derived)
            {
                TestFieldGPValue(gpValue, Name2Index(inputName), inputName, ref badParameters, pMessages, pDETable, derived);
            }

            protected void TestFieldGPValue(IGPValue gpValue, int inputPos, string inputName, ref bool badParameters, IGPMessages pMessages, IDETable pDETable, bool derived)
            {
                // A non-null value that is not an IField gets a type error naming "Field" and
                // stops. A null value passes on to the required test of the calling overload.
                IField field = gpValue as IField;
                if ((field == null) && (gpValue != null))
                {
                    BadParameter(inputName, "Field", inputPos, pMessages);
                    badParameters = true;
                    return;
                }

                if ((field != null) && (pDETable != null) && (!TestFieldInTable(pDETable, field)))
                {
                    bool errorMsg = true;
                    // The parameter is read from the shared Parameters by inputPos, so its key
                    // fields can exempt the field from the table check.
                    IGPParameter param = (Parameters.get_Element(inputPos) as IGPParameter);
                    if (param != null)
                    {
                        IGPFieldDomain pFieldDomain = param.Domain as IGPFieldDomain;
                        if (pFieldDomain != null)
                        {
                            // A field whose name exactly matches (case-sensitive) a key field of
                            // the parameter's field domain is not reported, even when the table
                            // lacks it.
                            for (int i = 0; i < pFieldDomain.KeyFieldCount; i++)
                            {
                                if (pFieldDomain.get_KeyField(i) == field.Name)
                                {
                                    errorMsg = false;
                                }
                            }
                        }
                    }

                    if (errorMsg == true)
                    {
                        // A missing field is only a warning when the table's value is derived,
                        // since its schema may not exist yet. Otherwise it is an error and the
                        // parameter is flagged bad.
                        if (derived)
                        {
                            SetWarningParameter(GPMessageIDs.GPM_0_DOES_NOT_EXIST_WITHIN_TABLE, new string[] { field.Name }, inputPos, pMessages);
                        }
                        else
                        {
                            SetBadParameter(GPMessageIDs.GPM_0_DOES_NOT_EXIST_WITHIN_TABLE, new string[] { field.Name }, inputPos, pMessages);
                            badParameters = true;
                        }
                    }
                }
            }

            public bool TestFieldInTable(IDETable pTable, IField pTestField)
            {
                // Null input counts as not found.
                if ((pTable == null) || (pTestField == null))
                    return false;

                // The table's name is the last part of its catalog path. For a path ending in
                // \Stores, it is "Stores".
                string tablePath = (pTable as IDataElement).CatalogPath;
                string tableName = System.IO.Path.GetFileName(tablePath);

                IFields flds = pTable.Fields;
                if (flds != null)
                {
                    string fldName = pTestField.Name;
                    string fldQualName = fldName;
                    // An unqualified field name also gets a qualified form. For example, "SALES"
                    // in table Stores is also tried as "Stores.SALES". A name that already
                    // contains a dot is used as it is.
                    int index = fldQualName.IndexOf('.');
                    if (index == -1)
                    {
                        fldQualName = string.Format("{0}.{1}", tableName, fldName);
                    }

                    int cnt = flds.FieldCount;
                    // A table with no fields cannot be checked, so the field is taken as present.
                    // A null field collection, by contrast, gives false.
                    if (cnt == 0)
                        return true; // Can't really test this so assume it's valid

                    IField fld = null;
                    for (int i = 0; i < cnt; i++)
                    {
                        fld = flds.get_Field(i);
                        if (fld != null)
                        {
                            string testName = fld.Name;
                            // Case-insensitive match against either the bare name or the qualified
                            // name.
                            if (testName.ToUpper().Equals(fldName.ToUpper()) ||
                                testName.ToUpper().Equals(fldQualName.ToUpper()))
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }

            public void TestGPField(IGPValue gpValue, string inputName, ref bool badParameters, IGPMessages pMessages, ITable pTable, bool derived)
            {
                TestGPField(gpValue, Name2Index(inputName), inputName, ref badParameters, pMessages, pTable, derived);
            }

            public void TestGPField(IGPValue gpValue, int inputPos, string inputName, ref bool badParameters, IGPMessages pMessages, ITable pTable, bool derived)
            {
                // Unlike TestFieldGPValue, this does not return after a type error. The field is
                // null then, so the table check below is skipped anyway.
                IField field = gpValue as IField;
                if ((field == null) && (gpValue != null))
                {
                    BadParameter(inputName, "Field", inputPos, pMessages);
                    badParameters = true;
                }

                if ((field != null) && (pTable != null))
                {
                    string name = field.Name;
                    // ITable.FindField gives -1 when the name is absent. Key fields give no
                    // exemption here, and the message names the parameter rather than the field.
                    int fieldPos = pTable.FindField(name);
                    if (fieldPos == -1)
                    {
                        if (derived)
                        {
                            SetWarningParameter(GPMessageIDs.GPM_0_DOES_NOT_EXIST_WITHIN_TABLE, new string[] { inputName }, inputPos, pMessages);
                        }
                        else
                        {
                            SetBadParameter(GPMessageIDs.GPM_0_DOES_NOT_EXIST_WITHIN_TABLE, new string[] { inputName }, inputPos, pMessages);
                            badParameters = true;
                        }
                    }
                }
            }

            public void TestBDSFieldParameter(string paramName, ref bool badParameters)
            {
                IGPParameter param = Name2Parameter(paramName);
                // The feature class comes from the parameter's dependency. When none is found,
                // nothing is checked or flagged.
                IFeatureClass fc = EvalFeatureClassDependency(param);
                if (fc != null)
                {
                    IGPValue val = this.UnpackGPValue(paramName);
                    string outStatFldName = val.GetAsText();
                    bool found = false;
                    // A feature class that is not BDS leaves found false, so any value is reported
                    // as not a domain member.
                    if (Utilities.IsFeatureClassBDS(fc))
                    {
                        IBDSReader bdsReader = Utilities.GetBDSReader(fc);
                        IBDSSummarizations bdsSummarizations = bdsReader.Summarizations;
                        for (int x = 0; x < bdsSummarizations.Count; x++)
                        {
                            IBDSSummarization sum = bdsSummarizations.GetSum(x);
                            // Exact, case-sensitive match of the value text against each
                            // summarization's Name or FieldName, stopping at the first hit. For
                            // example, the value "POP_SUM" passes if any summarization has that
                            // name or field name.
                            if ((sum.Name == outStatFldName) || (sum.FieldName == outStatFldName))
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        string pname = Name2DisplayName(paramName);
                        BadDomainMember(pname, Name2Index(paramName), ParamMessages);
                        badParameters = true;
                    }
                }
            }

            #endregion

            #endregion Helper Methods for Sub Function Classes to call

        } // class GPParametersSupport

    } // class BaseGPFunction

} // End of namespace
