/*
 * Enemy soul that pins the nearest hero in place until the soul dies. AppplyBuff picks a hero once
 * and records its total movement. It then either walks this unit next to the hero first or locks
 * the hero at once. LockHero sets the hero's movement to zero and marks it unmovable. The
 * destroyed handler calls UnlockMove, which gives a living hero back the recorded movement and
 * removes its lock effect child.
 */
using DG.Tweening;
using Pixelplacement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ELVABEX
{
    public class HealSoulEnemyLockHero : SoulEnemy
    {
        /// <summary>
        /// Set once and never cleared here, so each soul targets at most one hero in its lifetime.
        /// </summary>
        private Hero lockedHero = null;
        /// <summary>
        /// The 4 is overwritten with the hero's own total before any lock, so unlocking restores
        /// the hero's real value.
        /// </summary>
        private int originalTotalMovement = 4;

        private void Start()
        {
            var myUnit = GetComponent<MyUnit>();
            myUnit.UnitDestroyed += HealSoulEnemyLockHero_UnitDestroyed;
            myUnit.UnitGetHitByProjectile += HealSoulEnemyLockHero_UnitGetHitByProjectile;
        }

        private void HealSoulEnemyLockHero_UnitGetHitByProjectile(object sender, AttackEventArgs e)
        {
        }

        private void HealSoulEnemyLockHero_UnitDestroyed(object sender, AttackEventArgs e)
        {
            UnlockMove();
        }

        void UnlockMove()
        {
            if (lockedHero == null)
            {
                return;
            }
            // A dead hero is left as is. Example: a hero with total 5 is locked to 0 of 0, and
            // here returns to 5 of 5.
            if (!lockedHero.IsDead)
            {
                lockedHero.IsMovable = true;
                lockedHero.TotalMovementPoints = originalTotalMovement;
                lockedHero.MovementPoints = originalTotalMovement;
                // Looks for a direct child named "LockHeroEffect" and destroys it if found.
                var goEffect = lockedHero.transform.Find("LockHeroEffect");
                if (goEffect != null)
                {
                    Destroy(goEffect.gameObject);
                }
                Singleton<GuiController>.Instance.ShowFloatingText(string.Format("Unlock Move"), Color.blue, lockedHero);
            }
        }

        public override void AppplyBuff()
        {
            if (lockedHero != null)
            {
                return;
            }

            List<MyUnit> myUnits = Singleton<GuiController>.Instance.FetchAllHeroes(false);
            if (myUnits == null || myUnits.Count == 0)
            {
                return;
            }

            // Candidates must be alive, movable and without isRelicNoLock. The one with the
            // smallest GetDistance from this unit's cell wins, and ties go to list order.
            var newHeroTarget = myUnits
                .Select(h => h.GetComponent<Hero>())
                .Where(h => h != null && !h.IsDead && h.IsMovable && h.isRelicNoLock == false)
                .OrderBy(h => this.GetComponent<MyUnit>().Cell.GetDistance(h.Cell))
                .FirstOrDefault();

            if (newHeroTarget == null)
            {
                return;
            }

            lockedHero = newHeroTarget;
            originalTotalMovement = lockedHero.TotalMovementPoints;

            MyUnit enemyUnit = GetComponent<MyUnit>();
            CellGrid cellGrid = Singleton<GuiController>.Instance.CellGrid;
            // Cells this unit may enter at distance 1 from the hero, nearest to this unit first.
            List<Cell> adjacentCells = cellGrid.Cells
                .Where(c => enemyUnit.IsCellMovableTo(c) && c.GetDistance(lockedHero.Cell) == 1)
                .OrderBy(c => c.GetDistance(enemyUnit.Cell))
                .ToList();

            if (adjacentCells.Count > 0)
            {
                Cell nextMoveCell = adjacentCells.First();

                List<Cell> path = enemyUnit.FindPath(cellGrid.Cells, nextMoveCell);

                if (path != null && path.Count > 0)
                {
                    // The path's summed MovementCost must fit this turn's MovementPoints. With 4
                    // points, a cost of 3 moves first, while a cost of 5 locks from where the unit
                    // stands.
                    var totalCost = path.Sum(h => h.MovementCost);
                    if (totalCost <= enemyUnit.MovementPoints)
                    {
                        enemyUnit.Move(nextMoveCell, path);
                        StartCoroutine(LockHeroAfterMove(enemyUnit, lockedHero));
                    }
                    else
                    {
                        LockHero();
                    }
                }
                else
                {
                    LockHero();
                }
            }
            else
            {
                LockHero();
            }
        }

        /// <summary>
        /// Polls each frame until the move finishes, so the lock lands after the unit arrives.
        /// </summary>
        private IEnumerator LockHeroAfterMove(MyUnit myUnit, Hero hero)
        {
            while (myUnit.isMoving)
            {
                yield return null;
            }
            LockHero();
        }

        // Locks the unit and changes its appearance.
        private void LockHero()
        {
            if (lockedHero == null)
            {
                return;
            }
            // Rechecked because the hero may have died or become unmovable during the move.
            if (!lockedHero.IsDead && lockedHero.IsMovable)
            {
                MyUnit myUnit = GetComponent<MyUnit>();
                if (myUnit != null) { myUnit.TriggerAnimation("Attack01"); }
                lockedHero.IsMovable = false;
                lockedHero.TotalMovementPoints = 0;
                lockedHero.MovementPoints = 0;
                lockedHero.UpdateStatus();
                Singleton<GuiController>.Instance.ShowLockUnitEffect(lockedHero);
                Singleton<GuiController>.Instance.ShowFloatingText(string.Format("Lock Move"), Color.red, lockedHero);
            }

        }
    }
}
