using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace BADemoCalcDataReaderLib
{

    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public class BADemoCalcIndexBuilder
    {
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public class BADemoCalcIndexBuilderClass
    {
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public interface IBADemoCalcIndexBuilder
    {
        void AddBGLayer(object value, IDataset dataset, string name);
        void AddWeightField(object value, object value2, object value3, object value4, bool flag);
        IDataset BlocksDataset { get; set; }
        void Build(ITrackCancel trackCancel);
        void BuildCustom(ITrackCancel trackCancel);
        string OutBlocksIndexFile { get; set; }
        string TargetDir { get; set; }
        bool UseLicensing { get; set; }
    }
}
