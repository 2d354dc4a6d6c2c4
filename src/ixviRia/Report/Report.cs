// The namespace ixviRia.Report is imported by the files; no type of it is used.
namespace ixviRia.Report
{
}
