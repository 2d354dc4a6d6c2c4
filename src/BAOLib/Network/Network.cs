using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace BAOLib.Network
{

    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public enum baLAFacilityType
    {
        CandidateFacility,
        Unspecified,
        ExistingFacility,
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public class BALocationAllocationSolver
    {
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public interface IBALocationAllocationSolver
    {
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public interface IJSONConverterGdb
    {
        void ToRecordSet(IJSONObject jSONObject, object value, object value2, out IRecordSet recordSet, out IPropertySet propertySet);
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public interface IJSONObject
    {
        void ParseString(string name);
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public class JSONConverterGdbClass
    {
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public class JSONObjectClass
    {
    }
}
