/*
 * Defines eight node kinds, numbered zero to seven in declaration order.
 */
using UnityEngine.Serialization;

namespace Map
{
    public enum NodeType
    {
        /// <summary>
        /// Inserting or reordering members shifts the integer values of later ones.
        /// </summary>
        MinorEnemy,
        EliteEnemy,
        RestSite,
        Treasure,
        Store,
        Boss,
        Mystery,
        MiniBoss,
    }
}
