// Stand-in for the rows, selection sets and feature datasets of the GIS host's
// ESRI.ArcGIS.Geodatabase namespace, which can't be had here: declarations of what the library uses.
using System;

namespace ESRI.ArcGIS.Geodatabase
{
    public interface IRow
    {
        bool HasOID { get; }
        int OID { get; }
        object get_Value(int index);
    }

    public enum esriSelectionType
    {
        esriSelectionTypeIDSet,
    }

    public enum esriSelectionOption
    {
        esriSelectionOptionEmpty,
        esriSelectionOptionNormal,
    }

    public interface ISelectionSet
    {
        int Count { get; }
        void AddList(int count, ref int oidList);
        void Search(IQueryFilter queryFilter, bool recycling, out ICursor cursor);
        ISelectionSet Select(IQueryFilter queryFilter, esriSelectionType selType, esriSelectionOption selOption, IWorkspace selectionContainer);
    }

    public interface IFeatureDataset
    {
        string Name { get; }
        IEnumDataset Subsets { get; }
    }

    public enum esriFeatureType
    {
        esriFTSimple,
    }

    public interface IPlugInFastRowCount
    {
        int RowCount { get; }
    }

    public interface IDENetworkDataset2
    {
        object TrafficData { get; }
    }

    public interface IHistoricalTrafficData
    {
    }
}
