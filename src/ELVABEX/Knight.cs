/*
 * Sets the Knight's combat stats from its saved level and writes the resulting stats back to the
 * save file. Initialize does this before the base initialisation runs. Selecting the Knight also
 * switches to its own virtual camera before the base selection logic.
 */
using System;
using System.Collections.Generic;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class Knight : Hero
    {
        List<GameObject> igniteIndicatorList;
        List<GameObject> burstIndicatorList;
        List<GameObject> explosiveTrapIndicatorList;
        List<GameObject> oilBarrelIndicatorList;

        void Start()
        {
        }

        /// <summary>
        /// The handler is removed before it is added, so calling Initialize more than once leaves
        /// exactly one subscription.
        /// </summary>
        public override void Initialize()
        {
            LevelChanged -= Knight_LevelChanged;
            LevelChanged += Knight_LevelChanged;

            // Stats are set before base.Initialize, so anything the base does with TotalHitPoints
            // or MovementPoints already sees the levelled values.
            SetKnightByLevel();
            base.Initialize();
        }

        public override void OnUnitSelected()
        {
            Singleton<VirtualCameraManager>.Instance.SwitchCamera("Knight", null);
            base.OnUnitSelected();
        }

        private void Knight_LevelChanged(object sender, EventArgs e)
        {
            Debug.Log("Knight: level get changed");
        }
        private void SetKnightByLevel()
        {
            // These are the level-1 baseline values; any level without a case below, including 0
            // or negatives, keeps them.
            TotalHitPoints = 2;
            AttackFactor = 1;
            MovementPoints = 4;
            AttackRange = 2;
            DefenceFactor = 1;

            // The current Level is the fallback, so with no saved key the in-memory level is kept.
            Level = ES3.Load<int>("KnightLEVEL", "elvabex.es3", Level);
            // Levels above 9 use the level-9 stats, but Level itself is not clamped and is saved
            // unchanged; for example, a loaded 12 selects case 9 and 12 is written back.
            int maximumLevel = Level > 9 ? 9 : Level;

            // Each case sets every stat it changes in full rather than adding to the previous
            // level. For example, level 6 gives HP 4, Atk 3, Def 2, Move 5, with range staying at
            // 2 until level 9.
            switch (maximumLevel)
            {
                case 2:
                    TotalHitPoints = 3;
                    break;
                case 3:
                    TotalHitPoints = 3;
                    AttackFactor = 2;
                    break;
                case 4:
                    TotalHitPoints = 4;
                    DefenceFactor = 2;
                    AttackFactor = 2;
                    break;
                case 5:
                    TotalHitPoints = 4;
                    DefenceFactor = 2;
                    AttackFactor = 2;
                    break;
                case 6:
                    TotalHitPoints = 4;
                    DefenceFactor = 2;
                    AttackFactor = 3;
                    MovementPoints = 5;
                    break;
                case 7:
                    TotalHitPoints = 5;
                    DefenceFactor = 2;
                    AttackFactor = 3;
                    MovementPoints = 5;
                    break;
                case 8:
                    TotalHitPoints = 6;
                    DefenceFactor = 2;
                    AttackFactor = 3;
                    MovementPoints = 5;
                    break;
                case 9:
                    TotalHitPoints = 7;
                    AttackFactor = 3;
                    MovementPoints = 5;
                    AttackRange = 3;
                    DefenceFactor = 2;
                    break;
            }

            // Saved under fixed keys in elvabex.es3. AttackRange is logged but not saved.
            ES3.Save<int>("KnightLEVEL", Level, "elvabex.es3");

            ES3.Save<int>("KnightTotalHitPoints", TotalHitPoints, "elvabex.es3");
            ES3.Save<int>("KnightMovementPoints", MovementPoints, "elvabex.es3");
            ES3.Save<int>("KnightAttackFactor", AttackFactor, "elvabex.es3");
            ES3.Save<int>("KnightDefenseFactor", DefenceFactor, "elvabex.es3");

            Debug.Log("[ES3] Save: Knight "
                + $"Level={Level}, " + $"Exp={Experience}, "
                + $"TotalHP={TotalHitPoints}, " + $"Move={MovementPoints}, "
                + $"Atk={AttackFactor}, " + $"Def={DefenceFactor}, " + $"Range={AttackRange}");
        }
    }
}
