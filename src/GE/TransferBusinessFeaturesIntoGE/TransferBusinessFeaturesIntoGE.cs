// The namespace dalraRa.Common.GE.TransferBusinessFeaturesIntoGE is imported by the files; no type of it is used yet.
namespace dalraRa.Common.GE.TransferBusinessFeaturesIntoGE
{
}
