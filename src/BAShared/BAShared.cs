// The namespace BAShared is imported by the files; no type of it is used.
namespace BAShared
{
}
