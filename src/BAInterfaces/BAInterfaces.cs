// The namespace BAInterfaces is imported by the files; no type of it is used yet.
namespace BAInterfaces
{
}
