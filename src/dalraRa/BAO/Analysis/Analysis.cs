// The namespace dalraRa.BAO.Analysis is imported by the files; no type of it is used.
namespace dalraRa.BAO.Analysis
{
}
