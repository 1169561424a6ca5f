// Stand-in for the DarkTonic.MasterAudio namespace: imported by src, nothing in it is used.
namespace DarkTonic.MasterAudio
{
}
