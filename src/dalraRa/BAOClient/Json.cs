using System;

namespace dalraRa.BAOClient
{

    /// <summary>Used by BAOUtilities.cs, BAOnlineTools/DesireLines/ODMatrixOnline.cs, BAOnlineTools/DesireLines/OD_Matrix_Online_Results.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/AGOServiceAreaSolver.cs, GEClient/ArcGISOnline.cs, GEClient/CreditConsumptionCalculator.cs, GeoenrichmentDemoCalc.cs, Portal/AdministeringArcGISOnlineHostedServices.cs, Portal/AdministeringArcGISOnlineHostedServices/FeatureServices.cs, Portal/CommunityAPI.cs, Portal/Connection.cs, Portal/ContentAPI.cs, Portal/ManagingYourOrganization/Community.cs, Portal/ManagingYourOrganization/Portals.cs, Portal/YourOwnServices/FeatureService.cs, dalraRa/BAOClient/BaoMaps.cs.</summary>
    public class Json
    {
        public static T0 Deserialize<T0>(string name) { throw new NotImplementedException(); }
        public static string Serialize(object value) { throw new NotImplementedException(); }
    }
}
