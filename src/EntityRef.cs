using UnityEngine;

/// <summary>
/// Links an entity's GameObject back to its Entity, so a raycast or overlap hit can find it.
/// </summary>
public class EntityRef : MonoBehaviour
{
    public Entity Entity;
}
