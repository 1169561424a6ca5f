/*
 * Turns the turret toward its target each frame while the target is within weapon range. It yaws
 * only, and at most 180 degrees per second. TurretGO is looked up by name when the component
 * initializes.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class TurretComponent : EntityComponentBase
{
    public GameObject TurretGO { get; private set; }

    public override void Initialize()
    {
        TurretGO = Utils.FindGameObject(Entity.GO, "Turret");
    }

    public override void DoUpdate(float dt)
    {
        Entity target = null;
        if (EntityUtils.GetValidTarget(Entity, ref target))
        {
            if (Entity.Get<WeaponComponent>().IsInWeaponRange(target.Position))
            {
                Vector3 dir = (target.Position - Entity.Position).normalized;
                Quaternion targetRotation = Quaternion.LookRotation(dir, Vector3.up);
                Vector3 targetRotationVec = targetRotation.eulerAngles;
                // Zeroing pitch and roll keeps the turret rotating only about the vertical axis,
                // even when the target is higher or lower.
                targetRotationVec.x = targetRotationVec.z = 0;
                targetRotation = Quaternion.Euler(targetRotationVec);
                GameObject rotatingGO = EntityUtils.GetRotatingGOForWeapon(Entity);
                // The step is capped at 180 * dt degrees. For example, at dt 0.02 that is 3.6
                // degrees per frame.
                rotatingGO.transform.rotation = Quaternion.RotateTowards(rotatingGO.transform.rotation, targetRotation, 180 * dt);
            }
        }
    }

    public override void Destroy()
    {
        TurretGO = null;
    }

}
