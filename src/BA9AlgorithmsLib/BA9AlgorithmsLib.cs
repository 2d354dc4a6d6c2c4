// The namespace BA9AlgorithmsLib is imported by the files; no type of it is used.
namespace BA9AlgorithmsLib
{
}
