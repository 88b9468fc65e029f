using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX
{
    /// <summary>
    /// One card of the linear level select: its picture and the lock drawn over it.
    /// </summary>
    public class LevelInfo : MonoBehaviour
    {
        public Image LockImage;
        public Image LevelImage;
    }
}
