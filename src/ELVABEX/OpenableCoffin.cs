/*
 * Opens a coffin once and releases the unit it belongs to. It plays the coffin's animation, finds
 * the MyUnit two levels up the hierarchy, restores that unit's health bar scale, gives it action
 * and movement points and then detaches the coffin.
 */
using UnityEngine;

namespace ELVABEX
{
    public class OpenableCoffin : MonoBehaviour
    {
        bool isTriggered;
        // Start is called before the first frame update
        void Start()
        {
        }

        public void Open()
        {
            var coffinAnim = gameObject.GetComponent<Animation>();
            if(coffinAnim!=null && !isTriggered)
            {
                coffinAnim.Play();
                isTriggered = true;
            }

            //------------ unleash coffin


            isTriggered = true;

            if(this.transform.parent == null)
            {
                return;
            }

            if(this.transform.parent.parent == null)
            {
                return;
            }

            var undeadUnit = this.transform.parent.parent.GetComponent<MyUnit>();

            if(undeadUnit == null)
            {
                return;
            }

            var healthBar = undeadUnit.GetComponentInChildren<HealthBar>();
            if(healthBar!=null)
            {
                healthBar.gameObject.transform.localScale = Constant.DEFAULT_HEALTHBAR_SCALE;
            }

            undeadUnit.TotalActionPoints = 1;
            undeadUnit.TotalMovementPoints = 10;

            // Detaching makes a later Open call stop at the parent check, so the unit is released
            // only once.
            this.transform.parent = null;
        }
    }
}
