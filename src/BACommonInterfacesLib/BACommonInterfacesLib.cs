// The namespace BACommonInterfacesLib is imported by the files; no type of it is used yet.
namespace BACommonInterfacesLib
{
}
