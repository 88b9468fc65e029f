/*
 * Places the player's heroes on the grid when the FinishEquip event fires. Spawn creates each
 * prefab at a cell and sets its owner, cell and stats. It then marks its turn as used, plays the
 * climb-out animation and registers it with the CellGrid, the GuiController hero list and the
 * cell's flags. The turn and hero-action handlers are empty or call the empty PreSpawn.
 */
using System.Collections.Generic;
using TigerForge;
using UnityEngine;

namespace ELVABEX
{
    public class HeroSpawn : MonoBehaviour
    {
        private Vector3 boneSpawnEffectOffset = new Vector3(0, 1f, 0);
        private Vector3 boneSpawnEffectScale = new Vector3(2f, 2f, 2f);
        private float boneSpawnEffectTime = 4f;
        private Transform unitsParent;
        public List<GameObject> HeroPrefabs;
        public int PlayerNumber;
        [HideInInspector]
        public int SpawnSpeed;
        [HideInInspector]
        public bool EnableSpawn = true;
        private Vector3 effectOffset = new Vector3(0, 0, 0);
        private float elapsed;
        private CellGrid cellGrid;
        Unit randomTargetUnit;
        private List<GameObject> boneSpawnEffects = new List<GameObject>();

        private void Start()
        {
            unitsParent = GuiController.Instance.UnitsParent;
            cellGrid = GuiController.Instance.CellGrid;
            // Spawn runs once per FinishEquip event raised through the TigerForge EventManager, so
            // each raise adds another copy of every hero.
            EventManager.StartListening("FinishEquip", Spawn);
        }


        #region EventHandlers

        private void CellGrid_TurnEnded(object sender, System.EventArgs e)
        {
        }

        private void Instance_HeroActionFinished(object sender, System.EventArgs e)
        {
            PreSpawn();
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

        public void Spawn()
        {
            // index never changes in the loop, so every hero is placed on cells[2], and the grid
            // must hold at least three cells.
            int index = 2;

            List<Cell> cells = GuiController.Instance.CellGrid.Cells;

            for (int hero_index = 0; hero_index < HeroPrefabs.Count; hero_index++)
            {
                // Empty prefab slots are skipped without stopping the loop.
                if (HeroPrefabs[hero_index] == null)
                    continue;
                GameObject unitObj = Instantiate(HeroPrefabs[hero_index], cells[index].transform.position, Quaternion.Euler(new Vector3(0f, 90f, 0f)));
                unitObj.transform.position = cells[index].transform.position + new Vector3(0f, 0f, 0f);
                unitObj.GetComponent<Unit>().PlayerNumber = this.PlayerNumber;
                // Assign the cell under item to the unit
                unitObj.GetComponent<Unit>().Cell = cells[index].GetComponent<Cell>();
                // Initialize the buffs and stats of the unit
                unitObj.GetComponent<Unit>().Initialize();

                // Mark the action and movement as finished
                unitObj.GetComponent<Unit>().FinishAction();
                unitObj.GetComponent<Unit>().FinishMove();
                unitObj.GetComponent<Unit>().IsJustSpawned = true;
                var animator = unitObj.GetComponentInChildren<Animator>();
                if (animator != null)
                {
                    animator.SetTrigger("ClimbOutGround");
                }

                cellGrid.AddUnit(unitObj.transform);
                cellGrid.Units.Add(unitObj.GetComponent<Unit>());
                // Adding the unit to GuiController.Instance.Heros is what lets HeroAbilityDisplay
                // find it by name.
                GuiController.Instance.Heros.Add(unitObj);
                unitObj.transform.parent = unitsParent;
                // The cell is marked taken with the unit on it and its pending spawn flags are
                // cleared, so cell searches such as HostageSpawn's skip it.
                cells[index].IsTaken = true;
                cells[index].UnitOnCell = unitObj;
                cells[index].IsAboutToSpawn = false;
                cells[index].IsUnitSpawn = false;
                var unit = unitObj.GetComponent<Unit>();
                cells[index].UnitOnCell = unit.gameObject;
            }



        }
    }
}
