/*
 * Holds an entity type's data in properties with private setters, so other code only reads them. A
 * row is stored under its Id by BaseVO.AddVO and fetched with BaseVO.GetVO<EntityVO>(id), which
 * returns null for an unknown or null id.
 */
using System.Collections.Generic;

/// <summary>
/// One row of the Entities sheet: the data of a character, building, projectile or effect type.
/// SubType, WeaponType and ResourceType hold enum names.
/// </summary>
public class EntityVO : BaseVO
{
    public string Name { get; private set; }
    public string SubType { get; private set; }
    public string Prefab { get; private set; }
    /// <summary>
    /// These lists have no initializer, so each stays null unless it is set when the row is filled;
    /// check for null before reading them.
    /// </summary>
    public List<string> PrefabArray { get; private set; }
    public List<string> HalfHealthPrefabArray { get; private set; }
    public string MinimapPrefab { get; private set; }
    public string BehaviourTree { get; private set; }
    public string Script { get; private set; }
    public string SpawnSound { get; private set; }
    public string PetId { get; private set; }
    public List<string> Tags { get; private set; }
    /// <summary>
    /// CostId and HireCostId hold ids as strings, not the cost rows themselves.
    /// </summary>
    public string CostId { get; private set; }
    public string HireCostId { get; private set; }
    public float Health { get; private set; }
    public float Attack { get; private set; }
    public float Speed { get; private set; }
    public float TurnSpeed { get; private set; }
    public string WeaponType { get; private set; }
    public float WeaponRange { get; private set; }
    public float WeaponCooldown { get; private set; }
    public float TargetVisionRange { get; private set; }
    public float LifeSpanInSecs { get; private set; }
    public string ResourceType { get; private set; }
    /// <summary>
    /// IsResourceStorage is stored on its own and is not derived from ResourceStorageCapacity.
    /// </summary>
    public bool IsResourceStorage { get; private set; }
    public int ResourceCapacity { get; private set; }
    public int ResourceStorageCapacity { get; private set; }
    public int PopulationCapacity { get; private set; }
    public int PopulationSpace { get; private set; }
    public bool IsSelectable { get; private set; }
    public bool IsTargetable { get; private set; }
    public bool IsHireable { get; private set; }
    public bool IsCapturable { get; private set; }
}
