/*
 * Turns its MyUnit into a boss that summons enemies at intervals and takes all enemies down with
 * it. On each eligible turn start it counts the turn, and every TurnModToTriggerSpawn-th one
 * starts SummonSoldiers. That routine flags InputManager.DoEnemySpawn, focuses the camera, plays
 * the summon animation and effect, and runs each EnemySpawn two seconds apart. When the boss is
 * destroyed, every alive enemy is set to 0 HP, marked destroyed and blown off.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Pixelplacement;

namespace ELVABEX
{
    public class EvilGod : MonoBehaviour
    {
        public int TurnModToTriggerSpawn = 3; //每隔几个回合触发一次
        public int spawnEnemyLimit = 9;
        /// <summary>
        /// Counts only eligible turn starts, not every turn.
        /// </summary>
        int turnCount;
        public GameObject SummonEffect;

        public EnemySpawn[] spawns;
        private int spawnWiatTime = 2;
        Vector3 effectOffset = new Vector3(0, 0, 0);
        private float spawnEffectTime = 3;
        private MyUnit bossUnit;

        void Start()
        {
            Singleton<GuiController>.Instance.CellGrid.TurnEnded += CellGrid_TurnEnded;
            Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            bossUnit = gameObject.GetComponent<MyUnit>();
            if (bossUnit != null)
            {
                bossUnit.UnitDestroyed += BossUnit_UnitDestroyed;
            }
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {
            // A zero interval disables summoning and keeps the % below from dividing by zero.
            if (TurnModToTriggerSpawn == 0)
                return;
            if (bossUnit == null)
                return;
            if (bossUnit.IsDead || bossUnit.CurrentHitPoints <= 0)
                return;

            // Turns skipped at the enemy limit are not counted. With interval 3, the summon comes
            // on the third turn started while below the limit.
            if (InputManager.Instance.GetAliveEnemies().Count >= spawnEnemyLimit)
                return;
            turnCount++;
            if (turnCount % TurnModToTriggerSpawn == 0)
            {
                // Started by name, so it can also be stopped by name.
                StartCoroutine("SummonSoldiers");
            }

        }

        private void BossUnit_UnitDestroyed(object sender, AttackEventArgs e)
        {
            Debug.Log("Boss is dead");
            // IsDead is set first so TurnStarted stops scheduling summons.
            bossUnit.IsDead = true;
            foreach (var enemy in InputManager.Instance.GetAliveEnemies())
            {
                MyUnit unit = enemy.GetComponent<MyUnit>();
                if (unit != null)
                {
                    unit.CurrentHitPoints = 0;
                    unit.MarkAsDestroyed();
                    MyUnit.BlowOffUnit(unit);
                }
            }


        }

        void CellGrid_TurnEnded(object sender, System.EventArgs e)
        {

        }

        public IEnumerator SummonSoldiers()
        {
            if(bossUnit == null)
            {
                yield return null;
            }

            if (bossUnit.IsDead)
            {
                yield return null;
            }



            InputManager.Instance.DoEnemySpawn = true;
            GuiController.Instance.SetCameraTarget(bossUnit.gameObject);
            Animator anim = bossUnit.GetComponentInChildren<Animator>();
            if (anim != null)
            {
                anim.SetTrigger("Summon");
            }
            if (SummonEffect != null)
            {
                GameObject effec = Instantiate(SummonEffect, bossUnit.transform.position + effectOffset, Quaternion.identity);
                Destroy(effec, spawnEffectTime);
            }

            if (spawns == null)
                yield return null;
            if (spawns.Length == 0)
                yield return null;
            foreach (var es in spawns)
            {
                if (es == null)
                    continue;
                yield return new WaitForSeconds(spawnWiatTime);
                // Each spawn runs as its own MEC coroutine and is not awaited; only the 2-second
                // gap between starts is.
                MEC.Timing.RunCoroutine(es.Spawn());
            }

            // Multiplication binds first: with 3 spawns the wait is 2 * 3 - 1 = 5 seconds before
            // DoEnemySpawn is cleared.
            yield return new WaitForSeconds(spawnWiatTime * spawns.Length - 1);
            InputManager.Instance.DoEnemySpawn = false;

        }
    }

}
