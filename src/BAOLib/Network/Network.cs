using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;

namespace BAOLib.Network
{
    /// <summary>
    /// The kind of a facility in a location-allocation; the values are the facility type codes
    /// the online service takes.
    /// </summary>
    public enum baLAFacilityType
    {
        Unspecified = -1,
        CandidateFacility = 0,
        ExistingFacility = 1,
    }

    public interface IBALocationAllocationSolver
    {
    }

    /// <summary>
    /// The location-allocation solver as the host passes it.
    /// </summary>
    public interface BALocationAllocationSolver : IBALocationAllocationSolver
    {
    }

    /// <summary>
    /// A parsed JSON document.
    /// </summary>
    public interface IJSONObject
    {
        void ParseString(string json);
    }

    /// <summary>
    /// Turns a JSON record set into the host's record set, with the statistics it carries.
    /// </summary>
    public interface IJSONConverterGdb
    {
        void ToRecordSet(IJSONObject json, object spatialReference, object fieldMap, out IRecordSet recordSet, out IPropertySet statistics);
    }
}
