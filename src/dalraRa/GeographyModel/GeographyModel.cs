// The namespace dalraRa.GeographyModel is imported by the files; no type of it is used.
namespace dalraRa.GeographyModel
{
}
