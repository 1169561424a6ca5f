/*
 * Holds a pair of integer tile coordinates set together by the constructor.
 */
using UnityEngine;
public struct Coord
{
    public int tileX, tileY;
    public Coord(int x, int y)
    {
        tileX = x;
        tileY = y;
    }
}
