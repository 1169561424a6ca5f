// Stand-in for UnityEngine.Events.UnityAction and UnityAction<T0> (engine; written from the game's calls).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
