using System.Collections.Generic;

/// <summary>
/// One open area of a generated cave map: its land tiles, its edge tiles (those beside rock),
/// their average centre and the extreme tiles to the right, top and bottom. isMainRoom marks the room at the map centre, where the
/// player starts.
/// </summary>
public class Room
{
    public List<Coord> tiles;
    public List<Coord> edgeTiles;
    public bool isMainRoom;

    public int CenterX;
    public int CenterY;

    public Coord RightMostTile;
    public Coord TopMostTile;
    public Coord BottomMostTile;

    /// <summary>
    /// map[x, y]: 1 is wall, 0 is land.
    /// </summary>
    public Room(List<Coord> roomTiles, int[,] map)
    {
        tiles = roomTiles;
        edgeTiles = new List<Coord>();

        int sumX = 0;
        int sumY = 0;
        RightMostTile = TopMostTile = BottomMostTile = roomTiles[0];
        for (int i = 0; i < roomTiles.Count; i++)
        {
            Coord tile = roomTiles[i];
            sumX += tile.tileX;
            sumY += tile.tileY;

            if (map[tile.tileX + 1, tile.tileY] == 1 || map[tile.tileX - 1, tile.tileY] == 1 ||
                map[tile.tileX, tile.tileY + 1] == 1 || map[tile.tileX, tile.tileY - 1] == 1)
            {
                edgeTiles.Add(tile);
            }

            if (tile.tileX > RightMostTile.tileX)
            {
                RightMostTile = tile;
            }
            if (tile.tileY > TopMostTile.tileY)
            {
                TopMostTile = tile;
            }
            if (tile.tileY < BottomMostTile.tileY)
            {
                BottomMostTile = tile;
            }
        }

        CenterX = sumX / roomTiles.Count;
        CenterY = sumY / roomTiles.Count;
    }
}
