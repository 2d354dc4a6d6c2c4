// The namespace UR_Logging is imported by the files; no type of it is used.
namespace UR_Logging
{
}
