/*
 * Holds a build index and a loaded flag; Serializable lets Unity serialize its public fields.
 */
using System;
using UnityEngine;

namespace ELVABEX
{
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
}
