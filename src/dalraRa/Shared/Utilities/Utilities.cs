// The namespace dalraRa.Shared.Utilities is imported by the files; no type of it is used.
namespace dalraRa.Shared.Utilities
{
}
