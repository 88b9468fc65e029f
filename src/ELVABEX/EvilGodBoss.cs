/*
 * Lets a boss unit absorb one of its allies when certain turns start. Start caches the MyUnit on
 * the same GameObject and subscribes to the grid's TurnStarted event, and each turn start runs
 * AbsortEnemy. On turns whose count is a multiple of AbsortFreq, a living, wounded boss picks a
 * random enemy whose name lacks "Boss". It kills that unit as if by a trap and gains its current
 * hit points, capped at the boss's maximum.
 */
using System.Collections.Generic;
using ELVABEX.Combat;
using UnityEngine;

namespace ELVABEX {
public class EvilGodBoss : MonoBehaviour {
    /// <summary>
    /// Turn interval for absorbing; with 3, turns 3, 6 and 9 qualify. It must be nonzero, because
    /// it is the modulo divisor.
    /// </summary>
    public int AbsortFreq = 3;

    private MyUnit bossUnit;

    void Start() {
        bossUnit = GetComponent<MyUnit>();
        Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
    }

    private void CellGrid_TurnStarted(object sender, System.EventArgs e) {
        AbsortEnemy();
    }

    private void AbsortEnemy() {
        if (bossUnit == null) {
            return;
        }
        if (bossUnit.IsDead) {
            return;
        }
        if (Pixelplacement.Singleton<GuiController>.Instance.TurnCount % AbsortFreq == 0) {
            List<MyUnit> enemyList = Pixelplacement.Singleton<GuiController>.Instance.FetchAllEnemeies();
            //remove the boss unit
            enemyList = enemyList.
                FindAll(u => !u.UnitName.Contains("Boss"));

            if (enemyList == null) {
                return;
            }
            if (enemyList.Count == 0) {
                return;
            }

            // A boss already at full health absorbs nothing, so no ally is sacrificed.
            if (bossUnit.CurrentHitPoints == bossUnit.TotalHitPoints) {
                return;
            }


            MyUnit u = enemyList[Random.Range(0, enemyList.Count)];
            if (u == null) {
                return;
            }

            if (u.IsDead) {
                return;
            }

            // Read before the unit is killed, so the boss gains the hit points the victim had
            // left.
            int hitBefore = u.CurrentHitPoints;
            u.TriggerAnimation("Die");
            u.Cell.ClearCellStatus();
            u.IsKilledByTrap = true;
            u.FinishMove();
            u.FinishAction();
            Pixelplacement.Singleton<GuiController>.Instance.ShowBloodAndBoneExplosionEffect(u.transform.position);
            Pixelplacement.Singleton<GuiController>.Instance.ShowSkeletonSpawnEffect(u.transform.position);
            u.gameObject.SetActive(false);
            u.KillByTrap();
            Pixelplacement.Singleton<GuiController>.Instance.ShowEnemyBuffEffect(u);
            Pixelplacement.Singleton<SoundManager>.Instance.PlayEnemyBuffSound();
            // Example: a boss at 40 of 100 that absorbs a unit with 70 reaches 110, and the clamp
            // below sets it to 100.
            bossUnit.CurrentHitPoints += hitBefore;
            if (bossUnit.CurrentHitPoints > bossUnit.TotalHitPoints) {
                bossUnit.CurrentHitPoints = bossUnit.TotalHitPoints;
            }
            Pixelplacement.Singleton<GuiController>.Instance.ShowEnemyBuffEffect(bossUnit);
            Pixelplacement.Singleton<SoundManager>.Instance.PlayEnemyBuffSound();
            bossUnit.TriggerAnimation("Attack01");
            //update the unit status
            bossUnit.UpdateStatus();
        }
    }

}
}
