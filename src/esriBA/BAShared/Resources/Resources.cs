// The namespace esriBA.BAShared.Resources is imported by the files; no type of it is used.
namespace esriBA.BAShared.Resources
{
}
