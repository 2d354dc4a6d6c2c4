// The namespace dalraRa.Shared.Utilities is imported by the files; no type of it is used yet.
namespace dalraRa.Shared.Utilities
{
}
