/*
 * Serializable pair of a build index and whether that level is loaded.
 */
using System;
using UnityEngine;
using Pixelplacement;
[Serializable]
public class Level
{
    public int BuildIndex;
    public bool IsLoaded;
    public Level(int buildIndex, bool isLoaded)
    {
        BuildIndex = buildIndex;
        IsLoaded = isLoaded;
    }
}
