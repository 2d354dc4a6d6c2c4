using System;
using System.Collections.Generic;
using dalraRa.Common.GEClient;

namespace dalraRa.BAOClient
{

    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs, BAOnlineTools/DesireLines/OD_Matrix_Online_Results.cs.</summary>
    public class OnlineFeature
    {
        public OnlineFeature(JSONPointGeometry jSONPointGeometry, Dictionary<string, object> dictionary) { }
        public dynamic attributes { get; set; }
    }
}
