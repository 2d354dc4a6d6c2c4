// The namespace esriBA.BADatasetsManager is imported by the files; no type of it is used.
namespace esriBA.BADatasetsManager
{
}
