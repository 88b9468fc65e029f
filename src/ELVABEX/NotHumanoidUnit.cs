using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Has no behaviour of its own; it only marks the object it is attached to.
    /// </summary>
    public class NotHumanoidUnit : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            
        }
    }
}
