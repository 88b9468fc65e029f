/*
 * Makes a golem unit come back after it dies. Start caches the MyUnit on the same object, copies
 * its player number and full hit points, and listens for its destruction. Each death spends one
 * RebornFactor. While the count stays at zero or above, the GuiController spawns new golems on the
 * death cell and possibly one free neighbour, each after a two-second MEC delay.
 */
using MEC;
using Pixelplacement;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class GolemBoss : MonoBehaviour
    {
        private System.Random _rnd = new System.Random();
        private MyUnit enemyUnit;
        private int enemyOriginHP;
        private Transform unitsParent;
        private CellGrid cellGrid;
        private Unit randomTargetUnit;
        private Cell currentCell;

        public int RebornFactor = 2;
        public int PlayerNumber;
        void Start()
        {
            enemyUnit = GetComponent<MyUnit>();
            unitsParent = Singleton<GuiController>.Instance.UnitsParent;
            cellGrid = Singleton<GuiController>.Instance.CellGrid;

            if (enemyUnit != null)
            {
                PlayerNumber = enemyUnit.PlayerNumber;
                enemyUnit.UnitDestroyed += enemy_UnitDestroyed;
                enemyOriginHP = enemyUnit.TotalHitPoints;
            }

        }

        /// <summary>
        /// With the default RebornFactor of 2, the first death leaves 1 and hands 1 to each spawn.
        /// A death that drops it to -1 spawns nothing.
        /// </summary>
        private void enemy_UnitDestroyed(object sender, AttackEventArgs e)
        {
            RebornFactor--;
            // The cell is read at death time. Without a cell there is nowhere to respawn, so
            // nothing spawns, though the factor is still spent.
            currentCell = enemyUnit.Cell;
            if (RebornFactor >= 0)
            {
                if (currentCell == null)
                {
                    return;
                }
                var cells = currentCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 2, false);
                // One golem always returns on the death cell. rebornAmt starts at 1 and stops at
                // 2, so at most one extra goes on a free plain-ground neighbour.
                Timing.RunCoroutine(SpawnGolem(currentCell, enemyOriginHP, RebornFactor));
                int rebornAmt = 1;
                foreach (var cell in cells)
                {
                    if (rebornAmt >= 2)
                    {
                        break;
                    }
                    if (!cell.IsTaken && cell.cellType == CellType.None)
                    {
                        rebornAmt++;
                        Timing.RunCoroutine(SpawnGolem(cell, enemyOriginHP, RebornFactor));
                    }
                }
            }
        }

        /// <summary>
        /// Spawns use the hit points recorded in Start, so a reborn golem gets the original's full
        /// total rather than what it had left.
        /// </summary>
        IEnumerator<float> SpawnGolem(Cell spawnCell, int enemyOriginHP, int rebornFactor)
        {
            //You can yield things like WaitForSeconds and CoroutineHandles!
            yield return Timing.WaitForSeconds(2f);

            Singleton<GuiController>.Instance.SpawnGolemBoss(spawnCell, enemyOriginHP, rebornFactor);
        }
    }
}
