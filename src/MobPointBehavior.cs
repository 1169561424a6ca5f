using UnityEngine;

/// <summary>
/// A creep site placed in the level under CreepSpawnRoot or a gang object. CreepManager spawns
/// EntityTypeId for TeamId at its position, respawns it after respawnTimer, heals it and links
/// followers to the team leader. Entity is the creep currently standing for this site.
/// </summary>
public class MobPointBehavior : MonoBehaviour
{
    public string EntityTypeId;
    public TeamID TeamId;
    public bool isBuilding;
    public bool isPremium;
    public bool isLeader;
    public bool shouldFollowLeader;
    public float amountToHealPerSec;
    public float respawnTimeMultiplier = 1.0f;

    // Runtime state kept by CreepManager.
    public float respawnTimer;
    public Entity Entity;
}
