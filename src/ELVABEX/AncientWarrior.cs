using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Base of the ancient enemy family; AncientQueen buffs every enemy that carries it.
    /// </summary>
    public class AncientWarrior : MonoBehaviour
    {
    }
}
