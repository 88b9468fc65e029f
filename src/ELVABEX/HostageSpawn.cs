/*
 * Fills the grid with hostage units at the start of a level, up to SpawnThreshHold in total. Start
 * reads the grid and units parent, hooks turn and hero-action events whose handlers are empty,
 * caps HighPriorityHostageTo by the number of levels played and calls Spawn. Spawn counts the
 * hostages already present and reserves one cell per missing hostage through FindSpawnCell. On
 * each reserved cell it then creates a prefab from RandomPickHostagePrefab or, if the cell is
 * taken, hurts the unit there. The IsAboutToSpawn flag stops FindSpawnCell from returning a cell
 * twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace ELVABEX
{
    public class HostageSpawn : MonoBehaviour
    {
        /// <summary>
        /// This one System.Random serves target choice and cell shuffling. Prefab choice uses
        /// UnityEngine.Random instead.
        /// </summary>
        System.Random _rnd = new System.Random();
        private Vector3 boneSpawnEffectOffset = new Vector3(0, 1f, 0);
        private Vector3 boneSpawnEffectScale = new Vector3(2f, 2f, 2f);
        private float boneSpawnEffectTime = 4f;
        private Transform unitsParent;
        public List<GameObject> MinorHostagePrefabs;
        public List<GameObject> EliteHostagePrefabs;
        /// <summary>
        /// Range attributes limit the inspector values to 0 through 10, and Start can lower
        /// HighPriorityHostageTo further.
        /// </summary>
        [Range(0, 10)]
        public int HighPriorityHostageFrom;
        [Range(0, 10)]
        public int HighPriorityHostageTo = 3;
        List<Cell> cells;
        public int PlayerNumber;
        [HideInInspector]
        public int SpawnSpeed;

        [HideInInspector]
        public bool EnableSpawn = true;
        private Vector3 effectOffset = new Vector3(0, 0, 0);
        private float spawnEffectTime = 2f;
        /// <summary>
        /// Hit points taken from a unit standing on a reserved cell when a hostage cannot spawn
        /// there.
        /// </summary>
        int blockEnemeyDamage = 1;

        GameObject BoneSpawnEffectPrefab;

        /// <summary>
        /// Target total of hostages on the grid; Spawn only adds the shortfall.
        /// </summary>
        [HideInInspector]
        public int SpawnThreshHold = 7;
        int hostageUnitsCount;
        private float elapsed;
        private CellGrid cellGrid;
        bool isReadyToSpawn;
        Unit randomTargetUnit;

        /// <summary>
        /// Grid distance band around a random living player in which hostages may appear, inclusive
        /// at both ends.
        /// </summary>
        public int HostageSpawnDistFrom = 4;
        public int HostageSpawnDistTo = 7;
        private List<GameObject> boneSpawnEffects = new List<GameObject>();

        private void Start()
        {
            // Without the GuiController or its UnitsParent, Start stops early, so no events are
            // hooked and nothing is spawned.
            if (GuiController.Instance == null)
            {
                Debug.LogWarning("GuiController.Instance is null. Ensure GuiController is initialized.");
                return;
            }

            unitsParent = GuiController.Instance.UnitsParent;
            if (unitsParent == null)
            {
                Debug.LogWarning("GuiController.Instance.UnitsParent is null. Ensure UnitsParent is assigned in GuiController.");
                return;
            }

            cellGrid = GuiController.Instance.CellGrid;
            if (cellGrid != null)
            {
                GuiController.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            }

            InputManager.Instance.HeroActionFinished += Instance_HeroActionFinished;

            // Example: with the default of 3 and 2 levels played, HighPriorityHostageTo becomes 2.
            // With 5 levels played it stays 3.
            int numOfLevelPlayed = GameManager.Instance.FetchNumOfPlayedLevel();
            // Check if numOfLevelPlayed is less than HighPrioprity
            if (numOfLevelPlayed <= HighPriorityHostageTo)
            {
                HighPriorityHostageTo = numOfLevelPlayed;
            }

            Spawn();
        }

        #region EventHandlers

        private void CellGrid_TurnEnded(object sender, System.EventArgs e)
        {
        }

        private void Instance_HeroActionFinished(object sender, System.EventArgs e)
        {
        }

        private void PreSpawn()
        {
        }

        #endregion

        #region Events

        private void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {
        }

        #endregion

        Cell FindSpawnCell()
        {
            Debug.Log($"[HostageSpawn] FindSpawnCell called. HostageSpawnDistFrom: {HostageSpawnDistFrom}, HostageSpawnDistTo: {HostageSpawnDistTo}");
            List<Cell> cells;

            // If there are no living players, or the chosen player has no Unit or no cell, the
            // search returns null, which ends Spawn's reservation loop.
            List<MyUnit> players = GuiController.Instance.FetchAlivePlayers();
            if (players == null || players.Count == 0)
                return null;

            // Each call picks a new target, so the cells of one Spawn can cluster around different
            // players.
            randomTargetUnit = players[_rnd.Next(players.Count)].GetComponent<Unit>();
            if (randomTargetUnit == null)
                return null;

            if (randomTargetUnit.Cell == null)
                return null;

            // List all empty cells currently on the grid
            cells = GuiController.Instance.CellGrid.Cells.FindAll(h => !h.GetComponent<Cell>().IsTaken 
            && !h.GetComponent<Cell>().IsTrap 
            && (h.GetComponent<Cell>().cellType != CellType.OnLava && h.GetComponent<Cell>().cellType != CellType.OnFire)
            && !h.GetComponent<Cell>().IsTakenByGoalTarget
            && h.GetComponent<Cell>().GetDistance(randomTargetUnit.Cell) >= HostageSpawnDistFrom
            && h.GetComponent<Cell>().GetDistance(randomTargetUnit.Cell) <= HostageSpawnDistTo
            && !h.GetComponent<Cell>().IsAboutToSpawn
            );

            Debug.Log($"可用人质生成格子数量: {cells.Count}");

            // If nothing lies in the band and the lower bound is above 1, the search repeats with
            // the lower bound set to 1 and the same upper bound. For example, 4 to 7 widens to 1
            // to 7.
            if (cells.Count == 0 && HostageSpawnDistFrom > 1)
            {
                cells = GuiController.Instance.CellGrid.Cells.FindAll(h => !h.GetComponent<Cell>().IsTaken 
                && !h.GetComponent<Cell>().IsTrap 
                && (h.GetComponent<Cell>().cellType != CellType.OnLava && h.GetComponent<Cell>().cellType != CellType.OnFire)
                && !h.GetComponent<Cell>().IsTakenByGoalTarget
                && h.GetComponent<Cell>().GetDistance(randomTargetUnit.Cell) >= 1
                && h.GetComponent<Cell>().GetDistance(randomTargetUnit.Cell) <= HostageSpawnDistTo
                && !h.GetComponent<Cell>().IsAboutToSpawn
                );
            }

            // The shuffle and the random index together still pick one cell uniformly from those
            // that qualify.
            cells = cells.OrderBy(h => _rnd.Next()).ToList();
            if (cells == null)
                return null;

            if (cells.Count == 0)
                return null;

            int random = _rnd.Next(cells.Count);
            Cell cell = cells[random];
            // Reserving the cell here makes the next FindSpawnCell call in the same Spawn skip it,
            // so no cell gets two hostages.
            cell.IsAboutToSpawn = true;
            return cell;
        }

        /// <summary>
        /// Flags the cell with IsUnitSpawn and, when BoneSpawnEffectPrefab is set, places a scaled
        /// effect above it.
        /// </summary>
        void ShowBoneSpawnEffect(Cell c)
        {
            if (c == null)
                return;
            Vector3 spawnPos = c.transform.position;
            c.IsUnitSpawn = true;
            if (BoneSpawnEffectPrefab == null)
                return;
            Vector3 spawnBonePos = spawnPos + boneSpawnEffectOffset;
            var obj = Instantiate(BoneSpawnEffectPrefab, spawnBonePos, Quaternion.identity);
            obj.transform.localScale = boneSpawnEffectScale;
            // The tween moves the effect to the spot it already occupies, so it only acts as a
            // four-second delay before GuiController shows the death spawn effect there.
            obj.transform.DOMove(spawnBonePos, boneSpawnEffectTime).
            OnComplete(() => GuiController.Instance.
                ShowDeathSpawnEffect(spawnBonePos));
            obj.SetActive(true);
            boneSpawnEffects.Add(obj);
        }

        /// <summary>
        /// Destroys every tracked bone effect and empties the list; Spawn calls it after its spawn
        /// pass.
        /// </summary>
        void HideBoneSpawnEffect()
        {
            if (boneSpawnEffects.Count == 0)
                return;
            for (int i = 0; i < boneSpawnEffects.Count; i++)
            {
                Destroy(boneSpawnEffects[i]);
            }
            boneSpawnEffects.Clear();
        }

        public void Spawn()
        {
            Debug.Log($"[HostageSpawn] Spawn called. HostageCount: {hostageUnitsCount}, SpawnThreshHold: {SpawnThreshHold}");
            cells = new List<Cell>();
            // The count comes from units tagged Hostage and is read after the log line above, so
            // that line shows the previous call's count.
            hostageUnitsCount = GuiController.Instance.FetchUnitsByTag("Hostage").Count;
            // Example: a threshold of 7 with 4 hostages asks for 3 cells. With exactly 7, the loop
            // runs zero times and Spawn returns on the empty list.
            if (SpawnThreshHold < hostageUnitsCount)
            {
                Debug.Log("[HostageSpawn] Hostage count exceeds threshold, aborting spawn.");
                return;
            }
            for (int i = 0; i < SpawnThreshHold - hostageUnitsCount; i++)
            {
                Cell cell = FindSpawnCell();
                // Stops on the first failure; the cells already reserved are still spawned on
                // below.
                if (cell == null)
                {
                    Debug.LogWarning("[HostageSpawn] No available cell found for hostage spawn.");
                    break;
                }
                cells.Add(cell);
            }
            Debug.Log($"[HostageSpawn] Cells to spawn: {cells.Count}");

            if (cells == null) return;

            if (cells.Count == 0)
                return;

            for (int hostage_index = 0; hostage_index < cells.Count; hostage_index++)
            {
                // A reserved cell that is taken by the time of this pass gets no hostage. A MyUnit
                // on it shows a blocked message, jumps and loses blockEnemeyDamage hit points.
                // Dark energy drops by 5 and the reservation flags are cleared.
                if (cells[hostage_index].IsTaken)
                {
                    if (cells[hostage_index].UnitOnCell != null)
                    {
                        var unitOnCell = cells[hostage_index].UnitOnCell.GetComponent<MyUnit>();
                        if (unitOnCell != null)
                        {
                            GuiController.Instance.ShowFloatingText("Spawn Blocked", Color.white, unitOnCell);
                            unitOnCell.TriggerAnimation("Jump");
                            unitOnCell.CurrentHitPoints -= blockEnemeyDamage;
                            unitOnCell.UpdateStatus(0);
                            GuiController.Instance.ShowFloatingText($"-{blockEnemeyDamage}", Color.red, unitOnCell, 0.5f);

                            // Death handling runs only when the hit points equal zero after the
                            // subtraction. It plays the die animation and effects, hides the unit
                            // and calls KillByTrap, and also Die for a Hero.
                            if (unitOnCell.CurrentHitPoints == 0)
                            {
                                var hero = unitOnCell.GetComponent<Hero>();
                                if (hero != null)
                                {
                                    hero.Die();
                                }
                                unitOnCell.TriggerAnimation("Die");
                                GuiController.Instance.ShowBloodAndBoneExplosionEffect(unitOnCell.transform.position);
                                GuiController.Instance.ShowSkeletonSpawnEffect(unitOnCell.transform.position);
                                unitOnCell.gameObject.SetActive(false);
                                unitOnCell.KillByTrap();
                            }
                        }
                    }
                    HudManager.Instance.ReduceDarkEnergy(5);
                    cells[hostage_index].IsAboutToSpawn = false;
                    cells[hostage_index].IsUnitSpawn = false;
                    continue;
                }

                GameObject unitObj = Instantiate(RandomPickHostagePrefab(), cells[hostage_index].transform.position, Quaternion.Euler(new Vector3(0f, 90f, 0f)));
                unitObj.transform.position = cells[hostage_index].transform.position + new Vector3(0f, 0f, 0f);
                // Each hostage belongs to this spawner's PlayerNumber and is given its cell before
                // Initialize runs.
                unitObj.GetComponent<Unit>().PlayerNumber = this.PlayerNumber;
                // Assign the cell under item to the unit
                unitObj.GetComponent<Unit>().Cell = cells[hostage_index].GetComponent<Cell>();
                // Initialize the buffs and stats of the unit
                unitObj.GetComponent<Unit>().Initialize();

                // Mark the action and movement as finished
                unitObj.GetComponent<Unit>().FinishAction();
                unitObj.GetComponent<Unit>().FinishMove();
                unitObj.GetComponent<Unit>().IsJustSpawned = true;
                var animator = unitObj.GetComponentInChildren<Animator>();
                if (animator != null)
                {
                    try
                    {
                        // Robust animator trigger execution - Check parameter existence before calling SetTrigger
                        // to prevent Parameter does not exist error
                        bool hasClimbParameter = false;
                        // The animator's parameters are searched first for ClimbOutGround, then
                        // for the numbered variants in order, and the first one found is
                        // triggered. If none is found, only a warning is logged.
                        foreach (var param in animator.parameters)
                        {
                            if (param.name == "ClimbOutGround")
                            {
                                hasClimbParameter = true;
                                break;
                            }
                        }
                        
                        if (hasClimbParameter)
                        {
                            animator.SetTrigger("ClimbOutGround");
                        }
                        else
                        {
                            // Try to find other climb animations
                            string[] climbTriggers = { "ClimbOutGround1", "ClimbOutGround2", "ClimbOutGround3" };
                            bool foundTrigger = false;
                            foreach (var trigger in climbTriggers)
                            {
                                foreach (var param in animator.parameters)
                                {
                                    if (param.name == trigger)
                                    {
                                        animator.SetTrigger(trigger);
                                        foundTrigger = true;
                                        break;
                                    }
                                }
                                if (foundTrigger) break;
                            }
                            
                            if (!foundTrigger)
                            {
                                Debug.LogWarning($"[HostageSpawn] Animator on {unitObj.name} does not have ClimbOutGround parameter or variants. Skipping animation trigger.");
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogWarning($"[HostageSpawn] Error setting ClimbOutGround trigger on {unitObj.name}: {e.Message}");
                    }
                }

                // Registration with the grid and the cell flags matches HeroSpawn, so later
                // searches treat the cell as taken.
                cellGrid.AddUnit(unitObj.transform);
                cellGrid.Units.Add(unitObj.GetComponent<Unit>());
                unitObj.transform.parent = unitsParent;
                cells[hostage_index].IsTaken = true;
                cells[hostage_index].UnitOnCell = unitObj;
                cells[hostage_index].IsAboutToSpawn = false;
                cells[hostage_index].IsUnitSpawn = false;
                var unit = unitObj.GetComponent<Unit>();
                cells[hostage_index].UnitOnCell = unit.gameObject;

            }

            // Clears the bone effects placed by ShowBoneSpawnEffect. Spawn returns before this
            // line when no cell was reserved.
            HideBoneSpawnEffect();
        }

        GameObject RandomPickHostagePrefab()
        {
            // Null entries are removed from both lists on each call, and the fields keep the
            // filtered lists. The list picked from must still hold a prefab, because
            // Random.Range(0, 0) gives index 0.
            MinorHostagePrefabs = MinorHostagePrefabs.Where(item => item != null).ToList();
            EliteHostagePrefabs = EliteHostagePrefabs.Where(item => item != null).ToList();
            switch (GameManager.Instance.LevelType)
            {
                case LevelType.MinorEnemy:
                    // Random.value lies between 0 and 1, so a value below 0.8 picks a minor prefab
                    // about four times in five. Random.Range with int bounds excludes the upper
                    // bound.
                    if (UnityEngine.Random.value < 0.8f)   // 80% chance
                        return MinorHostagePrefabs[UnityEngine.Random.Range(0, MinorHostagePrefabs.Count)];
                    else
                        return EliteHostagePrefabs[UnityEngine.Random.Range(0, EliteHostagePrefabs.Count)];

                // Elite levels reverse the weights and pick elite prefabs about four times in
                // five.
                case LevelType.EliteEnemy:
                    if (UnityEngine.Random.value < 0.8f)   // 80% chance
                        return EliteHostagePrefabs[UnityEngine.Random.Range(0, EliteHostagePrefabs.Count)];
                    else
                        return MinorHostagePrefabs[UnityEngine.Random.Range(0, MinorHostagePrefabs.Count)];

                // Treasure and Boss levels split evenly between the two lists.
                case LevelType.Treasure:
                    if (UnityEngine.Random.value < 0.5f)  // 50% chance to pick elite element completely at random
                        return EliteHostagePrefabs[UnityEngine.Random.Range(0, EliteHostagePrefabs.Count)];
                    else
                        return MinorHostagePrefabs[UnityEngine.Random.Range(0, MinorHostagePrefabs.Count)];

                case LevelType.Boss:
                    if (UnityEngine.Random.value < 0.5f)  // 50% chance to pick elite element completely at random
                        return EliteHostagePrefabs[UnityEngine.Random.Range(0, EliteHostagePrefabs.Count)];
                    else
                        return MinorHostagePrefabs[UnityEngine.Random.Range(0, MinorHostagePrefabs.Count)];
            }

            // Any other level type falls back to a minor prefab.
            return MinorHostagePrefabs[UnityEngine.Random.Range(0, MinorHostagePrefabs.Count)];
        }
    }
}
