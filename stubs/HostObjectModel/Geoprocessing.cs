// Stand-in for the GIS host's ESRI.ArcGIS.Geoprocessing namespace, which can't be had here.
namespace ESRI.ArcGIS.Geoprocessing
{
}
