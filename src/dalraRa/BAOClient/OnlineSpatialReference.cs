namespace dalraRa.BAOClient
{
    /// <summary>
    /// Spatial reference of a feature set of an online service, in the JSON shape {"wkid": n}.
    /// </summary>
    public class OnlineSpatialReference
    {
        /// <summary>
        /// For the JSON reader.
        /// </summary>
        public OnlineSpatialReference()
        {
        }

        public OnlineSpatialReference(int wkid)
        {
            this.wkid = wkid;
        }

        public int wkid;
    }
}
