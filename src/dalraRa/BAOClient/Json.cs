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
            return CreateSerializer().Deserialize<T>(json);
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
