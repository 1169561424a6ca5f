/*
 * Base for managers: when added to a container, it passes that parent GameObject to SetGO.
 */
using UnityEngine;

public abstract class ManagerBase : GameComponentBase
{
    public override void OnAddedToContainer(GameObject parentGO)
    {
        base.OnAddedToContainer(parentGO);
        SetGO(parentGO);
    }
}
