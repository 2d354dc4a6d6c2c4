// The namespace esriBA.BAShared is imported by the files; no type of it is used.
namespace esriBA.BAShared
{
}
