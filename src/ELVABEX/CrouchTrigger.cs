/*
 * Flags any MyUnit inside this trigger as close to an obstacle and clears the flag when it leaves.
 * The flag is a single bool, so leaving one such trigger clears it even if the unit still overlaps
 * another.
 */
using UnityEngine;


namespace ELVABEX
{
    public class CrouchTrigger : MonoBehaviour
    {
        private void OnTriggerEnter(Collider hit)
        {
            if (hit.gameObject == null)
                return;
            MyUnit unit = hit.gameObject.GetComponent<MyUnit>();
            if(unit == null)
            {
                return;
            }

            unit.IsCloseToObstacle = true;
        }

        private void OnTriggerExit(Collider hit)
        {
            if (hit == null)
                return;
            if (hit.gameObject == null)
                return;
            MyUnit unit = hit.gameObject.GetComponent<MyUnit>();
            if (unit == null)
            {
                return;
            }

            unit.IsCloseToObstacle = false;
        }
    }
}
