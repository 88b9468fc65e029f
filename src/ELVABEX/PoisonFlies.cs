using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Has no behaviour of its own; OilGround and PoisonFlyComb find the flies through this
    /// component.
    /// </summary>
    public class PoisonFlies : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
