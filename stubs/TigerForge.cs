// Stand-in for the TigerForge plug-in: the scripts name its namespace and use nothing in it.
namespace TigerForge
{
}
