using BDSLib;
using dalraRa.Shared;

namespace BACommonInterfacesLib
{
    /// <summary>
    /// The language of a summarization script. The files name each language two ways; both
    /// names share one value.
    /// </summary>
    public enum esriBAScriptLanguage
    {
        esriBAScriptLanguageVBScript = 0,
        esriBASL_VBScript = 0,
        esriBAScriptLanguagePython = 1,
        esriBASL_Python = 1,
    }

    /// <summary>
    /// A problem found in a script: the text to show, and whether it came up while the script ran
    /// rather than while it was compiled.
    /// </summary>
    public class ScriptValidationError : IScriptError
    {
        public ScriptValidationError(string message)
        {
            Message = message;
        }

        public ScriptValidationError(IBAScriptErrorInfo errorInfo, bool atRunTime)
        {
            Message = errorInfo.ErrorDescription;
            AtRunTime = atRunTime;
        }

        public string Message { get; private set; }

        public bool AtRunTime { get; private set; }

        public override string ToString()
        {
            return Message;
        }
    }
}
