using System.Collections.Generic;

/// <summary>
/// One open area of a generated cave map: its land tiles, their average centre and the extreme
/// tiles to the right, top and bottom. isMainRoom marks the room at the map centre, where the
/// player starts.
/// </summary>
public class Room
{
    public List<Coord> tiles;
    public bool isMainRoom;

    public int CenterX;
    public int CenterY;

    public Coord RightMostTile;
    public Coord TopMostTile;
    public Coord BottomMostTile;

    public Room(List<Coord> roomTiles)
    {
        tiles = roomTiles;

        int sumX = 0;
        int sumY = 0;
        RightMostTile = TopMostTile = BottomMostTile = roomTiles[0];
        for (int i = 0; i < roomTiles.Count; i++)
        {
            Coord tile = roomTiles[i];
            sumX += tile.tileX;
            sumY += tile.tileY;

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
