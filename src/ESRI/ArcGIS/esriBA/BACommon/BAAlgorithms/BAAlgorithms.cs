// The namespace MetadataValues.cs imports. The XML metadata interfaces it uses there are the
// host's (ESRI.ArcGIS.esriSystem): the property set comes from the host's metadata object.
namespace ESRI.ArcGIS.esriBA.BACommon.BAAlgorithms
{
}
