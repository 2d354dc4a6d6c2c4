using System;

namespace dalraRa.ReportTemplates
{

    /// <summary>Used by Utilities.cs.</summary>
    public class DriveTimeSettings
    {
        public DriveTimeSettings(string name) { }
        public void DecodeSpeedValues(object value, out string[] strings, out double[] doubles) { throw new NotImplementedException(); }
        public BANetworkRestriction GetRestriction(int index) { throw new NotImplementedException(); }
        public void LoadSettings() { throw new NotImplementedException(); }
        public object ReadSpeedValues() { throw new NotImplementedException(); }
        public int RestrictionsCount { get; set; }
    }
}
