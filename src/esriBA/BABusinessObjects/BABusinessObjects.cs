// The namespace esriBA.BABusinessObjects is imported by the files; no type of it is used.
namespace esriBA.BABusinessObjects
{
}
