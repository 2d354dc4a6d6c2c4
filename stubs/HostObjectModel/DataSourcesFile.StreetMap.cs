// Stand-in for the GIS host's street map workspace factory (ESRI.ArcGIS.DataSourcesFile), which
// can't be had here. Street map data is read only by the host; the library only asks whether a
// workspace factory is this one, and nothing here makes one.

namespace ESRI.ArcGIS.DataSourcesFile
{
    public class StreetMapWorkspaceFactory
    {
    }
}
