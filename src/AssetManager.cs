using System.Collections.Generic;
using UnityEngine;

public class AssetManager : ManagerBase
{
    /// <summary>
    /// The cache is keyed by the whole path, asset type and id, so two asset types that share an id
    /// keep their own prefabs.
    /// </summary>
    Dictionary<string, GameObject> prefabHash;
    public AssetManager() : base()
    {
        prefabHash = new Dictionary<string, GameObject>();
    }

    public GameObject GetPrefab(string assetType, string assetId)
    {
        GameObject go = null;
        string path = assetType + assetId;
        if (prefabHash.ContainsKey(path))
        {
            go = prefabHash[path];
        } else
        {
            go = Resources.Load<GameObject>(path);
            // A failed load is cached as null too, so later calls return null without trying
            // again.
            prefabHash.Add(path, go);
        }
        return go;
    }
}
