using System;

namespace dalraRa.BAOClient
{

    /// <summary>Used by GEClient/ArcGISOnline.cs, Utilities.cs, dalraRa/BAOClient/BaoMaps.cs, dalraRa/BAOClient/GetBAODatasetsHelper.cs.</summary>
    public class BaoResponseException
    {
        public BaoResponseException(object value, object value2, string name, string name2, string name3, object value3) { }
        public BaoResponseException(string name, int index, string name2, string name3, string name4) { }
        public int Code { get; set; }
        public string ResponseString { get; set; }
    }
}
