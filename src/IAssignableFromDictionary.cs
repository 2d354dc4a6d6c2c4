using System.Collections.Generic;

namespace dalraRa.Common
{
    /// <summary>
    /// A type that fills itself from a dictionary parsed from JSON; see ObjectUtils.ObjectToTypedArray.
    /// </summary>
    public interface IAssignableFromDictionary<T>
    {
        /// <summary>Takes the values it knows from dict and returns the filled item.</summary>
        T FromDictionary(Dictionary<string, object> dict);
    }
}
