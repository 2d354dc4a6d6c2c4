// The namespace dalraRa.DataAccessLayer is imported by the files; no type of it is used.
namespace dalraRa.DataAccessLayer
{
}
