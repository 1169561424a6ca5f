// Stand-in for the NodeCanvas.Framework.Internal namespace: imported by src, nothing in it is used.
namespace NodeCanvas.Framework.Internal
{
}
