// The namespace dalraRa.Shared.RM is imported by the files; no type of it is used.
namespace dalraRa.Shared.RM
{
}
