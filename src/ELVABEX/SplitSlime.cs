/*
 * Makes a slime split when its MyUnit is destroyed. On death, while RebornFactor is still zero or
 * more after being decremented, it spawns a slime on its own cell plus at most one free
 * neighbouring cell. A free cell is one that is not taken and has CellType.None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Pixelplacement;
using MEC;

namespace ELVABEX
{
    public class SplitSlime : MonoBehaviour
    {
        private MyUnit enemyUnit;
        public int RebornFactor = 2;

        private System.Random _rnd = new System.Random();
        private int enemyOriginHP;
        private Transform unitsParent;
        private CellGrid cellGrid;

        private Unit randomTargetUnit;
        private Cell currentCell;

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

                // The total hit points captured at Start are what each spawned slime is given, not
                // the HP remaining at death.
                enemyOriginHP = enemyUnit.TotalHitPoints;
            }

        }

        private void enemy_UnitDestroyed(object sender, AttackEventArgs e)
        {
            // Example: the default 2 becomes 1 at the first death, so splitting happens. A slime
            // whose factor drops below 0 does not split.
            RebornFactor--;

            //我放在哪里就生成到哪里
            currentCell = enemyUnit.Cell;

            if (RebornFactor >= 0)
            {

                if (currentCell == null) return;

                // Example: a factor of 5 gives 2, while 1 gives 0, which is then raised to the
                // minimum of 1.
                var darkEnergy = Mathf.Max(1, enemyUnit.DarkEnergyDamageFactor / 2);
                var neighbouringCells = currentCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 2, false);
                Timing.RunCoroutine(SpawnSlime(currentCell, enemyOriginHP, RebornFactor, darkEnergy));

                var SpawnedNumber = 1;//算上自己位置刚刚生成了第一只小史莱姆
                foreach (var c in neighbouringCells)
                {
                    if (!c.IsTaken && c.cellType == CellType.None)
                    {
                        SpawnedNumber++;
                        
                        Timing.RunCoroutine(SpawnSlime(c, enemyOriginHP, RebornFactor, darkEnergy));
                    }

                    // SpawnedNumber starts at 1 for the slime on its own cell, so this loop adds
                    // at most one more.
                    if (SpawnedNumber >= 2) break; //算上自己的位置，总共生成两只史莱姆
                }
            }
        }


        private IEnumerator<float> SpawnSlime(Cell spawnCell, int enemyOriginHP, int rebornFactor, int darkEnergy)
        {
            // The spawn is delayed by 2 seconds. The object is then destroyed 2 seconds after
            // spawning, about 4 seconds after death.
            yield return Timing.WaitForSeconds(2f);



            Singleton<GuiController>.Instance.SpawnSplitSlime(spawnCell, enemyOriginHP, rebornFactor, darkEnergy);
            yield return Timing.WaitForSeconds(2f);
            // Each spawn coroutine ends by destroying this slime's GameObject.
            Destroy(this.gameObject);
        }
    }
}
