using System.Collections.Generic;
using UnityEngine;

public class AssetManager : ManagerBase
{
    /// <summary>
    /// The cache is keyed by assetId alone, so two asset types that share an id get the same
    /// prefab.
    /// </summary>
    Dictionary<string, GameObject> prefabHash;
    public AssetManager() : base()
    {
        prefabHash = new Dictionary<string, GameObject>();
    }

    public GameObject GetPrefab(string assetType, string assetId)
    {
        GameObject go = null;
        if (prefabHash.ContainsKey(assetId))
        {
            go = prefabHash[assetId];
        } else
        {
            go = Resources.Load<GameObject>(assetType + assetId);
            // A failed load is cached as null too, so later calls return null without trying
            // again.
            prefabHash.Add(assetId, go);
        }
        return go;
    }
}
