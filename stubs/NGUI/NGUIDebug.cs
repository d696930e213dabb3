// Stand-in for NGUI's NGUIDebug: written from the game's calls.
using UnityEngine;

public static class NGUIDebug
{
    /// <summary>
    /// Only writes to the console; NGUI draws it on screen.
    /// </summary>
    public static void Log(string text) { Debug.Log(text); }
}
