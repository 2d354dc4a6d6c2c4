// Stand-in for the GIS host's ESRI.ArcGIS.GISClient namespace, which can't be had here:
// declarations of what the library uses.
using System;

namespace ESRI.ArcGIS.GISClient
{
    /// <summary>The factory of workspaces on map servers; the files only test a factory against it.</summary>
    public interface IMSWorkspaceFactory
    {
    }
}
