/*
 * Spawns a minimap marker prefab as a child of the entity's GameObject, replacing any marker made
 * by an earlier call.
 */
using UnityEngine;

public class MinimapComponent : EntityComponentBase
{
	public GameObject MinimapGO
	{
		get;
		private set;
	}

	public void SetMinimap(string prefabId)
	{
		// Null or empty ids return early and keep the current marker.
		if (string.IsNullOrEmpty(prefabId))
		{
			return;
		}

		if (MinimapGO != null)
		{
			GameObject.Destroy(MinimapGO);
		}

		GameObject minimapPrefab = Context.Me.AssetManager.GetPrefab(Constants.RESOURCES_ENTITIES, prefabId);
		this.MinimapGO = GameObject.Instantiate(minimapPrefab);
		this.MinimapGO.name = prefabId;
		// Parenting the marker and zeroing its local position pin it to the entity so it follows
		// it.
		this.MinimapGO.transform.parent = Entity.GO.transform;
		this.MinimapGO.transform.localPosition = Vector3.zero;
	}
}
