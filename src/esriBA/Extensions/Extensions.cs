// The namespace esriBA.Extensions is imported by the files; no type of it is used.
namespace esriBA.Extensions
{
}
