// The namespace BAInterfacesLib is imported by the files; no type of it is used.
namespace BAInterfacesLib
{
}
