// Stand-in for the GIS host's licence object (ESRI.ArcGIS.esriSystem), which can't be had here.
// It always refuses: no product is initialized, no extension is available, none can be checked
// out, and nothing (setting, date, environment or test) makes it grant a licence.
using System;

namespace ESRI.ArcGIS.esriSystem
{
    /// <summary>The products the host can run as; 0 means none is initialized.</summary>
    public enum esriLicenseProductCode
    {
        esriLicenseProductCodeArcServer = 1,
    }

    public enum esriLicenseExtensionCode
    {
        esriLicenseExtensionCodeBusinessPremium,
        esriLicenseExtensionCodeBusinessStandard,
        esriLicenseExtensionCodeNetwork,
    }

    public enum esriLicenseStatus
    {
        esriLicenseFailure,
        esriLicenseNotLicensed,
        esriLicenseUnavailable,
    }

    public interface IAoInitialize
    {
        esriLicenseProductCode InitializedProduct();
        esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode productCode, esriLicenseExtensionCode extensionCode);
        esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode extensionCode);
        void CheckInExtension(esriLicenseExtensionCode extensionCode);
        bool IsExtensionCheckedOut(esriLicenseExtensionCode extensionCode);
    }

    /// <summary>The licence object: it grants nothing.</summary>
    public sealed class AoInitializeClass : IAoInitialize
    {
        public esriLicenseProductCode InitializedProduct()
        {
            return 0;
        }

        public esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode productCode, esriLicenseExtensionCode extensionCode)
        {
            return esriLicenseStatus.esriLicenseNotLicensed;
        }

        public esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode extensionCode)
        {
            return esriLicenseStatus.esriLicenseUnavailable;
        }

        public void CheckInExtension(esriLicenseExtensionCode extensionCode)
        {
        }

        public bool IsExtensionCheckedOut(esriLicenseExtensionCode extensionCode)
        {
            return false;
        }
    }
}
