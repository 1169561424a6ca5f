// Stand-in for the Prirelio namespace: imported by src, nothing in it is used.
namespace Prirelio
{
}
