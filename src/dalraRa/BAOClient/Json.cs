using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;

namespace dalraRa.BAOClient
{
    /// <summary>
    /// JSON text of the online services to objects and back, with the framework's
    /// JavaScriptSerializer: public fields and properties are matched by name, members the text
    /// lacks keep their defaults, and untyped values come back as int, long, decimal, string,
    /// bool, object[] or Dictionary&lt;string, object&gt;.
    /// </summary>
    public static class Json
    {
        public static T Deserialize<T>(string json)
        {
            return (T)Untyped(CreateSerializer().Deserialize<T>(json));
        }

        /// <summary>
        /// Mono's serializer leaves an array held by an untyped member (object, or a dictionary's
        /// value) as an ArrayList, where the framework's gives object[]: this turns such arrays
        /// into object[] throughout the deserialized tree.
        /// </summary>
        private static object Untyped(object value)
        {
            if (value is ArrayList)
                return ((ArrayList)value).Cast<object>().Select(Untyped).ToArray();
            if (value == null || value is string || value.GetType().IsPrimitive || value is decimal)
                return value;
            var dictionary = value as IDictionary<string, object>;
            if (dictionary != null)
            {
                foreach (string key in dictionary.Keys.ToList())
                    dictionary[key] = Untyped(dictionary[key]);
            }
            else if (value is IEnumerable)
            {
                foreach (object item in (IEnumerable)value)
                    Untyped(item);
            }
            else
            {
                foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(value, Untyped(field.GetValue(value)));
                foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                        property.SetValue(value, Untyped(property.GetValue(value, null)), null);
            }
            return value;
        }

        public static string Serialize(object value)
        {
            return CreateSerializer().Serialize(value);
        }

        /// <summary>
        /// A new serializer for each call, since one instance is not safe across threads. Feature
        /// sets and geometries of the services exceed the default length limit, so there is none.
        /// </summary>
        private static JavaScriptSerializer CreateSerializer()
        {
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        }
    }
}
