// Stand-in for the sibling library's script processor and its data providers, which run the
// VBScript or Python scripts of calculated summarizations and can't be had here. This one
// evaluates the arithmetic such scripts hold: numbers, field values (named bare, or between "!"
// in VBScript and "[" "]" in Python), + - * / and parentheses, optionally after "name =". Any
// other script is reported as an error in the script.
using System;
using System.Collections.Generic;
using System.Globalization;
using BACommonInterfacesLib;

namespace BDSLib
{
    /// <summary>
    /// Holds the values a script reads, set by name.
    /// </summary>
    public class BAVBSSimpleDataProviderClass : IBADataProvider, IBAVBSSimpleDataProvider
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void SetValue(string name, object value)
        {
            m_values[name] = value;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name never set.
        /// </summary>
        public virtual object GetValue(string name)
        {
            return m_values[name];
        }
    }

    /// <summary>
    /// A provider for checking scripts: every name reads as 1.
    /// </summary>
    public class BAVBSFakeDataProviderClass : BAVBSSimpleDataProviderClass
    {
        public override object GetValue(string name)
        {
            return 1.0;
        }
    }

    public class BAScriptProcessorClass : IBAScriptProcessor, IBAScriptProcessor2, IBAScriptErrorInfo
    {
        private readonly Dictionary<string, Script> m_scripts = new Dictionary<string, Script>(StringComparer.OrdinalIgnoreCase);

        public IBADataProvider DataProvider { get; set; }

        public bool ErrorInScript { get; private set; }

        public string ErrorDescription { get; private set; }

        public void BeginAddScript()
        {
            ErrorInScript = false;
            ErrorDescription = null;
        }

        /// <summary>
        /// Compiles the script; a syntax error is recorded in the error info.
        /// </summary>
        public void AddScript(string name, esriBAScriptLanguage language, string code)
        {
            Script script = new Script(code, language);
            try
            {
                script.Parse(null);
            }
            catch (FormatException e)
            {
                Fail(e.Message);
            }
            m_scripts[name] = script;
        }

        public void EndAddScript()
        {
        }

        /// <summary>
        /// Runs the script on the provider's values; an error is recorded and thrown.
        /// </summary>
        public object ExecuteScript(string name)
        {
            BAVBSSimpleDataProviderClass provider = DataProvider as BAVBSSimpleDataProviderClass;
            try
            {
                return m_scripts[name].Parse(field => Convert.ToDouble(provider.GetValue(field), CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                Fail(e.Message);
                throw;
            }
        }

        public object ExecuteScript2(string name, int timeoutSeconds)
        {
            return ExecuteScript(name);
        }

        public object ExecuteScriptEx(string name, bool checkOnly)
        {
            return ExecuteScript(name);
        }

        private void Fail(string message)
        {
            ErrorInScript = true;
            ErrorDescription = message;
        }

        /// <summary>
        /// A recursive-descent reader of one arithmetic expression; with no value source it only
        /// checks the syntax and gives 0.
        /// </summary>
        private class Script
        {
            private readonly string m_text;
            private readonly char m_open;
            private readonly char m_close;
            private int m_pos;
            private Func<string, double> m_values;

            public Script(string code, esriBAScriptLanguage language)
            {
                bool python = language == esriBAScriptLanguage.esriBAScriptLanguagePython;
                m_open = python ? '[' : '!';
                m_close = python ? ']' : '!';
                m_text = (code ?? "").Trim();
                int equals = m_text.IndexOf('=');
                if (equals > 0 && IsName(m_text.Substring(0, equals).Trim()))
                    m_text = m_text.Substring(equals + 1);
            }

            public double Parse(Func<string, double> values)
            {
                m_values = values;
                m_pos = 0;
                double result = Sum();
                Skip();
                if (m_pos < m_text.Length)
                    throw new FormatException("Unexpected '" + m_text[m_pos] + "' at " + (m_pos + 1));
                return result;
            }

            private double Sum()
            {
                double value = Product();
                while (Next('+') || Next('-'))
                    value = m_text[m_pos - 1] == '+' ? value + Product() : value - Product();
                return value;
            }

            private double Product()
            {
                double value = Factor();
                while (Next('*') || Next('/'))
                {
                    bool times = m_text[m_pos - 1] == '*';
                    double right = Factor();
                    value = times ? value * right : (m_values == null ? 0 : value / right);
                }
                return value;
            }

            private double Factor()
            {
                if (Next('-'))
                    return -Factor();
                if (Next('('))
                {
                    double value = Sum();
                    if (!Next(')'))
                        throw new FormatException("')' expected at " + (m_pos + 1));
                    return value;
                }
                Skip();
                int start = m_pos;
                if (Next(m_open))
                {
                    int end = m_text.IndexOf(m_close, m_pos);
                    if (end < 0)
                        throw new FormatException("'" + m_close + "' expected after " + (start + 1));
                    m_pos = end + 1;
                    return Read(m_text.Substring(start + 1, end - start - 1));
                }
                while (m_pos < m_text.Length && (char.IsLetterOrDigit(m_text[m_pos]) || m_text[m_pos] == '_' || m_text[m_pos] == '.'))
                    m_pos++;
                string token = m_text.Substring(start, m_pos - start);
                double number;
                if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    return number;
                if (IsName(token))
                    return Read(token);
                throw new FormatException("Value expected at " + (start + 1));
            }

            private double Read(string field)
            {
                return m_values == null ? 0 : m_values(field);
            }

            private bool Next(char c)
            {
                Skip();
                if (m_pos < m_text.Length && m_text[m_pos] == c)
                {
                    m_pos++;
                    return true;
                }
                return false;
            }

            private void Skip()
            {
                while (m_pos < m_text.Length && char.IsWhiteSpace(m_text[m_pos]))
                    m_pos++;
            }

            private static bool IsName(string s)
            {
                if (s.Length == 0 || !(char.IsLetter(s[0]) || s[0] == '_'))
                    return false;
                foreach (char c in s)
                {
                    if (!char.IsLetterOrDigit(c) && c != '_')
                        return false;
                }
                return true;
            }
        }
    }
}
