// Stand-in for the GIS host's ESRI.ArcGIS.esriSystem namespace, which can't be had here.
namespace ESRI.ArcGIS.esriSystem
{
}
