/*
 * Assigns the explicit values 0 to 2 to three object collection choices.
 */
namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All = 0,
        Volume = 1,
        Children = 2
    }
}
