// The namespace UR_Algorithms is imported by the files; no type of it is used yet.
namespace UR_Algorithms
{
}
