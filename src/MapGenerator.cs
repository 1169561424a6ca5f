using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generates a cave map for the Adventure mode: a seeded random fill of walls, smoothed into
/// caves, with the centre kept open for the player. The open areas become Rooms; small ones are
/// filled in, and the MeshGenerator builds the level's meshes from the map. GenerateContents then
/// puts enemies in the rooms away from the start.
/// </summary>
public class MapGenerator
{
    private const int SMOOTH_ITERATIONS = 5;
    // Open areas smaller than this are filled with wall.
    private const int MIN_ROOM_TILES = 20;
    // Half size of the open square kept at the map centre.
    private const int CENTER_CLEAR_RADIUS = 3;
    // One enemy for every this many tiles of a room, and at least one.
    private const int TILES_PER_ENEMY = 60;

    // map[x, y]: 1 is wall, 0 is land.
    private int[,] map;
    private int width;
    private int height;
    private float squareSize;
    private System.Random random;

    public List<Room> GenerateMap(MeshGenerator meshGenerator, int width, int height, int seed, int randomFillPercent, float squareSize)
    {
        Context.Me.EventManager.SendEvent(EventId.AboutToGenerateMap);

        this.width = width;
        this.height = height;
        this.squareSize = squareSize;
        this.random = new System.Random(seed);
        this.map = new int[width, height];

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                bool isBorder = x == 0 || x == width - 1 || y == 0 || y == height - 1;
                map[x, y] = (isBorder || random.Next(0, 100) < randomFillPercent) ? 1 : 0;
            }
        }

        for (int i = 0; i < SMOOTH_ITERATIONS; i++)
        {
            SmoothMap();
        }

        for (int x = width / 2 - CENTER_CLEAR_RADIUS; x <= width / 2 + CENTER_CLEAR_RADIUS; x++)
        {
            for (int y = height / 2 - CENTER_CLEAR_RADIUS; y <= height / 2 + CENTER_CLEAR_RADIUS; y++)
            {
                if (x > 0 && x < width - 1 && y > 0 && y < height - 1)
                {
                    map[x, y] = 0;
                }
            }
        }

        List<Room> rooms = FindRooms();
        meshGenerator.GenerateMesh(map, rooms, squareSize);
        return rooms;
    }

    /// <summary>
    /// A tile becomes wall with more than four wall neighbours and land with fewer; the outside of
    /// the map counts as wall and the border stays wall.
    /// </summary>
    private void SmoothMap()
    {
        int[,] smoothed = new int[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                int wallCount = 0;
                for (int nx = x - 1; nx <= x + 1; nx++)
                {
                    for (int ny = y - 1; ny <= y + 1; ny++)
                    {
                        if ((nx != x || ny != y) && (!IsInMap(nx, ny) || map[nx, ny] == 1))
                        {
                            wallCount++;
                        }
                    }
                }
                bool isBorder = x == 0 || x == width - 1 || y == 0 || y == height - 1;
                smoothed[x, y] = (isBorder || wallCount > 4) ? 1 : (wallCount < 4 ? 0 : map[x, y]);
            }
        }
        map = smoothed;
    }

    private bool IsInMap(int x, int y)
    {
        return x >= 0 && x < width && y >= 0 && y < height;
    }

    /// <summary>
    /// Flood-fills each open area into a Room, filling in the small ones. The room holding the map
    /// centre is the main room.
    /// </summary>
    private List<Room> FindRooms()
    {
        List<Room> rooms = new List<Room>();
        bool[,] visited = new bool[width, height];
        Stack<Coord> open = new Stack<Coord>();

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (visited[x, y] || map[x, y] == 1)
                {
                    continue;
                }

                List<Coord> tiles = new List<Coord>();
                bool hasCenter = false;
                visited[x, y] = true;
                open.Push(new Coord(x, y));
                while (open.Count > 0)
                {
                    Coord tile = open.Pop();
                    tiles.Add(tile);
                    hasCenter |= tile.tileX == width / 2 && tile.tileY == height / 2;
                    PushLand(open, visited, tile.tileX + 1, tile.tileY);
                    PushLand(open, visited, tile.tileX - 1, tile.tileY);
                    PushLand(open, visited, tile.tileX, tile.tileY + 1);
                    PushLand(open, visited, tile.tileX, tile.tileY - 1);
                }

                if (tiles.Count < MIN_ROOM_TILES && !hasCenter)
                {
                    for (int i = 0; i < tiles.Count; i++)
                    {
                        map[tiles[i].tileX, tiles[i].tileY] = 1;
                    }
                    continue;
                }

                Room room = new Room(tiles, map);
                room.isMainRoom = hasCenter;
                rooms.Add(room);
            }
        }

        return rooms;
    }

    private void PushLand(Stack<Coord> open, bool[,] visited, int x, int y)
    {
        if (IsInMap(x, y) && !visited[x, y] && map[x, y] == 0)
        {
            visited[x, y] = true;
            open.Push(new Coord(x, y));
        }
    }

    /// <summary>
    /// Puts enemies on random tiles of every room but the main one, one for each TILES_PER_ENEMY
    /// tiles.
    /// </summary>
    public void GenerateContents(List<Room> rooms)
    {
        for (int i = 0; i < rooms.Count; i++)
        {
            Room room = rooms[i];
            if (room.isMainRoom)
            {
                continue;
            }

            int numEnemies = 1 + room.tiles.Count / TILES_PER_ENEMY;
            for (int j = 0; j < numEnemies; j++)
            {
                Coord tile = room.tiles[random.Next(0, room.tiles.Count)];
                Vector3 pos = GetTilePos(tile.tileX, tile.tileY, 0.0f, width, height, squareSize);
                string enemyId = Context.Me.GameplayManager.GameModeObject.GetNextEnemyId(0.0f, false);
                Context.Me.SpawnManager.SpawnCharacter(enemyId, pos, TeamID.Enemy);
            }
        }
    }

    /// <summary>
    /// The centre of a tile in world space, with the map centred on the origin.
    /// </summary>
    public static Vector3 GetTilePos(int tileX, int tileY, float y, int width, int height, float squareSize)
    {
        return new Vector3((tileX - width / 2.0f + 0.5f) * squareSize, y, (tileY - height / 2.0f + 0.5f) * squareSize);
    }

    public void Destroy()
    {
        map = null;
    }
}
