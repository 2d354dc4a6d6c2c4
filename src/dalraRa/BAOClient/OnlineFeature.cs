using System.Collections.Generic;

namespace dalraRa.BAOClient
{
    /// <summary>
    /// One feature of a feature set sent to or read from an online service, in the services'
    /// JSON shape {"geometry": ..., "attributes": {...}}.
    /// </summary>
    public class OnlineFeature
    {
        /// <summary>
        /// For the JSON reader.
        /// </summary>
        public OnlineFeature()
        {
        }

        public OnlineFeature(object geometry, Dictionary<string, object> attributes)
        {
            this.geometry = geometry;
            this.attributes = attributes;
        }

        /// <summary>
        /// Any JSON geometry object (point, polyline, ...); a read one is a dictionary.
        /// </summary>
        public object geometry;

        public Dictionary<string, object> attributes;
    }
}
