// The namespace BASharedLib is imported by the files; no type of it is used.
namespace BASharedLib
{
}
