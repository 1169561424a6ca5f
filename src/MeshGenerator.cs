using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the meshes of a generated cave level on the mesh filters GameModeAdventure hands over:
/// the cave floor (a square per land tile), the walls (a face on each side where a room's edge
/// tile meets rock) and the underground border (the rock tops, a square per wall tile).
/// </summary>
public class MeshGenerator
{
    private const float WALL_HEIGHT = 5.0f;

    public MeshFilter cave;
    public MeshFilter walls;
    public MeshFilter undergroundBorder;

    private static readonly int[] sideX = { 1, -1, 0, 0 };
    private static readonly int[] sideY = { 0, 0, 1, -1 };

    /// <summary>
    /// map[x, y]: 1 is wall, 0 is land.
    /// </summary>
    public void GenerateMesh(int[,] map, List<Room> rooms, float squareSize)
    {
        int width = map.GetLength(0);
        int height = map.GetLength(1);
        List<Vector3> caveVertices = new List<Vector3>();
        List<Vector3> borderVertices = new List<Vector3>();
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Vector3 center = MapGenerator.GetTilePos(x, y, map[x, y] == 1 ? WALL_HEIGHT : 0.0f, width, height, squareSize);
                AddQuad(map[x, y] == 1 ? borderVertices : caveVertices, center, new Vector3(squareSize / 2, 0, 0), new Vector3(0, 0, squareSize / 2));
            }
        }

        List<Vector3> wallVertices = new List<Vector3>();
        for (int i = 0; i < rooms.Count; i++)
        {
            List<Coord> edgeTiles = rooms[i].edgeTiles;
            for (int j = 0; j < edgeTiles.Count; j++)
            {
                Coord tile = edgeTiles[j];
                for (int s = 0; s < sideX.Length; s++)
                {
                    int nx = tile.tileX + sideX[s];
                    int ny = tile.tileY + sideY[s];
                    if (nx >= 0 && nx < width && ny >= 0 && ny < height && map[nx, ny] == 1)
                    {
                        Vector3 side = new Vector3(sideX[s], 0, sideY[s]) * (squareSize / 2);
                        Vector3 center = MapGenerator.GetTilePos(tile.tileX, tile.tileY, WALL_HEIGHT / 2, width, height, squareSize) + side;
                        AddQuad(wallVertices, center, new Vector3(side.z, 0, side.x), new Vector3(0, WALL_HEIGHT / 2, 0));
                    }
                }
            }
        }

        cave.mesh = CreateMesh(caveVertices);
        walls.mesh = CreateMesh(wallVertices);
        undergroundBorder.mesh = CreateMesh(borderVertices);
    }

    private static void AddQuad(List<Vector3> vertices, Vector3 center, Vector3 halfU, Vector3 halfV)
    {
        vertices.Add(center - halfU - halfV);
        vertices.Add(center - halfU + halfV);
        vertices.Add(center + halfU + halfV);
        vertices.Add(center + halfU - halfV);
    }

    /// <summary>
    /// Two triangles for each four vertices.
    /// </summary>
    private static Mesh CreateMesh(List<Vector3> vertices)
    {
        int[] triangles = new int[vertices.Count / 4 * 6];
        for (int q = 0; q < vertices.Count / 4; q++)
        {
            int v = q * 4;
            int t = q * 6;
            triangles[t] = v;
            triangles[t + 1] = v + 1;
            triangles[t + 2] = v + 2;
            triangles[t + 3] = v;
            triangles[t + 4] = v + 2;
            triangles[t + 5] = v + 3;
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        return mesh;
    }

    /// <summary>
    /// Frees the generated meshes and lets go of the filters; the level objects themselves belong
    /// to the game mode.
    /// </summary>
    public void Destroy()
    {
        if (cave != null)
        {
            Object.Destroy(cave.mesh);
            Object.Destroy(walls.mesh);
            Object.Destroy(undergroundBorder.mesh);
        }
        cave = null;
        walls = null;
        undergroundBorder = null;
    }
}
