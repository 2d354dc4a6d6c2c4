using System;
using System.Collections;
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

        public static string Serialize(object value)
        {
            return CreateSerializer().Serialize(value);
        }

        /// <summary>
        /// Mono's serializer leaves a JSON array that lands in an untyped place (a member of type
        /// object, a dictionary value) as an ArrayList, where the framework's gives object[]: this
        /// turns those into object[], through the members and elements of what was read.
        /// </summary>
        private static object Untyped(object value)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is ArrayList)
                return ((ArrayList)value).Cast<object>().Select(Untyped).ToArray();
            if (value is IDictionary)
            {
                IDictionary dictionary = (IDictionary)value;
                foreach (object key in dictionary.Keys.Cast<object>().ToList())
                    dictionary[key] = Untyped(dictionary[key]);
            }
            else if (value is Array)
            {
                Array array = (Array)value;
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Untyped(array.GetValue(i)), i);
            }
            else
            {
                foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object member = field.GetValue(value), untyped = Untyped(member);
                    if (untyped != member)
                        field.SetValue(value, untyped);
                }
                foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0 || property.PropertyType.IsValueType)
                        continue;
                    object member = property.GetValue(value, null), untyped = Untyped(member);
                    if (untyped != member)
                        property.SetValue(value, untyped, null);
                }
            }
            return value;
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
