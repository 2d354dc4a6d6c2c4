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
            JavaScriptSerializer serializer = CreateSerializer();
            object text = serializer.Deserialize<object>(json);
            return (T)Untyped(serializer.ConvertToType<T>(text), text);
        }

        public static string Serialize(object value)
        {
            return CreateSerializer().Serialize(value);
        }

        /// <summary>
        /// Mono's serializer leaves a JSON array that lands in an untyped place (a member of type
        /// object, a dictionary value) as an ArrayList, where the framework's gives object[]: this
        /// turns those into object[], through the members and elements of what was read. Mono's
        /// serializer also gives a member of the text to the first public member of its name in
        /// any case, so a read-only property hides the field of that name (CountryInfo.hierarchies),
        /// where the framework's fills the field: such a field is filled here from the text.
        /// </summary>
        private static object Untyped(object value, object text)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is ArrayList)
                return ((ArrayList)value).Cast<object>().Select(x => Untyped(x, null)).ToArray();
            if (value is IDictionary)
            {
                IDictionary dictionary = (IDictionary)value;
                foreach (object key in dictionary.Keys.Cast<object>().ToList())
                    dictionary[key] = Untyped(dictionary[key], (text as IDictionary)?[key]);
            }
            else if (value is Array)
            {
                Array array = (Array)value;
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Untyped(array.GetValue(i), (text as IList)?[i]), i);
            }
            else
            {
                foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object member = field.GetValue(value), textMember = (text as IDictionary)?[field.Name];
                    object untyped = Untyped(member ?? (textMember == null ? null : CreateSerializer().ConvertToType(textMember, field.FieldType)), textMember);
                    if (untyped != member)
                        field.SetValue(value, untyped);
                }
                foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0 || property.PropertyType.IsValueType)
                        continue;
                    object member = property.GetValue(value, null), untyped = Untyped(member, (text as IDictionary)?[property.Name]);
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
