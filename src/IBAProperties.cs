using System.Collections.Generic;

namespace dalraRa.Common
{
    /// <summary>
    /// Property set read and written by name (see BAPropertySetWrap).
    /// </summary>
    public interface IBAProperties
    {
        object this[string propertyName] { get; set; }

        IDictionary<string, object> GetSubset(IEnumerable<string> propertyNames);

        KeyValuePair<string, object> GetKeyAndValue(string propertyName);
    }
}
