/*
 * Marks living Enemy-tagged units that enter this trigger as wet. Other objects, objects without
 * MyUnit and dead units are left unchanged.
 */
using UnityEngine;

namespace ELVABEX
{
    public class Wet : MonoBehaviour
    {
        private MyUnit hitUnit;
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Enemy")
            {
                hitUnit = other.gameObject.GetComponent<MyUnit>();
                if(hitUnit == null) return;
                if(hitUnit.IsDead) return;
                hitUnit.IsWet = true;
            }
        }
    }
}
