// The namespace dalraRa.BAOClient is imported by the files; no type of it is used yet.
namespace dalraRa.BAOClient
{
}
