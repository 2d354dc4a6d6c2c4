using System;
using dalraRa.Common.GEClient;

namespace esriBABusinessLogic
{

    /// <summary>Used by GEClient/GEDataCollection.cs.</summary>
    public class DisplayOfGPMessages
    {
        public DisplayOfGPMessages(object value) { }
        public void DisplayFinalMessage(GeoenrichmentDemoCalcWithRetries geoenrichmentDemoCalcWithRetries) { throw new NotImplementedException(); }
    }
}
