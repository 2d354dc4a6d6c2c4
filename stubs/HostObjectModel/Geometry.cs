// Stand-in for the GIS host's ESRI.ArcGIS.Geometry namespace, which can't be had here.
namespace ESRI.ArcGIS.Geometry
{
}
