using UnityEngine;
using UnityEngine.AI;

namespace ELVABEX
{
    /// <summary>
    /// Has no behaviour of its own.
    /// </summary>
    public class HumaoidEnemy : MonoBehaviour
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
