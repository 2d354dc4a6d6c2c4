// Stand-in for the GIS host's ESRI.ArcGIS.DataSourcesFile namespace, which can't be had here: declarations of what the library uses.
using System;

namespace ESRI.ArcGIS.DataSourcesFile
{

    /// <summary>Used by DatasetUtilities.cs, DemoCalcIndexManager.cs.</summary>
    public class SDCWorkspaceFactory
    {
    }
}
