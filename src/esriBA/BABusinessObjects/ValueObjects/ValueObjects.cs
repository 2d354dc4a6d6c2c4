// The namespace esriBA.BABusinessObjects.ValueObjects is imported by the files; no type of it is used.
namespace esriBA.BABusinessObjects.ValueObjects
{
}
