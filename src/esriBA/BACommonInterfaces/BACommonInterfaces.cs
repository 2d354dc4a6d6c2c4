// The namespace esriBA.BACommonInterfaces is imported by the files; no type of it is used.
namespace esriBA.BACommonInterfaces
{
}
