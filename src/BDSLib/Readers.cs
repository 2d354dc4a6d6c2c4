using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using BACommonInterfacesLib;

// Business data sets (.bds): a layer description over a data source, with its fields,
// summarizations (calculated variables) and the geography hierarchy it belongs to.
namespace BDSLib
{
    /// <summary>
    /// Opens a data-set file by path.
    /// </summary>
    public interface IBDSReaderProvider
    {
        IBDSReader GetBDSReader(string path);
    }

    public interface IBDSReaderProvider2
    {
        IBDSReader GetBDSReader2(string path, bool readOnly);
    }

    /// <summary>
    /// The readers behind a data-set feature class.
    /// </summary>
    public interface IBDSInfo
    {
        IBDSReader GetBDSReader(IFeatureClass featureClass);
        IBDSDataReader GetBDSDataReader(IFeatureClass featureClass);
        IBDSDatasetHelper GetBDSHelper(IFeatureClass featureClass);
        IFeatureClass GetMainLayer(IFeatureClass featureClass);
    }

    public interface IBDSDatasetHelper
    {
    }

    /// <summary>
    /// Reads the stored field values of a data-set feature class by object ID.
    /// </summary>
    public interface IBDSDataReader
    {
        IFields AvailableFields { get; }
        int FindField(string name);
        void SetFields(int[] fieldIndexes);
        object[] GetValues(int oid);
        object[] GetValues2(int oid, out IGeometry shape);
    }

    /// <summary>
    /// A data-set file: its main table, additional tables, calculated fields and summarizations.
    /// </summary>
    public interface IBDSReader
    {
        IBDSTable MainLayer { get; }
        IBDSTables AdditionalTables { get; }
        IBDSFields CalculatedFields { get; }
        BDSSummarizations Summarizations { get; }
        string StandardLayerDatasetID { get; }
        void Save(string path);
    }

    public interface IBDSReader2
    {
        string GeneralizedBDSName { get; }
        IBDSHierarchy Hierarchy { get; }
    }

    public interface IBDSReader3
    {
        IBDSHierarchy Hierarchy { get; }
    }

    public interface IBDSReader4
    {
        esriBAScriptLanguage ScriptLanguage { get; }
        IBDSSummarizations Summarizations { get; }
    }

    public interface IBDSTable
    {
        BDSDataSourceInfo DataSourceInfo { get; }
        IBDSFields Fields { get; }
    }

    public interface IBDSTables
    {
        int Count { get; }
        IBDSTable GetTable(int index);
    }

    public interface IBDSFields
    {
        int Count { get; }
        int FindField(string name);
        IBDSField GetField(int index);
        int AppendField();
    }

    public interface IBDSField
    {
        string Name { get; set; }
        string Alias { get; set; }
        string Category { get; set; }
    }

    public interface IBDSDataSourceInfo
    {
        string PathName { get; set; }
        string PathType { get; set; }
        string IDFieldName { get; }
        string NameFieldName { get; }
    }

    /// <summary>
    /// Where a data-set table takes its rows from: the path (full, relative or registered), the
    /// workspace kind (by class ID) and the dataset inside it.
    /// </summary>
    public class BDSDataSourceInfo : IBDSDataSourceInfo
    {
        public string PathName { get; set; }
        public string PathType { get; set; }
        public string IDFieldName { get; set; }
        public string NameFieldName { get; set; }
        public string CLSID { get; set; }
        public string WSType { get; set; }
        public string FileToFind { get; set; }
        public string FeatureDataset { get; set; }
        public string Dataset { get; set; }
    }

    /// <summary>
    /// The workspace factory kind of data-set files; the workspaces it opens hold data-set
    /// feature classes.
    /// </summary>
    public interface BDSWorkspaceFactory : IWorkspaceFactory
    {
    }
}
