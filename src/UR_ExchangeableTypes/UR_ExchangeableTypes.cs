// The namespace UR_ExchangeableTypes is imported by the files; no type of it is used.
namespace UR_ExchangeableTypes
{
}
