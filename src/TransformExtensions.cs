using UnityEngine;

/// <summary>
/// Transform helpers.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// Back to the parent's origin: no local offset or rotation, unit scale.
    /// </summary>
    public static void Reset(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
