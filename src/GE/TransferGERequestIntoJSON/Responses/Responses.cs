// The namespace dalraRa.Common.GE.TransferGERequestIntoJSON.Responses is imported by the files; no type of it is used yet.
namespace dalraRa.Common.GE.TransferGERequestIntoJSON.Responses
{
}
