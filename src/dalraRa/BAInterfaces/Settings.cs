using System.Collections.Generic;

namespace dalraRa.BAInterfaces
{
    /// <summary>
    /// A set of named settings (global, per dataset or persisted in the document).
    /// </summary>
    public interface IBA9PropertySet
    {
        object GetProperty(string paramName);
        bool SetProperty(string paramName, object paramValue);
    }

    /// <summary>
    /// Settings kept under sub-paths, such as "DemoCalcSettings\Standard".
    /// </summary>
    public interface IBA9PropertySet1
    {
        object GetSubProperty(string subPropertyPath, string paramName);
        bool SetSubProperty(string subPropertyPath, string paramName, object paramValue);
        bool DeleteSubProperty(string subPropertyPath);
    }

    public interface IBADatasetProperties
    {
    }

    /// <summary>
    /// A session store that global settings use instead of the registry while UseIt is true.
    /// </summary>
    public interface IScratchGlobalProperties
    {
        bool UseIt { get; }
        object GetProperty(string paramName);
        bool SetProperty(string paramName, object paramValue);
        object GetSubProperty(string subPropertyPath, string paramName);
        bool SetSubProperty(string subPropertyPath, string paramName, object paramValue);
        bool DeleteSubProperty(string subPropertyPath);
    }

    /// <summary>
    /// Global settings held for the session only: values live in memory, keyed by sub-path and
    /// name, one store per session shared by every instance. It is in use only once UseIt is
    /// switched on; until then callers keep to the registry.
    /// </summary>
    public class ScratchGlobalPropertiesClass : IScratchGlobalProperties
    {
        private static readonly Dictionary<string, Dictionary<string, object>> m_paths =
            new Dictionary<string, Dictionary<string, object>>(System.StringComparer.OrdinalIgnoreCase);
        private static bool s_useIt;

        public bool UseIt { get { return s_useIt; } set { s_useIt = value; } }

        public object GetProperty(string paramName)
        {
            return GetSubProperty("", paramName);
        }

        public bool SetProperty(string paramName, object paramValue)
        {
            return SetSubProperty("", paramName, paramValue);
        }

        /// <summary>
        /// Returns null for a path or name never set.
        /// </summary>
        public object GetSubProperty(string subPropertyPath, string paramName)
        {
            Dictionary<string, object> values;
            object value;
            if (m_paths.TryGetValue(subPropertyPath ?? "", out values) && values.TryGetValue(paramName, out value))
                return value;
            return null;
        }

        public bool SetSubProperty(string subPropertyPath, string paramName, object paramValue)
        {
            Dictionary<string, object> values;
            if (!m_paths.TryGetValue(subPropertyPath ?? "", out values))
            {
                values = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
                m_paths[subPropertyPath ?? ""] = values;
            }
            values[paramName] = paramValue;
            return true;
        }

        /// <summary>
        /// Removes the path and every path below it; false when there was none.
        /// </summary>
        public bool DeleteSubProperty(string subPropertyPath)
        {
            string prefix = subPropertyPath.TrimEnd('\\') + "\\";
            List<string> doomed = new List<string>();
            foreach (string path in m_paths.Keys)
            {
                if (string.Equals(path, subPropertyPath, System.StringComparison.OrdinalIgnoreCase) ||
                    path.StartsWith(prefix, System.StringComparison.OrdinalIgnoreCase))
                    doomed.Add(path);
            }
            foreach (string path in doomed)
                m_paths.Remove(path);
            return doomed.Count > 0;
        }
    }
}
