using System;
using BACommonInterfacesLib;
using ESRI.ArcGIS.Geometry;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by DatasetUtilities.cs, Utilities.cs.</summary>
    public interface IBAExtension
    {
        IDataQuery DataQueryObject { get; }
        IBAProject ActiveProject { get; }
        IGeometry AnalysisExtent { get; }
        dynamic CurrentDataset { get; }
    }
}
