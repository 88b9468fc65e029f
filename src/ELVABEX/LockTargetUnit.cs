/*
 * Lets the owning MyUnit pin other units in place. Lock first releases any earlier targets, then
 * zeroes the target's movement and records it. Any move, projectile hit or death of the owner
 * calls UnlockMove. UnlockMove restores movement for every living locked unit and removes its
 * LockHeroEffect child.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class LockTargetUnit : MonoBehaviour
    {
        private MyUnit currentUnit;
        /// <summary>
        /// Units pinned by this owner; emptied on every unlock.
        /// </summary>
        private List<MyUnit> lockedUnits = new List<MyUnit>();

        // Start is called before the first frame update
        void Start()
        {
            GetComponent<MyUnit>().UnitDestroyed += LockTargetUnit_UnitDestroyed;
            GetComponent<MyUnit>().UnitGetHitByProjectile += LockTargetUnit_UnitGetHitByProjectile;
            GetComponent<MyUnit>().UnitMoved += LockTargetUnit_UnitMoved;
            // Lock reads currentUnit, so Start must have run before Lock is called.
            currentUnit = GetComponent<MyUnit>();
        }

        private void LockTargetUnit_UnitMoved(object sender, MovementEventArgs e)
        {
            UnlockMove();
        }

        private void LockTargetUnit_UnitGetHitByProjectile(object sender, AttackEventArgs e)
        {
            UnlockMove();
        }

        private void LockTargetUnit_UnitDestroyed(object sender, AttackEventArgs e)
        {
            UnlockMove();
        }

        public void UnlockMove()
        {
            if (lockedUnits == null)
                return;

            foreach (var unit in lockedUnits)
            {
                // Dead units get no restore but are still dropped from the list by Clear.
                if (unit.IsDead == false)
                {
                    unit.IsMovable = true;
                    unit.TotalMovementPoints = unit.OriginalTotalMovementPoints;
                    // Both totals are reset to the original total, so the unit regains its full
                    // movement points.
                    unit.MovementPoints = unit.OriginalTotalMovementPoints;
                    var effect = unit.transform.Find("LockHeroEffect");
                    if (effect != null)
                        Destroy(effect.gameObject);
                }
            }
            lockedUnits.Clear();
        }

        public void Lock(MyUnit targetUnit)
        {
            UnlockMove();

            if (targetUnit == null)
                return;

            // The lock is refused for a target the owner could not attack at its current cell.
            if (!currentUnit.IsUnitAttackable(targetUnit, targetUnit.Cell, false))
                return;

            if (!targetUnit.IsDead)
            {
                // Targets already unmovable are not recorded, so a later unlock will not free
                // them.
                if (targetUnit.IsMovable)
                {
                    var hero = targetUnit.GetComponent<Hero>();
                    // Heroes with isRelicNoLock are immune.
                    if (hero != null && hero.isRelicNoLock)
                        return;
                    targetUnit.IsMovable = false;
                    targetUnit.TotalMovementPoints = 0;
                    targetUnit.MovementPoints = 0;
                    targetUnit.UpdateStatus(0);

                    GuiController.Instance.ShowLockUnitEffect(targetUnit);
                    GuiController.Instance.ShowFloatingText(string.Format("Lock Move"), Color.white, targetUnit, 0f);

                    lockedUnits.Add(targetUnit);
                }
            }
        }
    }
}
