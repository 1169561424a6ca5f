using UnityEngine;

/// <summary>
/// A team's base in the level: its base point and its spawn point.
/// </summary>
public class PlayerBase
{
    public GameObject BasePoint { get; set; }

    public GameObject SpawnPoint { get; set; }
}
