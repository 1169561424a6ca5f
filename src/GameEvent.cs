/*
 * Acts as a general event payload holding an entity, an object cookie and several typed value
 * slots, with subclasses adding their own fields. Reset returns every base slot to its default, so
 * one instance can be reused between sends.
 */
using UnityEngine;

public class GameEvent
{
    public GameEvent()
    {
    }

    public GameEvent(Entity entity)
    {
        Entity = entity;
    }

    public Entity Entity
    {
        get; set;
    }

    public object Cookie
    {
        get; set;
    }

    public int IntValue
    {
        get; set;
    }

    public float FloatValue
    {
        get; set;
    }

    public string StringValue
    {
        get; set;
    }

    public bool BoolValue
    {
        get; set;
    }

    public Vector3 Vector3Value
    {
        get; set;
    }

    public ResourceType ResourceType
    {
        get; set;
    }

    public GameViewType GameViewType
    {
        get; set;
    }

    public void SetEntity(Entity entity)
    {
        Entity = entity;
    }

    public void SetCookie(object cookie)
    {
        // Entities belong in the Entity property; putting one into the cookie logs an error, but
        // the value is still stored.
        if (cookie is Entity)
            Debug.LogErrorFormat("Entity set to cookie object: Investigate! Expected: Set Entity using SetEntity().");

        Cookie = cookie;
    }

    public void SetIntValue(int value)
    {
        IntValue = value;
    }

    public void SetFloatValue(float value)
    {
        FloatValue = value;
    }

    /// <summary>
    /// Returns fields to defaults for reuse.
    /// </summary>
    public void Reset()
    {
        // Only base properties are cleared, so subclass fields such as Damage or TeamId keep their
        // last values.
        Entity = null;
        Cookie = null;
        IntValue = 0;
        FloatValue = 0;
        StringValue = null;
        BoolValue = false;
        Vector3Value = Vector3.zero;
        ResourceType = ResourceType.Nothing;
        // The defaults after a reset are Nothing for the resource type and TopDownView for the
        // view.
        GameViewType = GameViewType.TopDownView;
    }

    public void SetStringValue(string value)
    {
        StringValue = value;
    }

    public void SetBoolValue(bool value)
    {
        BoolValue = value;
    }

    public void SetVector3Value(Vector3 value)
    {
        Vector3Value = value;
    }

    public void SetResourceType(ResourceType resourceType)
    {
        ResourceType = resourceType;
    }

    public void SetGameViewType(GameViewType gameViewType)
    {
        GameViewType = gameViewType;
    }
}
