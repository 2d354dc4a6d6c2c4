// Stand-in for the GIS host's ESRI.ArcGIS.DataSourcesGDB namespace, which can't be had here.
namespace ESRI.ArcGIS.DataSourcesGDB
{
}
