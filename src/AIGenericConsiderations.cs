using UnityEngine;

/// <summary>
/// Checks shared by the AI tasks.
/// </summary>
public static class AIGenericConsiderations
{
    /// <summary>
    /// True when the villager stands within reach of its resource site: the nearest point of the
    /// site's collider (its pivot without one), on the ground plane, is within
    /// BUILDING_REACHED_DISTANCE_SQR_CHECK (squared).
    /// </summary>
    public static bool IsAtResourceSite(Entity villager)
    {
        Entity resourceSite = villager.Get<CharacterResourceComponent>().ResourceSiteEntity;
        if (!EntityUtils.IsValidAndAlive(resourceSite))
        {
            return false;
        }

        Vector3 sitePos = EntityUtils.GetClosestPositionToEntity(resourceSite, villager.Position);
        sitePos.y = villager.Position.y;
        return EntityUtils.IsPositionTooClose(villager, sitePos, Constants.BUILDING_REACHED_DISTANCE_SQR_CHECK);
    }
}
