// The namespace BaseGPFunctions is imported by the files; no type of it is used.
namespace BaseGPFunctions
{
}
