using System;
using System.Collections.Generic;
using System.Text;

using BACommonInterfacesLib;
using BDSLib;

using BAShared;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Location;

using System.Threading.Tasks;
using System.Threading;
using IScriptError = dalraRa.Shared.IScriptError;
using ScriptLanguage = dalraRa.Shared.ScriptLanguage;


namespace dalraRa.Common
{
    /// <summary>
    /// Checks scripts for syntax errors and unknown field names; the language picks the field
    /// delimiters, "!" for VBScript and "[" "]" for all others.
    /// </summary>
    public class ScriptServiceDesktop : dalraRa.Shared.IScriptService
    {
        private dalraRa.Shared.ScriptLanguage m_scriptLanguage;

        public ScriptServiceDesktop(BACommonInterfacesLib.esriBAScriptLanguage scriptLanguage)
        {
            switch (scriptLanguage)
            {
                case esriBAScriptLanguage.esriBASL_VBScript:
                    this.m_scriptLanguage = ScriptLanguage.esriBASL_VBScript;
                    GetValuePrefix = "!";
                    GetValueSuffix = "!";
                    break;
                default:
                    this.m_scriptLanguage = ScriptLanguage.esriBASL_Python;
                    GetValuePrefix = "[";
                    GetValueSuffix = "]";
                    break;
            }
        }

        public ScriptLanguage ScriptLanguage
        {
            get { return m_scriptLanguage; }
        }

        public string GetValuePrefix { get; private set; }
        public string GetValueSuffix { get; private set; }

        /// <summary>
        /// Runs synchronously and ignores the cancellation token; the task is already complete when
        /// returned.
        /// </summary>
        public Task<IScriptError[]> ValidateScript(string code, HashSet<string> knownFields = null, CancellationToken? cancellationToken = null)
        {
            return Task.FromResult(ValidateScriptInternal(code, knownFields));
        }

        /// <summary>
        /// Returns at most one error: a syntax error hides field checks, and the field check is
        /// skipped when knownFields is null.
        /// </summary>
        private IScriptError[] ValidateScriptInternal(string code, HashSet<string> knownFields = null)
        {
            List<IScriptError> list = new List<IScriptError>();
            IScriptError validationError = Validate(code);
            if (validationError != null)
            {
                list.Add(validationError);
            }
            else if (knownFields != null && !ValidateUsedFields(code, knownFields, out validationError))
            {
                list.Add(validationError);
            }
            return list.ToArray();
        }

        private ScriptValidationError Validate(string script)
        {
            if (string.IsNullOrWhiteSpace(script))
            {
                return new ScriptValidationError(Common.res.localization.IDS_SCRIPT_IS_EMPTY);
            }

            // A new processor for each call, so no state carries over between checks.
            BDSLib.IBAScriptProcessor scriptProc = new BDSLib.BAScriptProcessorClass();

            #region Preparing the script

            // We have to redefine default DataProvider to save processing time.
            // This DataProvider is functionless, because we just need to test a syntax of a script.
            // Syntax/compile error could occur while parsing a script to arrays of known constants 
            // (Length, Start and End position of constants)
            scriptProc.DataProvider = new BDSLib.BAVBSFakeDataProviderClass() as BDSLib.IBADataProvider;


            // Do you remember that in the Script Service we support two languages?
            // To initilize our render engine, we must tell it the language of a script (because of differences in their syntax) 
            // and a script code

            BDSLib.IBAScriptErrorInfo errorInfo = scriptProc as BDSLib.IBAScriptErrorInfo;

            #endregion

            #region Script execution

            // I can't believe that we catch such a bug, but anyway, we should handle it.
            // '%nl%' and '%tb%' can't be simply replaced with '\n' and '\t'
            // because platform messes them up 

            try
            {
                // Exceptions while adding are swallowed; errors are read from errorInfo instead.
                scriptProc.BeginAddScript();
                // Placeholders are turned into real line breaks and tabs before parsing.
                scriptProc.AddScript(@"Try", ConvertLangEnum(this.ScriptLanguage), script.Replace("%nl%", "\r\n").Replace("%tb%", "\t"));
                scriptProc.EndAddScript();
            }
            catch
            { }

            // A parse error is returned before anything runs; the false argument marks it as not
            // found at run time.
            if (errorInfo.ErrorInScript)
            {
                return new ScriptValidationError(errorInfo, false);
            }

            // Some errors show only when the script runs, so it is run up to ten times against the
            // fake provider, stopping at the first error.
            Action f = () =>
            {
                if (ScriptLanguage == ScriptLanguage.esriBASL_VBScript)
                {

                    (scriptProc as BDSLib.IBAScriptProcessor2).ExecuteScript2("Try", 50);
                    (scriptProc as BDSLib.IBAScriptProcessor2).ExecuteScriptEx("Try", true);
                }
                for (int i = 0; i < 10; i++)
                {
                    if (errorInfo.ErrorInScript) return;
                    scriptProc.ExecuteScript(@"Try");
                }
            };

            // And do not forget about error catching

            try
            {
                f();
            }
            catch
            { }


            if (!errorInfo.ErrorInScript)
            {
                return null;
            }

            #endregion

            // True marks an error found while running, not while parsing.
            return new ScriptValidationError(errorInfo, true);
        }

        /// <summary>
        /// Validate whether given script uses only fields from the given hash-set.
        /// </summary>
        /// <param name="script">Script code.</param>
        /// <param name="knownFields">Known fields</param>
        /// <param name="error">Validation error if the method returns false; null, otherwise.</param>
        /// <returns>True, if script contains only known fields.</returns>
        private bool ValidateUsedFields(string script, HashSet<string> knownFields, out IScriptError error)
        {
            StringBuilder unrecognizedNames = new StringBuilder();

            string[] usedNames = dalraRa.Shared.ScriptHelper.GetUsedFields(script, ScriptLanguage);
            foreach (string name in usedNames)
            {
                // special script value with no special field in the file.:
                if (name == "REGION_ID")
                {
                    continue;
                }

                if (!knownFields.Contains(name))
                {
                    unrecognizedNames.Append(name + ",");
                }
            }

            if (unrecognizedNames.Length > 0)
            {
                // Drops the trailing comma, so "A,B," becomes "A,B".
                unrecognizedNames.Length--; // remove last comma
                error = new ScriptValidationError(string.Format(Common.res.localization.IDS_UNKNOWN_FIELD_NAMES, unrecognizedNames));
            }
            else
            {
                error = null;
            }

            return unrecognizedNames.Length == 0;
        }

        #region Language convertors   
        /// <summary>
        /// Any value other than Python maps to VBScript.
        /// </summary>
        public static ScriptLanguage ConvertLangEnum(BACommonInterfacesLib.esriBAScriptLanguage lang)
        {
            switch (lang)
            {
                case BACommonInterfacesLib.esriBAScriptLanguage.esriBASL_Python:
                    return ScriptLanguage.esriBASL_Python;
                default:
                    return ScriptLanguage.esriBASL_VBScript;

            }
        }

        /// <summary>
        /// Any value other than Python maps to VBScript.
        /// </summary>
        public static BACommonInterfacesLib.esriBAScriptLanguage ConvertLangEnum(ScriptLanguage lang)
        {
            switch (lang)
            {
                case ScriptLanguage.esriBASL_Python:
                    return BACommonInterfacesLib.esriBAScriptLanguage.esriBASL_Python;
                default:
                    return BACommonInterfacesLib.esriBAScriptLanguage.esriBASL_VBScript;

            }
        }
        #endregion

    }
}
