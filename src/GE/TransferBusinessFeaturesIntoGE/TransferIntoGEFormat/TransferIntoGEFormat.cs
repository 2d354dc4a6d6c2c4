// The namespace dalraRa.Common.GE.TransferBusinessFeaturesIntoGE.TransferIntoGEFormat is imported by the files; no type of it is used yet.
namespace dalraRa.Common.GE.TransferBusinessFeaturesIntoGE.TransferIntoGEFormat
{
}
