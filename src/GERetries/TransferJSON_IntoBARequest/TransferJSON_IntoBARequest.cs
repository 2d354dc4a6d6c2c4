// The namespace dalraRa.Common.GERetries.TransferJSON_IntoBARequest is imported by the files; no type of it is used yet.
namespace dalraRa.Common.GERetries.TransferJSON_IntoBARequest
{
}
