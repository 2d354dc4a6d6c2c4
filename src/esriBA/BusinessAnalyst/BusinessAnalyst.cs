// The namespace esriBA.BusinessAnalyst is imported by the files; no type of it is used.
namespace esriBA.BusinessAnalyst
{
}
