using System;
using UnityEngine;

/// <summary>
/// The start: does Unity's part and no more. Opens the scene skeleton, then runs the player loop
/// on the typed commands read from standard input until quit or the end of the input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        EnginePlayer.Boot("Scene");
        EnginePlayer.Run(Console.In);
    }
}
