using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace BADemoCalcDataReaderLib
{
    /// <summary>
    /// Builds the index files a demographic calculation reads: one for the blocks layer with its
    /// weight fields, and one per geography level.
    /// </summary>
    public interface IBADemoCalcIndexBuilder
    {
        string TargetDir { get; set; }
        string OutBlocksIndexFile { get; set; }
        IDataset BlocksDataset { get; set; }
        bool UseLicensing { get; set; }
        void AddWeightField(string fieldName, string diffFieldName, string multFieldName, string baseOIDFieldName, bool isCustom);
        void AddBGLayer(string oidFieldInBlocksLayer, IDataset levelDataset, string indexFileName);
        void Build(ITrackCancel trackCancel);
        void BuildCustom(ITrackCancel trackCancel);
    }

    /// <summary>
    /// The index builder as the host passes it.
    /// </summary>
    public interface BADemoCalcIndexBuilder : IBADemoCalcIndexBuilder
    {
    }
}
