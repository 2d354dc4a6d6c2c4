// The namespace dalraRa.DBUtilitiesLib is imported by the files; no type of it is used.
namespace dalraRa.DBUtilitiesLib
{
}
