// Stand-in for the GIS host's ESRI.ArcGIS.Carto namespace, which can't be had here.
namespace ESRI.ArcGIS.Carto
{
}
