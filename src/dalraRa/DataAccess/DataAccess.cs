// The namespace dalraRa.DataAccess is imported by the files; no type of it is used.
namespace dalraRa.DataAccess
{
}
