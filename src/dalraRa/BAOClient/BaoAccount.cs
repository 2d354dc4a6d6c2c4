using System;
using System.Reflection;

namespace dalraRa.BAOClient
{

    /// <summary>Used by dalraRa/BAOClient/BaoMaps.cs, dalraRa/BAOClient/GetBAODatasetsHelper.cs.</summary>
    public class BaoAccount
    {
        public static void CheckCaller(Assembly assembly) { throw new NotImplementedException(); }
    }
}
