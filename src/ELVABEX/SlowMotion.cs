using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Pressing Q sets half speed, and nothing here restores normal speed.
    /// </summary>
    public class SlowMotion : MonoBehaviour
    {
        private float maxAmount = 1f;

        private float currentAmount;
        // Start is called before the first frame update
        void Start()
        {
        
        }

        // Update is called once per frame
        void Update()
        {
            if(Input.GetKeyDown("q"))
            {
                Time.timeScale = 0.5f;
                // The physics step is scaled with the time scale to keep the number of physics
                // updates per real second steady: 0.02 × 0.5 = 0.01.
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
            }
        }
    }
}
