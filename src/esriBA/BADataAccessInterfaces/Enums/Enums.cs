// The namespace esriBA.BADataAccessInterfaces.Enums is imported by the files; no type of it is used.
namespace esriBA.BADataAccessInterfaces.Enums
{
}
