/*
 * Marks each living MyUnit on an Enemy-tagged collider that enters this trigger as flamable, and
 * nothing here clears that flag again.
 */
using MEC;
using Pixelplacement;
using UnityEngine;
namespace ELVABEX
{
    public class Flamable : MonoBehaviour
    {
        private MyUnit hitUnit;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Enemy")
            {
                hitUnit = other.gameObject.GetComponent<MyUnit>();
                if (hitUnit == null)
                    return;
                if (hitUnit.IsDead)
                    return;
                hitUnit.IsFlamable = true;
            }
        }
    }
}
