// The namespace BAReportTemplatesLib is imported by the files; no type of it is used.
namespace BAReportTemplatesLib
{
}
