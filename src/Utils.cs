/*
 * Shared helpers: tolerance comparisons, random positions, team switching that carries a pet
 * along, platform checks, save-tag strings, GameObject searches, input checks, VFX spawning, and
 * placing UI on a canvas from world coordinates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public static class Utils
{
    // Return true if values are within some threshold of each other
    public static bool IsEqual(float a, float b, float threshold = 0.001f)
    {
        return Mathf.Abs(a - b) <= threshold;
    }

    public static bool IsEqual(Vector3 a, Vector3 b, float threshold = 0.001f)
    {
        // Each axis is checked separately, which forms a box rather than a sphere. (0,0,0) and
        // (0.001,0.001,0.001) are equal here although they are about 0.0017 apart.
        return Mathf.Abs(a.x - b.x) <= threshold && Mathf.Abs(a.y - b.y) <= threshold && Mathf.Abs(a.z - b.z) <= threshold;
    }

    /// <summary>
    /// Returns a random position within distance boundaries
    /// </summary>
    public static Vector3 GetRandomPosition(float minDist, float maxDist, Vector3 origin)
    {
        // Validate min & max distances
        float min = minDist;
        float max = maxDist;

        // Clamp min and max boundaries
        min = Mathf.Clamp(min, 0.01f, max);
        // Once min is clamped to max or below, this clamp leaves max unchanged.
        max = Mathf.Clamp(max, min, max);

        float minSqr = min * min;
        Vector3 pos = origin;
        int maxIterations = 10;

        // pos starts at origin, so the loop runs at least once. After 10 samples the last one is
        // returned, even if it is closer than min.
        while ((pos - origin).sqrMagnitude < minSqr && maxIterations-- > 0)
        {
            // Samples are taken in a sphere, so y varies too. With min 2 and max 5, a point within
            // 5 units is drawn and redrawn while it is closer than 2.
            pos = (UnityEngine.Random.insideUnitSphere * max) + origin;
        }
        return pos;
    }

    public static int GetEntityCount(List<Entity> entityList, Func<Entity, bool> predicate)
    {
        int count = 0;
        for (int i = 0; i < entityList.Count; i++)
        {
            Entity entity = entityList[i];
            // Dead or inactive entities are skipped before the predicate is called.
            if (EntityUtils.IsValidAndAlive(entity) && predicate(entity))
            {
                ++count;
            }
        }

        return count;
    }

    public static void SwitchToTeam(TeamID teamId, Entity entity)
    {
        EntityTeam newTeam = Context.Me.TeamManager.GetTeam(teamId);
        EntityTeam prevTeam = Context.Me.TeamManager.GetTeam(entity.TeamId);

        // Returning early here also leaves any pet on its current team.
        if (teamId == entity.TeamId && newTeam.EntityList.Contains(entity))
        {
            UnityEngine.Debug.LogWarningFormat("Entity tried to switch to same team: {0}", entity.TypeId);
            return;
        }

        // Removal and addition are guarded, so the entity is never listed twice in the new team.
        if (prevTeam.EntityList.Contains(entity))
        {
            prevTeam.EntityList.Remove(entity);
        }
        if (!newTeam.EntityList.Contains(entity))
        {
            newTeam.EntityList.Add(entity);
        }

        // Update TeamId
        entity.SetTeamId(teamId);

        // Switch teams for pet too
        if (entity.Has<PetOwnerComponent>())
        {
            PetOwnerComponent petOwnerComp = entity.Get<PetOwnerComponent>();
            if (EntityUtils.IsValid(petOwnerComp.PetEntity))
            {
                // The pet is moved to the same team through the same method.
                SwitchToTeam(teamId, petOwnerComp.PetEntity);
            }
        }
    }

    public static bool IsMobilePlatform()
    {
        // True in the editor as well, which makes it identical to IsEditorOrMobilePlatform.
        return Application.isEditor || Application.isMobilePlatform;
    }

    public static bool IsNonMobilePlatform()
    {
        return !Application.isEditor && !Application.isMobilePlatform;
    }

    /// <summary>
    /// This is used for features that we'll never want on mobile
    /// </summary>
    /// <returns></returns>
    public static bool IsEditorOrNonMobilePlatform()
    {
        // True in the editor and on every non-mobile platform.
        return (Application.isEditor || !Application.isMobilePlatform);
    }

    public static bool IsEditorOrMobilePlatform()
    {
        return (Application.isEditor || Application.isMobilePlatform);
    }

    /// <summary>
    /// Generates the tag needed to make the payload for a given user preference. i.e. MusicVolume, SoundVolume etc
    /// </summary>
    /// <param name="tag">Full tag e.g. MusicVolume</param>
    /// <returns></returns>
    public static string GetPrefTag(string tag)
    {
        // Produces a file?tag= string, for example the prefs file name followed by
        // ?tag=MusicVolume.
        return string.Format("{0}?tag={1}", Constants.SAVE_PREFS_FILE_NAME, tag);
    }

    public static string GetUnlockFreeVersionTag(string tag)
    {
        // Same file?tag= form, with the fixed file name extra.sav.
        string val = string.Format("{0}?tag={1}", "extra.sav", tag);
        return val;
    }

    public static GameObject FindGameObject(this GameObject parent, string name)
    {
        // Depth-first search that includes the parent itself and returns the first match, or null
        // if none is found. Inactive children are searched too.
        if (parent.name == name)
        {
            return parent;
        }

        int count = parent.transform.childCount;
        for (int i = 0; i < count; ++i)
        {
            var child = parent.transform.GetChild(i);
            GameObject found = FindGameObject(child.gameObject, name);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    public static void IterateThroughGameObjectChildren(GameObject parent, Action<GameObject> callback)
    {
        if (callback == null)
        {
            return;
        }

        // Visits direct children only, not grandchildren.
        int count = parent.transform.childCount;
        for (int i = 0; i < count; ++i)
        {
            var child = parent.transform.GetChild(i);
            callback(child.gameObject);
        }
    }

    public static float GetSqrDistance(Vector3 start, Vector3 end)
    {
        return (start - end).sqrMagnitude;
    }

    public static bool HasReachedTarget(Vector3 start, Vector3 end, float sqrDistance)
    {
        // The comparison is inclusive, so being exactly at the squared distance counts as reached.
        return GetSqrDistance(start, end) <= sqrDistance;
    }

    public static GameObject LoadUI(string prefabName)
    {
        // The prefab is loaded from a Resources/UI folder and a new instance is returned.
        var loadedObj = Resources.Load<GameObject>("UI/" + prefabName);
        return MonoBehaviour.Instantiate(loadedObj);
    }

    public static Vector3 RandomizePosition(Vector3 pos, float maxDelta = 3f)
    {
        // spawnPos starts at zero and only x and z are set, so y is always 0. From (10,5,10) with
        // delta 3, x and z fall in 7 to 13 and y is 0.
        Vector3 spawnPos = Vector3.zero;
        spawnPos.x = UnityEngine.Random.Range(pos.x - maxDelta, pos.x + maxDelta);
        spawnPos.z = UnityEngine.Random.Range(pos.z - maxDelta, pos.z + maxDelta);

        return spawnPos;
    }

    public static bool IsMouseOverButton()
    {
        // Check mouse
        bool isMouseOverButton = Input.GetMouseButtonDown(0) && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();

        // Check touch
        bool isTouchOverButton = false;
        for (int i = 0; i < Input.touchCount; ++i)
        {
            // Check if finger is over a UI element
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
            {
                // A touch counts only in its Began phase over UI.
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    isTouchOverButton = true;
                    break;
                }
            }
        }

        return isMouseOverButton || isTouchOverButton;
    }
    
    /// <summary>
    /// Returns true if this animator has this parameter
    /// </summary>
    public static bool ContainsParameter(this Animator animator, string paramName)
    {
        // Linear scan of the animator's parameters by exact name.
        foreach (var param in animator.parameters)
        {
            if (param.name == paramName)
                return true;
        }

        return false;
    }

    public static void PlayVFX(string vfxId, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        // Create the effect entity
        Entity vfxEntity = EntityFactory.CreateEntity(vfxId, EntityType.VFX, TeamID.Neutral, position, rotation);
        if (parent != null)
        {
            // With a parent, the effect is moved to the parent's origin and identity local
            // rotation, which replaces the given position and rotation.
            vfxEntity.GO.transform.SetParent(parent, false);
            vfxEntity.GO.transform.localPosition = Vector3.zero;
            vfxEntity.GO.transform.localRotation = Quaternion.identity;
        }
    }

    public static void SetScreenPosFromWorldPos(this GameObject uiGO, GameObject canvasGO, Vector3 worldPosition)
    {
        // Same as the four-argument overload with no offset.
        SetScreenPosFromWorldPos(uiGO, canvasGO, worldPosition, Vector2.zero);
    }

    public static void SetScreenPosFromWorldPos(GameObject uiGO, GameObject canvasGO, Vector3 worldPosition, Vector2 screenPosOffset)
    {
        Vector2 screenPos = GetScreenPosFromWorldPos(canvasGO, worldPosition);
        SetAnchoredPosition(uiGO, screenPos + screenPosOffset);
    }

    private static Vector2 GetScreenPosFromWorldPos(GameObject canvasGO, Vector3 worldPosition)
    {
        RectTransform canvasRt = canvasGO.GetComponent<RectTransform>();
        Vector2 viewportPos = Camera.main.WorldToViewportPoint(worldPosition);
        // Viewport 0 to 1 is mapped to coordinates centred on the canvas. A 1920x1080 canvas and
        // viewport point (0.75, 0.5) give (480, 0). The viewport z value is dropped.
        Vector2 canvasPos = new Vector2((viewportPos.x * canvasRt.sizeDelta.x) - (canvasRt.sizeDelta.x * 0.5f), (viewportPos.y * canvasRt.sizeDelta.y) - (canvasRt.sizeDelta.y * 0.5f));        

        return canvasPos;
    }

    private static void SetAnchoredPosition(GameObject uiGO, Vector2 screenPos)
    {
        RectTransform rt = uiGO.GetComponent<RectTransform>();
        // The value is written to anchoredPosition, so it is measured from the UI element's
        // anchors.
        rt.anchoredPosition = screenPos;
    }
}
