using System;

namespace dalraRa.Shared
{

    /// <summary>Used by BDSVariableSummarization.cs, ScriptServiceDesktop.cs, Utilities.cs.</summary>
    public class ScriptLanguage
    {
        public ScriptLanguage esriBASL_Python { get; set; }
        public ScriptLanguage esriBASL_VBScript { get; set; }
        // ?? Python
        // ?? VBScript
    }
}
