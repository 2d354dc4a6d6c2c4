using System;

namespace dalraRa.BAOClient
{

    /// <summary>Used by BAOUtilities.cs, dalraRa/BAOClient/BaoMaps.cs, dalraRa/BAOClient/GetBAODatasetsHelper.cs.</summary>
    public class Bao
    {
        public static string Domain { get; set; }
        public static string GetResponse(string name, string name2, string name3, object value) { throw new NotImplementedException(); }
        public static string GetResponse(string name, string name2) { throw new NotImplementedException(); }
    }
}
