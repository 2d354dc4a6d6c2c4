// The namespace dalraRa.Common.Helpers is imported by the files; no type of it is used.
namespace dalraRa.Common.Helpers
{
}
