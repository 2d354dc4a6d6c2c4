// The namespace BAAlgorithms is imported by the files; no type of it is used.
namespace BAAlgorithms
{
}
