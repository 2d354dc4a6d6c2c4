using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace dalraRa.Shared
{
    public static class ScriptHelper
    {
        private static readonly Regex vbScriptField = new Regex(@"!([A-Za-z_][^!\r\n]*)!");
        private static readonly Regex pythonField = new Regex(@"\[([A-Za-z_][^\[\]\r\n]*)\]");

        /// <summary>
        /// The field names a script reads, each once, in order of first use. Fields are written
        /// !NAME! in VBScript and [NAME] otherwise, as ScriptServiceDesktop defines; a name starts
        /// with a letter or underscore, so an index such as a[0] is no field.
        /// </summary>
        public static string[] GetUsedFields(string script, ScriptLanguage language)
        {
            Regex field = language == ScriptLanguage.esriBASL_VBScript ? vbScriptField : pythonField;
            var names = new List<string>();
            foreach (Match match in field.Matches(script ?? ""))
            {
                string name = match.Groups[1].Value.Trim();
                if (name.Length > 0 && !names.Contains(name))
                {
                    names.Add(name);
                }
            }
            return names.ToArray();
        }
    }
}
