/// <summary>
/// The base class for any non-UI element that has visibility in our scene. 
/// For instance, characters, buildings, and world objects like rocks, trees and resources are all entities.
/// 
/// They also have universal basic properties like positions, and visibility.
/// </summary>
using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// Wraps a scene GameObject as an updatable component whose child components hold a reference back
/// to it. Its lifecycle moves between active, deactivated and cleaned-up, and the spawn manager can
/// take over entities as they deactivate.
/// </summary>
public class Entity : GameComponentBase, IComparable
{
    public Entity()
    {
    }

    #region PROPS

    public string TypeId { get; private set; }  // id of actual class: i.ie LogObject size2, TreeObject size3

    public bool IsActive { get; private set; }

    public bool IsCleanedUp { get; private set; }

    public float CleanupTime { get; set; }

    // position
    public Transform Transform { get { return GO.transform; } }

    public Vector3 Position { get { return GO.transform.position; } }

    public Quaternion Rotation { get { return GO.transform.rotation; } }

    public TeamID TeamId { get; set; }

    public AudioSource AudioSource { get; private set; }

    public Sequence Sequence { get; set; }
    #endregion PROPS

    // note, this will leave components in uninitialized state
    public static Entity CreateEntity(GameObject go, string typeId)
    {
        // The entity is attached as a component of the given object, which is then named after
        // typeId and placed on the layer named by Constants.LAYER_USER_INPUT.
        Entity result = go.AddComponent<Entity>();
        result.TypeId = typeId;
        result.SetGO(go);
        result.GO.name = typeId;
        result.GO.layer = LayerMask.NameToLayer(Constants.LAYER_USER_INPUT);
        result.UpdateDebugInfo();

        // An AudioSource already on the object is reused. Only when none exists is one added, set
        // not to play on awake, and given half volume.
        if (result.AudioSource == null)
        {
            result.AudioSource = result.GO.GetComponent<AudioSource>();
            if (result.AudioSource == null)
            {
                result.AudioSource = result.GO.AddComponent<AudioSource>();
                result.AudioSource.playOnAwake = false;

                result.AudioSource.volume = .5f;
            }
        }
        result.Sequence = null;

        return result;
    }

    public void SetTeamId(TeamID teamId)
    {
        TeamId = teamId;

        UpdateDebugInfo();
    }

    public void UpdateDebugInfo()
    {
    }

    protected override void OnInitialized()
    {
        Activate();

        Context.Me.EventManager.SendEvent(EventId.EntityInitialized, this);
    }

    /// <summary>
    /// Each added component is treated as an EntityComponentBase and given this entity as its
    /// owner.
    /// </summary>
    protected override void OnComponentAdded<T>(T component)
    {
        (component as EntityComponentBase).SetEntity(this);
    }

    /// <summary>
    /// Inactive entities skip updates, so Deactivate halts them without removing them.
    /// </summary>
    protected override bool CanUpdate() { return IsActive; }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);

    }

    public override void DoLateUpdate(float dt)
    {
        base.DoLateUpdate(dt);


    }

    public void Activate()
    {
        IsActive = true;
        IsCleanedUp = false;
        // Each activation resets the cleanup time to 5, so a reused entity starts fresh.
        CleanupTime = 5;
        GO.SetActive(true);

        UpdateDebugInfo();
    }

    public void SetCleanedUpFlag()
    {
        if (GO.activeSelf)
        {
            GO.SetActive(false);
        }

        // The object is hidden even when the flag was already set; only the flag change is
        // guarded.
        if (IsCleanedUp)
        {
            return;
        }

        IsCleanedUp = true;
    }

    public void Deactivate(bool force = false)
    {
        // Listeners hear of the deactivation before the components are destroyed and before
        // IsActive clears, so they still see a live entity.
        Context.Me.EventManager.SendEvent(EventId.EntityAboutToDeactivate, this);

        Destroy();

        IsActive = false;

        // Unless forced, the spawn manager gets the first chance to handle the entity. Only when
        // it declines, or force is true, is the object hidden and marked cleaned up here.
        if (force || (!Context.Me.SpawnManager.TryHandleEntityDeactivation(this)))
        {
            GO.SetActive(false);
            IsCleanedUp = true;
        }

        UpdateDebugInfo();
    }

    public int CompareTo(object obj)
    {
        // Returns 0 only for the same instance and 1 for anything else, so it marks identity
        // rather than giving an ordering. A non-Entity argument throws on the cast.
        Entity entity = (Entity)obj;
        if (entity != null && entity == this)
        {
            return 0;
        };

        return 1;
    }
}
