using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using dalraRa.BAInterfaces;

// The settings and report-info interfaces live in dalraRa.BAInterfaces; these are the types only
// files importing this namespace at file level use.
namespace BAInterfaces
{
    /// <summary>
    /// Which geography hierarchies a report summarizes.
    /// </summary>
    public enum esriBAReportSummarizationOptions
    {
        esriBAStdGeoHierarchy,
        esriBAEstablishmentHierarchy,
        esriBAllQuantitivesForAllGeographies,
    }

    /// <summary>
    /// The boundary layer a report runs over.
    /// </summary>
    public interface IBoundaryInfo
    {
        IFeatureClass FeatureClass { get; }
        ILayer Layer { get; }
        esriBAReportSummarizationOptions SummarizationOptions { get; }
    }

    /// <summary>
    /// The extension's persisted and per-dataset settings.
    /// </summary>
    public interface IBA9Properties
    {
        IBA9PropertySet PersistentProperties { get; }
        IBA9PropertySet get_DatasetProperties(string datasetID);
    }

    public interface IReportEditorConnectionFactory
    {
    }
}
