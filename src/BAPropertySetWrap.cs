/*
 * Wraps an IBA9PropertySet behind IBAProperties so that reads never throw: a failed read or a
 * missing wrapped set yields null, and writes are dropped when no set is wrapped. Three shared
 * wrappers for the dataset, global and persistent sets are created once, on first use of the
 * class.
 */
using System.Collections.Generic;

namespace dalraRa.Common
{
    public class BAPropertySetWrap : IBAProperties
    {
        /// <summary>
        /// Runs once, so DatasetProperties stays bound to the dataset ID that GetCurrDatasetID
        /// returned at that moment.
        /// </summary>
        static BAPropertySetWrap()
        {
            DatasetProperties = new BAPropertySetWrap(BAPropertiesUtilities.GetCurrentDatasetProperties());
            GlobalProperties = new BAPropertySetWrap(BAPropertiesUtilities.GetBAGlobalProperties());
            PersistentProperties = new BAPropertySetWrap(BAPropertiesUtilities.GetBAPersistentProperties());
        }

        /// <summary>
        /// A null set is accepted; every member then gives null results or does nothing.
        /// </summary>
        public BAPropertySetWrap(BAInterfaces.IBA9PropertySet ba9PropertySet)
        {
            m_ba9PropertySet = ba9PropertySet;
        }

        public static IBAProperties DatasetProperties { get; protected set; }

        public static IBAProperties GlobalProperties { get; protected set; }

        public static IBAProperties PersistentProperties { get; protected set; }

        /// <summary>
        /// Gets or sets the value of a property.
        /// </summary>
        /// <param name="propertyName">The name of the property</param>
        /// <returns>The value of the property with the specified name</returns>
        /// <seealso cref="BACommonInterfacesLib.IBA9PropertySet.SetProperty">IBA9PropertySet.SetProperty</seealso>
        public object this[string propertyName]
        {
            get
            {
                // With no property set, the getter returns null.
                if (m_ba9PropertySet == null)
                {
                    return null;
                }

                object result = null;
                // Any exception from GetProperty is swallowed, so a missing property and a failed
                // read both come back as null.
                try
                {
                    result = m_ba9PropertySet.GetProperty(propertyName);
                }
                catch
                {
                }
                return result;
            }
            set
            {
                // Unlike the getter, exceptions thrown by SetProperty reach the caller.
                if (m_ba9PropertySet != null)
                {
                    m_ba9PropertySet.SetProperty(propertyName, value);
                }
            }
        }

        /// <summary>
        /// Repeated names are read once, and a name whose read fails maps to null rather than being
        /// left out, so there is one entry per distinct name.
        /// </summary>
        public IDictionary<string, object> GetSubset(IEnumerable<string> propertyNames)
        {
            Dictionary<string, object> subset = new Dictionary<string, object>();            
            foreach (string propName in propertyNames)
            {
                if (subset.ContainsKey(propName) == false)
                {
                    subset.Add(propName, this[propName]);
                }
            }

            return subset;
        }

        /// <summary>
        /// Same null and exception handling as the indexer getter, with the name paired with its
        /// value.
        /// </summary>
        public KeyValuePair<string, object> GetKeyAndValue(string propertyName)
        {
            if (m_ba9PropertySet == null)
            {
                return new KeyValuePair<string, object>(propertyName, null);
            }

            object result = null;
            try
            {
                result = m_ba9PropertySet.GetProperty(propertyName);
            }
            catch
            {                
            }
            return new KeyValuePair<string, object>(propertyName, result);
        }

        protected BAInterfaces.IBA9PropertySet m_ba9PropertySet;
    }
}
