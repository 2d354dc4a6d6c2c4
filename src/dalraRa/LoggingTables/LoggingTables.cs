// The namespace dalraRa.LoggingTables is imported by the files; no type of it is used.
namespace dalraRa.LoggingTables
{
}
