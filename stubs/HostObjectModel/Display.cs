// Stand-in for the GIS host's ESRI.ArcGIS.Display namespace, which can't be had here.
namespace ESRI.ArcGIS.Display
{
}
