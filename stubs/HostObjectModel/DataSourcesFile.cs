// Stand-in for the GIS host's ESRI.ArcGIS.DataSourcesFile namespace, which can't be had here.
namespace ESRI.ArcGIS.DataSourcesFile
{
}
