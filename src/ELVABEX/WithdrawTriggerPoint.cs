using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Marks the spot that rescued hostages walk to.
    /// </summary>
    public class WithdrawTriggerPoint : MonoBehaviour
    {
    }
}
