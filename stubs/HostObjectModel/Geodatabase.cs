// Stand-in for the GIS host's ESRI.ArcGIS.Geodatabase namespace, which can't be had here.
namespace ESRI.ArcGIS.Geodatabase
{
}
