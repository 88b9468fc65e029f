/*
 * Makes collecting every GoldCoinsChest under this object the level goal. LateUpdate polls the
 * children each frame until at least one chest exists. It then counts the chests, marks the grid's
 * goal as incomplete and hooks each chest's collected event once. When the collect counter reaches
 * the chest count, the GuiController completes the goal.
 */
using Pixelplacement;
using System;
using UnityEngine;

namespace ELVABEX
{
    public class GoalTargets : MonoBehaviour
    {
        private GoldCoinsChest[] chests;
        private bool isChestReady;
        private int currentCollectNum;
        private int numOfTargets;

        void Start()
        {

        }

        private void Awake()
        {
        }

        /// <summary>
        /// LateUpdate is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void LateUpdate()
        {
            // Once set, the search and hooking never run again, so chests added later are not
            // counted.
            if (isChestReady)
            {
                return;
            }
            chests = GetComponentsInChildren<GoldCoinsChest>();
            if (chests == null)
            {
                return;
            }
            if(chests.Length == 0)
            {
                return;
            }

            numOfTargets = chests.Length;
            isChestReady = true;

            Singleton<GuiController>.Instance.CellGrid.IsGoalComplete = false;
            foreach(var chest in chests)
            {
                chest.OnChestCollected += C_OnChestCollected;
            }
        }

        private void C_OnChestCollected(object sender, EventArgs e)
        {
            currentCollectNum++;
            // The test is exact equality: with 3 chests, the third collected event completes the
            // goal.
            if(currentCollectNum == numOfTargets)
            {
                Singleton<GuiController>.Instance.CompleteGoal();
            }
        }

        void Update()
        {

        }
    }
}
