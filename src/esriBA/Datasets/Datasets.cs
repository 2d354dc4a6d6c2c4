// The namespace esriBA.Datasets is imported by the files; no type of it is used.
namespace esriBA.Datasets
{
}
