/*
 * Builds and owns the entity's visual GameObject from an entity data row. When the entity reports
 * half capacity collected, it swaps in the matching half-resources prefab. SetView(row) uses the
 * row's single prefab or a random PrefabArray entry, and remembers the index so the half variant
 * at the same index matches. An existing view is replaced only when an override is requested.
 * Entity initialization and death turn the view's capsule collider on and off.
 */
using UnityEngine;

public class ViewComponent : EntityComponentBase
{
    public string AssetId { get; private set; }
    public GameObject ViewGO { get; private set; }

    EntityVO entityVoRow;
    /// <summary>
    /// -1 means no array entry was picked, and the half view is then skipped.
    /// </summary>
    int PrefabIndex { get; set; } = -1;

    /// <summary>
    /// Set by the half-capacity event. The next SetView(row) then replaces the half view with the
    /// full one and clears the flag.
    /// </summary>
    bool hasDepletedHalfResources = false;

    public override void Initialize()
    {
        base.Initialize();
    }

	public override void RegisterEvents ()
	{
        base.RegisterEvents();

        Context.Me.EventManager.RegisterObserver(EventId.ResourceCollectedHalfCapacity, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch(eventId)
        {
            case EventId.EntityInitialized:
                if (args.Entity != null && args.Entity == Entity)
                {
                    EnableCharacterCollider(true);
                }
                break;
            case EventId.EntityDied:
                if (args.Entity != null && args.Entity == Entity)
                {
                    EnableCharacterCollider(false);
                }
                break;
            case EventId.ResourceCollectedHalfCapacity:
                if (args.Entity != null && args.Entity == Entity)
                {
                    hasDepletedHalfResources = true;
                    SetHalfResourceView();
                }
                break;
        }
    }

    void EnableCharacterCollider(bool enable)
    {
        CapsuleCollider characterCollider = ViewGO != null ? ViewGO.GetComponent<CapsuleCollider>() : null;
        if (ViewGO != null && characterCollider != null)
        {
            characterCollider.enabled = enable;
        }
    }

    public void SetView(EntityVO row)
    {
        entityVoRow = row;
        string prefabid = null;
        int prefabIndex = -1;
        if (!string.IsNullOrEmpty(row.Prefab))
        {
            prefabid = row.Prefab;
        }
        else if (null != row.PrefabArray)
        {
            if (row.PrefabArray.Count > 0)
            {
                // The integer overload excludes the upper bound. For example, Count 3 yields 0, 1
                // or 2.
                prefabIndex = Random.Range(0, row.PrefabArray.Count);
                prefabid = row.PrefabArray[prefabIndex];
                PrefabIndex = prefabIndex;
            }
        }

        if (prefabid != null && !string.IsNullOrEmpty(prefabid))
        {
            bool overrideExisting = hasDepletedHalfResources;
            SetView(Constants.RESOURCES_ENTITIES, prefabid, overrideExisting);
            if (overrideExisting)
            {
                hasDepletedHalfResources = false;
            }
        }
    }

    public void SetView(string assetType, string assetId)
    {
        SetView(assetType, assetId, false);
    }

    void SetHalfResourceView()
    {
        if (entityVoRow == null)
        {
            return;
        }
        if( PrefabIndex == -1)
        {
            return;
        }
        EntityVO row = entityVoRow;
        if (null != row.HalfHealthPrefabArray)
        {
            // The half array must be at least as long as the chosen index requires. For example,
            // index 2 needs at least 3 entries.
            if (row.HalfHealthPrefabArray.Count > PrefabIndex)
            {
                string prefabid = row.HalfHealthPrefabArray[PrefabIndex];
                if (prefabid != null && !string.IsNullOrEmpty(prefabid))
                {
                    SetView(Constants.RESOURCES_ENTITIES, prefabid, true);
                }
            }
        }
    }

    void SetView(string assetType, string assetId, bool overrideExisting)
    {
        if (ViewGO != null && !overrideExisting)
        {
            return;
        }
        if (ViewGO != null)
        {
            // Destroy takes effect at the end of the frame, so deactivating first hides the old
            // view immediately.
            ViewGO.SetActive(false);
            GameObject.Destroy(ViewGO);
        }

        AssetId = assetId;
        var go = Context.Me.AssetManager.GetPrefab(assetType, assetId);
        ViewGO = GameObject.Instantiate(go);
        ViewGO.name = assetId;

        ViewGO.AddComponent<AnimationEventObject>();
        if (EntityUtils.IsCharacter(Entity))
        {
            // Character views get a Rigidbody that physics neither moves nor pulls down.
            var rb = ViewGO.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.isKinematic = true;
        }

        ViewGO.transform.parent = Entity.GO.transform;
        ViewGO.transform.localPosition = Vector3.zero;
        ViewGO.transform.localRotation = Quaternion.identity;
    }
    public void SetDebugViewGO(GameObject go)
    {
        // The given object is stored as-is: it is not instantiated or parented to the entity.
        ViewGO = go;
        AssetId = go.name;
    }
}
