/*
 * Makes this object a one-shot pickup that boosts a unit touching its trigger. A collider tagged
 * Player or Hostage that carries a living MyUnit gets the optional hit effect at its position,
 * then each bonus set above zero with one floating text per bonus. The unit's status is then
 * refreshed and the pickup destroys itself half a second later, while leaving the trigger only
 * clears the remembered unit.
 */
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// when hit by a player unit, power up this unit.
    /// </summary>

    public class PowerUp: MonoBehaviour
    {
        /// <summary>
        /// Unit last accepted by the trigger; it is set on each tagged entry and cleared on any
        /// exit.
        /// </summary>
        MyUnit hitUnit;

        /// <summary>
        /// Each bonus is an inspector value from 0 to 3, and a zero skips both that bonus and its
        /// floating text.
        /// </summary>
        [Header("Impact factors")]
        [Range(0, 3)]
        public int HitpointsUp;
        [Range(0, 3)]
        public int AttackUp;
        [Range(0, 3)]
        public int DefenseUp;
        [Range(0, 3)]
        public int MovemenetUp;
        [Range(0, 3)]
        public int ActionPointUp;

        public GameObject HitEffectPrefab;

        void OnTriggerExit(Collider other)
        {
            hitUnit = null;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Hostage")
            {
                hitUnit = other.gameObject.GetComponent<MyUnit>();
                if (hitUnit == null)
                    return;
                if (hitUnit.IsDead)
                    return;

                if (HitEffectPrefab != null)
                {
                    Instantiate(HitEffectPrefab, hitUnit.transform.position, hitUnit.transform.rotation);
                }


                // power up the hit unit

                if (HitpointsUp > 0 && hitUnit.CurrentHitPoints < hitUnit.TotalHitPoints)
                {
                    // Healing is applied only while the unit is below its total, so a unit at full
                    // health gets no HP and no text from this pickup.
                    hitUnit.CurrentHitPoints += HitpointsUp;
                    GuiController.Instance.ShowFloatingText("+1 HP", Constant.NORMAL_FLOATING_TEXT_COLOR, hitUnit, 0f);
                }
                if (AttackUp > 0)
                {
                    hitUnit.AttackFactor += AttackUp;
                    GuiController.Instance.ShowFloatingText("+1 Attack", Constant.NORMAL_FLOATING_TEXT_COLOR, hitUnit, 0f);
                }

                if (DefenseUp > 0)
                {
                    // Defense does not change a stat field directly; it is granted as a buff
                    // object appended to the unit's Buffs list.
                    DefenceBuff defBuff = new DefenceBuff(0, DefenseUp);
                    hitUnit.Buffs.Add(defBuff);
                    GuiController.Instance.ShowFloatingText("+1 Defense", Constant.NORMAL_FLOATING_TEXT_COLOR, hitUnit, 0f);
                }

                if (MovemenetUp > 0)
                {
                    hitUnit.MovementPoints += MovemenetUp;
                    GuiController.Instance.ShowFloatingText("+1 MP", Constant.NORMAL_FLOATING_TEXT_COLOR, hitUnit, 0f);
                }

                if (ActionPointUp > 0)
                {
                    hitUnit.ActionPoints += ActionPointUp;
                    GuiController.Instance.ShowFloatingText("+1 AP", Constant.NORMAL_FLOATING_TEXT_COLOR, hitUnit, 0f);
                }

                // Called once after all bonuses so the unit's status reflects their combined
                // changes.
                hitUnit.UpdateStatus(0);
                Destroy(this.gameObject, 0.5f);
            }
        }
    }
}
