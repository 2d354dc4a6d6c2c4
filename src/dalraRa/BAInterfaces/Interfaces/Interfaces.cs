// The namespace dalraRa.BAInterfaces.Interfaces is imported by the files; no type of it is used.
namespace dalraRa.BAInterfaces.Interfaces
{
}
