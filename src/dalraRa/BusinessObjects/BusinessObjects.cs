// The namespace dalraRa.BusinessObjects is imported by the files; no type of it is used.
namespace dalraRa.BusinessObjects
{
}
