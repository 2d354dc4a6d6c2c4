// Stand-in for the GIS host's address geocoding interfaces (ESRI.ArcGIS.Location), which can't be
// had here; the host's locators implement them.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Location
{
    public interface IAddressInputs
    {
        /// <summary>The fields an address is given in.</summary>
        IFields AddressFields { get; }
    }

    public interface IAddressGeocoding
    {
        /// <summary>The fields a match result has.</summary>
        IFields MatchFields { get; }
        void Validate();
        /// <summary>Geocodes the rows of a table into a new feature class.</summary>
        void MatchTable(ITable addressTable, string addressFieldNames, string whereClause, IFeatureClass outputFeatureClass,
            string outputFieldNames, IPropertySet fieldsToCopy, ITrackCancel cancelTracker);
    }
}
