/*
 * Places hazards near a random hostage in two steps, driven by the hero's finished actions. On a
 * turn that is a positive multiple of SpawnSpeed, it picks free cells around a hostage, flags them
 * and shows a warning effect on each. On the next finished action, Spawn creates one ground-effect
 * prefab per flagged cell, registers it as a trap and removes the warnings. effectCount caps how
 * many spawn rounds run, and the chosen prefab is cached, so every round uses the same one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MEC;
using Pixelplacement;
using UnityEngine;
namespace ELVABEX
{
    public class GroundEffectSpawn : MonoBehaviour
    {
        private GameObject groundEffectPrefab;

        private Transform unitsParent;
        public List<GameObject> UnitPrefabs;
        public GameObject GroundSpawnEffectPrefab;
        [Range(0, 10)]
        public int HighPriorityGroundEffectFrom;
        [Range(0, 10)]
        public int HighPriorityGroundEffectTo;

        private List<Cell> spawnCells;

        #region New
        Vector3 effectOffset = new Vector3(0, 0, 0);
        Vector3 groundSpawnEffectOffset = new Vector3(0, 1.2f, 0);
        Vector3 boneSpawnEffectScale = new Vector3(0.5f, 0.5f, 0.5f);
        float spawnEffectTime = 2;
        float boneSpawnEffectTime = 4;
        int blockEnemeyDamage = 1;
        public int SpawnSpeed;
        public int SpawnThreshHold = 2;
        public int RandomGroundEffectNumMax = 2;
        public int GroundEffectSpawnDistTo = 3;
        public int GroundEffectSpawnDistFrom = 1;

        #endregion

        float elapsed = 0.0f;
        private CellGrid cellGrid;
        private bool isReadyToSpawn;
        private Unit randomTargetUnit;
        System.Random _rnd = new System.Random();

        List<GameObject> groundSpawnEffects;
        private int effectCount;

        void Start()
        {
            // find a reference to our unitsParent
            unitsParent = GuiController.Instance.UnitsParent;
            cellGrid = GuiController.Instance.CellGrid;

            // SpawnGroundEffect runs after every finished hero action from here on.
            InputManager.Instance.HeroActionFinished += Instance_HeroActionFinished;
            spawnCells = new List<Cell>();
            groundSpawnEffects = new List<GameObject>();
        }

        private void Instance_HeroActionFinished(object sender, EventArgs e)
        {
            SpawnGroundEffect();
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {

        }

        private void SpawnGroundEffect()
        {
            if (GuiController.Instance.IsGameFinished)
                return;

            // With the default threshold of 2, spawns run while effectCount is 0, 1 or 2, so at
            // most three rounds occur.
            if (effectCount > SpawnThreshHold)
                return;

            // Cells picked on the previous qualifying turn are spawned before any new selection,
            // so one call can both spawn and mark fresh cells.
            if (isReadyToSpawn)
            {
                Spawn();
                effectCount++;
                isReadyToSpawn = false;
            }

            // SpawnSpeed must be non-zero, because the modulo would throw DivideByZeroException.
            // With SpawnSpeed 3, turns 3, 6, 9 and so on select cells.
            if (GuiController.Instance.TurnCount > 0 && GuiController.Instance.TurnCount % this.SpawnSpeed == 0)
            {
                if (effectCount > SpawnThreshHold)
                    return;

                isReadyToSpawn = true;
                spawnCells = new List<Cell>();

                // Random.Range with ints excludes the maximum, so the default of 2 gives Range(1,
                // 2), which is always one cell; a maximum of 5 gives 2 to 4 cells.
                int num = UnityEngine.Random.Range(RandomGroundEffectNumMax / 2, RandomGroundEffectNumMax);
                for (int i = 0; i < num; i++)
                {
                    var cell = FindSpawnCell();
                    // Stopping early keeps the cells already chosen, and isReadyToSpawn is already
                    // set, so those cells still spawn on the next call.
                    if (cell == null)
                        return;

                    spawnCells.Add(cell);

                    ShowGroundSpawnEffect(cell);
                }
            }

        }

        private Cell FindSpawnCell()
        {
            Cell res;
            // Used as an indexed list of units, and no hostage means no cell.
            var targerDict = GuiController.Instance.FetchUnitsByTag("Hostage");
            if (targerDict == null || targerDict.Count == 0)
                return null;

            this.randomTargetUnit = targerDict[_rnd.Next(targerDict.Count)];
            if (this.randomTargetUnit == null)
                return null;
            if (this.randomTargetUnit.Cell == null)
                return null;

            var cellGrid = GuiController.Instance.CellGrid.Cells;
            // A candidate must be free, not a trap, of no cell type, in a normal position, not
            // held by a goal target and not already reserved. Its distance from the hostage must
            // lie between GroundEffectSpawnDistFrom and GroundEffectSpawnDistTo, which is 1 to 3
            // by default.
            var cannidates = GuiController.Instance.CellGrid.Cells.FindAll((Predicate<Cell>)delegate (Cell h)
            {
                return !h.GetComponent<Cell>().IsTaken && !h.GetComponent<Cell>().IsTrap
                && h.GetComponent<Cell>().cellType == CellType.None && h.GetComponent<Cell>().PosType == CellPosType.Normal
                && !h.GetComponent<Cell>().IsTakenByGoalTarget
                &&  (h.GetComponent<Cell>().GetDistance(randomTargetUnit.Cell) >= this.GroundEffectSpawnDistFrom)
                && (h.GetComponent<Cell>().GetDistance(randomTargetUnit.Cell) <= this.GroundEffectSpawnDistTo) 
                && !h.GetComponent<Cell>().IsAboutToSpawn;
            }
            );
            cannidates = cannidates.OrderBy(h => _rnd.Next()).ToList();
            if (cannidates == null)
            {
                return null;
            }
            if (cannidates.Count == 0)
            {
                return null;
            }
            int num = _rnd.Next(cannidates.Count);
            res = cannidates[num];

            // Reserving the cell makes later picks in the same loop skip it, until Spawn clears
            // the flag.
            res.IsAboutToSpawn = true;


            return res;
        }

        private void ShowGroundSpawnEffect(Cell c)
        {
            if (c == null)
                return;

            if (c.cellType != CellType.None)
                return;
            var unitLocation = c.transform.position;

            // Flagged before the prefab check, so the cell is marked even when no warning effect
            // is shown.
            c.IsGroundSpawn = true;

            if (this.GroundSpawnEffectPrefab == null)
                return;

            Vector3 spawnGroundPos = unitLocation + this.groundSpawnEffectOffset;
            GameObject groundType = UnityEngine.Object.Instantiate<GameObject>(this.GroundSpawnEffectPrefab, spawnGroundPos, Quaternion.identity);
            // Moving the effect to its own position changes nothing and serves as a 4-second
            // timer, after which the death spawn effect plays at that spot.
            groundType.transform.DOMove(spawnGroundPos, this.boneSpawnEffectTime, false)
                .OnComplete(delegate
                {
                    GuiController.Instance.ShowDeathSpawnEffect(spawnGroundPos);
                });

            groundType.SetActive(true);

            groundSpawnEffects.Add(groundType);
        }

        private void HideGroundSpawnEffect()
        {
            if (groundSpawnEffects.Count == 0)
                return;

            for (int i = 0; i < groundSpawnEffects.Count; i++)
            {
                Destroy(groundSpawnEffects[i]);
            }
            groundSpawnEffects.Clear();

        }


        public void Spawn()
        {
            if (spawnCells == null)
                return;
            if (spawnCells.Count == 0)
                return;

            // Picked on the first call only, then reused for every later spawn of this component.
            if (groundEffectPrefab == null)
            {
                groundEffectPrefab = RandomPickGroundEffectPrefab(UnitPrefabs);
            }

            for (int i = 0; i < spawnCells.Count; i++)
            {
                GameObject groundTypeRe = Instantiate(groundEffectPrefab);
                Pixelplacement.Singleton<GameManager>.Instance.Traps.Add(groundTypeRe);

                spawnCells[i].IsGroundSpawn = false;
                spawnCells[i].IsAboutToSpawn = false;


                if (UnitPrefabs == null || UnitPrefabs.Count == 0)
                    return;

                // A Fire prefab is left where Instantiate put it and the fire effect is shown for
                // the cell, while any other prefab is moved onto the cell before ShowGroundEffect.
                if (groundEffectPrefab.name.Contains("Fire"))
                {
                    GuiController.Instance.ShowBurnFireEffectByCell(spawnCells[i]);
                }
                else
                {
                    groundTypeRe.transform.position = spawnCells[i].transform.position + new Vector3(0, 0, 0);
                    GuiController.Instance.ShowGroundEffect(groundTypeRe, spawnCells[i]);
                }
            }

            // The warnings are destroyed only after the loop over the cells has finished.
            HideGroundSpawnEffect();

        }


        private GameObject RandomPickGroundEffectPrefab(List<GameObject> groundEffectPrefabs)
        {
            if (groundEffectPrefabs == null || groundEffectPrefabs.Count == 0)
                return null;

            // Nulls are removed before the random pick, and Random.Range(0, count) with ints never
            // returns count.
            groundEffectPrefabs = groundEffectPrefabs.Where(item => item != null).ToList<GameObject>();

            return groundEffectPrefabs[UnityEngine.Random.Range(0, groundEffectPrefabs.Count())];
        }
    }
}
