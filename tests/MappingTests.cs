using System;
using ESRI.ArcGIS.esriSystem;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class MappingTests
    {
        // B3
        [Fact]
        public void ExtensionLicenceChecksRefuse()
        {
            Assert.False(Utilities.IsBAExtensionLicenseCheckedOut());
            Assert.False(SegmentationLicenseChecker.IsLicensed(null));
            Assert.False(Utilities.IsServer());
            Assert.Equal(esriLicenseStatus.esriLicenseNotLicensed,
                Utilities.GetExtensionLicenseStatus(esriLicenseExtensionCode.esriLicenseExtensionCodeNetwork));
            Assert.Throws<BAUserInfoException>(() => Utilities.CheckNetworkAnalystExtension());
        }
    }
}
