// Stand-in for the GIS host's ESRI.ArcGIS.NetworkAnalyst namespace, which can't be had here: declarations of what the library uses.
using System;

namespace ESRI.ArcGIS.NetworkAnalyst
{

    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public enum esriNAOutputLineType
    {
        esriNAOutputLineStraight,
    }
}
