using dalraRa.BAOClient;

namespace dalraRa.Shared
{
    public static class JsonExtensions
    {
        /// <summary>
        /// The object the JSON text describes, as Json.Deserialize reads it.
        /// </summary>
        public static T Deserialize<T>(this string json)
        {
            return Json.Deserialize<T>(json);
        }
    }
}
