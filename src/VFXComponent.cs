/*
 * Shows an effect prefab attached to its entity, and deactivates the entity once the configured
 * lifetime passes. Setup creates the view only once; later calls refresh the duration and reattach
 * the existing view.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class VFXComponent : EntityComponentBase
{
    public float LifeDuration { get; set; }
    public GameObject ViewGO { get; private set; }

    float durationTimer;

    public override void Initialize()
    {
        durationTimer = 0;
    }

    public override void DoUpdate(float dt)
    {
        if (!Entity.IsActive)
        {
            return;
        }
        durationTimer += dt;
        // The timer is reset so that a reactivated entity starts a fresh lifetime.
        if (durationTimer > LifeDuration)
        {
            durationTimer = 0f;
            Entity.Deactivate();
        }
    }

    public void Setup(string uid)
    {
        VfxVO vo = BaseVO.GetVO<VfxVO>( uid );

        // An existing view is reused even if a different uid is passed, so only the first prefab
        // is ever shown.
        if (ViewGO == null)
        {
            GameObject prefab = Context.Me.AssetManager.GetPrefab(Constants.RESOURCES_VFX, vo.Prefab);
            ViewGO = GameObject.Instantiate(prefab);
            ViewGO.name = vo.Id;
        }
        LifeDuration = vo.Duration;

        ViewGO.transform.parent = Entity.GO.transform;
        ViewGO.transform.localPosition = Vector3.zero;
        ViewGO.transform.localRotation = Quaternion.identity;
    }
}
