// The namespace ixviRia is imported by the files; no type of it is used.
namespace ixviRia
{
}
