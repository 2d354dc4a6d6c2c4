/*
 * Converts an ArcObjects IPropertySet into a dictionary and reads typed values from such a
 * dictionary with a fallback.
 */
using ESRI.ArcGIS.esriSystem;
using System.Collections.Generic;

namespace dalraRa.Common
{
    public class PropertySetUtils
    {
        /// <summary>
        /// A null set gives an empty dictionary, and a name repeated in the set makes Add throw.
        /// </summary>
        public static Dictionary<string, object> ToDictionary(IPropertySet propertySet)
        {
            var result = new Dictionary<string, object>();

            if (propertySet != null)
            {
                object names = null;
                object values = null;

                propertySet.GetAllProperties(out names, out values);

                string[] namesArray = (string[])names;
                object[] valuesArray = (object[])values;

                for (int i = 0; i < namesArray.Length; ++i)
                {
                    result.Add(namesArray[i], valuesArray[i]);
                }
            }

            return result;
        }

        public static T GetProperty<T>(Dictionary<string, object> properties, string name, T defaultValue)
        {
            object val;
            if (properties == null || !properties.TryGetValue(name, out val))
            {
                return defaultValue;
            }

            // A stored value of another type makes the cast throw, and so does a stored null when
            // T is a value type.
            return (T)val;
        }
    }
}
