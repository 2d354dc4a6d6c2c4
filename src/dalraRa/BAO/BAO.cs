// The namespace dalraRa.BAO is imported by the files; no type of it is used.
namespace dalraRa.BAO
{
}
