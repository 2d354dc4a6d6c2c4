using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using dalraRa.BAInterfaces;

namespace BAInterfaces
{

    /// <summary>Used by dalraRa/BAOClient/StdGeoLevelBoundaries.cs.</summary>
    public enum esriBAReportSummarizationOptions
    {
        esriBAStdGeoHierarchy,
        esriBAllQuantitivesForAllGeographies,
        esriBAEstablishmentHierarchy,
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IBA9Properties
    {
        IBA9PropertySet get_DatasetProperties(object value);
        IBA9PropertySet PersistentProperties { get; }
    }
    /// <summary>Used by dalraRa/BAOClient/StdGeoLevelBoundaries.cs.</summary>
    public interface IBoundaryInfo
    {
        IFeatureClass FeatureClass { get; }
        ILayer Layer { get; }
        esriBAReportSummarizationOptions SummarizationOptions { get; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IReportEditorConnectionFactory
    {
    }
    /// <summary>Used by ReportMetadata.cs.</summary>
    public interface IReportInfo
    {
    }
}
