using System;
using System.Net;

namespace dalraRa.BAOClient
{

    /// <summary>Used by GEClient/ArcGISOnline.cs, GEClient/CreditConsumptionCalculator.cs, dalraRa/BAOClient/BaoMaps.cs.</summary>
    public class CancellationToken
    {
        public bool CancelRequested { get; set; }
        public HttpWebRequest Request { get; set; }
    }
}
