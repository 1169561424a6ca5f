using UnityEngine;

/// <summary>
/// Holds the mesh filters of a generated cave level (the land, the walls and the underground
/// border), which GameModeAdventure hands over before the map is generated.
/// </summary>
public class MeshGenerator
{
    public MeshFilter cave;
    public MeshFilter walls;
    public MeshFilter undergroundBorder;

    /// <summary>
    /// Lets go of the level's filters; the level objects themselves belong to the game mode.
    /// </summary>
    public void Destroy()
    {
        cave = null;
        walls = null;
        undergroundBorder = null;
    }
}
