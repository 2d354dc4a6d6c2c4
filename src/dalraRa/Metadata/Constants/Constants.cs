// The namespace dalraRa.Metadata.Constants is imported by the files; no type of it is used.
namespace dalraRa.Metadata.Constants
{
}
