using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every game component. It is also a container: components added with Add are kept in
/// add order and receive the lifecycle calls (Initialize, RegisterEvents, the updates and Destroy)
/// in that order.
/// </summary>
public class GameComponentBase : MonoBehaviour
{
    /// <summary>
    /// Children in the order they were added; update and teardown run in this order.
    /// </summary>
    protected List<GameComponentBase> children = new List<GameComponentBase>();
    private Dictionary<Type, GameComponentBase> childrenByType = new Dictionary<Type, GameComponentBase>();

    public GameObject GO { get; private set; }

    public void SetGO(GameObject go)
    {
        GO = go;
    }

    public virtual void OnAddedToContainer(GameObject parentGO)
    {
    }

    /// <summary>
    /// Adds T to this container's GameObject, so GO must be set first.
    /// </summary>
    public T Add<T>() where T : GameComponentBase
    {
        T child = GO.AddComponent<T>();
        children.Add(child);
        childrenByType[typeof(T)] = child;
        child.OnAddedToContainer(GO);
        OnComponentAdded(child);
        return child;
    }

    /// <summary>
    /// Exact-type lookup; null when no component of that type was added.
    /// </summary>
    public T Get<T>() where T : GameComponentBase
    {
        GameComponentBase child;
        return childrenByType.TryGetValue(typeof(T), out child) ? (T)child : null;
    }

    public bool Has<T>() where T : GameComponentBase
    {
        return childrenByType.ContainsKey(typeof(T));
    }

    /// <summary>
    /// Full set-up of a component; a pooled entity runs it again after its Destroy.
    /// </summary>
    public void Create()
    {
        Initialize();
        RegisterEvents();
        OnInitialized();
    }

    protected virtual void OnInitialized()
    {
    }

    protected virtual void OnComponentAdded<T>(T component) where T : GameComponentBase
    {
    }

    protected virtual bool CanUpdate()
    {
        return true;
    }

    protected void ObserveEvent(EventId eventId)
    {
        Context.Me.EventManager.RegisterObserver(eventId, OnEvent);
    }

    public virtual void Initialize()
    {
        for (int i = 0; i < children.Count; i++)
        {
            children[i].Initialize();
        }
    }

    public virtual void RegisterEvents()
    {
        for (int i = 0; i < children.Count; i++)
        {
            children[i].RegisterEvents();
        }
    }

    public virtual void OnEvent(EventId eventId, GameEvent args)
    {
    }

    public virtual void DoUpdate(float dt)
    {
        for (int i = 0; i < children.Count; i++)
        {
            if (children[i].CanUpdate())
            {
                children[i].DoUpdate(dt);
            }
        }
    }

    public virtual void DoLateUpdate(float dt)
    {
        for (int i = 0; i < children.Count; i++)
        {
            if (children[i].CanUpdate())
            {
                children[i].DoLateUpdate(dt);
            }
        }
    }

    public virtual void DoFixedUpdate(float dt)
    {
        for (int i = 0; i < children.Count; i++)
        {
            if (children[i].CanUpdate())
            {
                children[i].DoFixedUpdate(dt);
            }
        }
    }

    /// <summary>
    /// Runs in every state, so CanUpdate does not gate it.
    /// </summary>
    public virtual void DoAlwaysOnUpdate(float dt)
    {
        for (int i = 0; i < children.Count; i++)
        {
            children[i].DoAlwaysOnUpdate(dt);
        }
    }

    /// <summary>
    /// Game teardown: the observers of each child, and then of this component, are removed, since
    /// components never unregister themselves and a pooled entity registers again on its next
    /// Create.
    /// </summary>
    public virtual void Destroy()
    {
        for (int i = 0; i < children.Count; i++)
        {
            Context.Me.EventManager.UnregisterAllEvents(children[i].OnEvent);
            children[i].Destroy();
        }
        Context.Me.EventManager.UnregisterAllEvents(OnEvent);
    }
}
