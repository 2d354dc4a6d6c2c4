// Stand-in for the GIS host's layer data-source and display-table interfaces (ESRI.ArcGIS.Carto),
// which can't be had here; the host's layers implement them.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    /// <summary>A layer's link to its data source.</summary>
    public interface IDataLayer
    {
        /// <summary>Folder that data paths are saved relative to.</summary>
        string RelativeBase { get; set; }
        /// <summary>Connects the layer to its data; a name, if given, replaces the source.</summary>
        bool Connect(IName pOptRepairName);
    }

    public interface IDataLayer2 : IDataLayer
    {
        void Disconnect();
    }

    /// <summary>The table a layer displays, with its selection.</summary>
    public interface IDisplayTable
    {
        ISelectionSet DisplaySelectionSet { get; }
    }
}
