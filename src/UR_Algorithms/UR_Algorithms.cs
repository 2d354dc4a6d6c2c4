// The namespace UR_Algorithms is imported by the files; no type of it is used.
namespace UR_Algorithms
{
}
