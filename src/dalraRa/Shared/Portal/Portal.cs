// The namespace dalraRa.Shared.Portal is imported by the files; no type of it is used.
namespace dalraRa.Shared.Portal
{
}
