// Stand-in for the GIS host's ESRI.ArcGIS.Geoprocessing namespace, which can't be had here: declarations of what the library uses.
using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geoprocessing
{

    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPFeatureLayerTypeClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPFieldDomainClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.cs, DBUtilities.cs.</summary>
    public interface IGPFeatureLayer
    {
        IDEFeatureClass DEFeatureClass { get; }
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs.</summary>
    public interface IGPFieldDomain
    {
        void AddType(esriFieldType esriFieldType);
        object get_KeyField(int index);
        int KeyFieldCount { get; }
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IGPFieldInfo
    {
        int FindFieldByNewName(string name);
        string GetFieldName(int index);
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, BaseSegmentationGPFunction.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IGPFunction
    {
        void Execute(IArray array, object value, object value2, IGPMessages gPMessages);
        IArray ParameterInfo { get; }
        IGPMessages Validate(IArray array, bool flag, object value);
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IGPFunctionTool
    {
        IGPFunction Function { get; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IGPUtilities3
    {
        IGPEnvironment GetEnvironment(object value, string name);
    }
}
