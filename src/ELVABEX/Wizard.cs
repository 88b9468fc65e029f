/*
 * Sets up the Wizard hero. Initialize fixes its stats from its saved level before the base Hero
 * setup runs, and selecting it switches to the Wizard virtual camera. Stats are a base set
 * adjusted by a level table capped at level 9. The results are written back to the ES3 save file.
 */
using System;
using DG.Tweening;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class Wizard : Hero
    {
        public GameObject HealRangeEffect;
        private void Start()
        {
        }

        public override void Initialize()
        {
            // Removing before adding keeps a single handler when Initialize runs more than once.
            LevelChanged -= Wizard_LevelChanged;
            LevelChanged += Wizard_LevelChanged;
            // Runs before base.Initialize, so the stats are already set when the base setup runs.
            SetWizardByLevel();

            base.Initialize();
        }

        private void Wizard_LevelChanged(object sender, EventArgs e)
        {
            Debug.Log($"Wizard: level get changed");
        }

        private void SetWizardByLevel()
        {
            TotalHitPoints = 2;
            AttackFactor = 1;
            MovementPoints = 4;
            AttackRange = 14;
            DefenceFactor = 0;

            // The current Level is the fallback when no saved level exists.
            Level = ES3.Load<int>("WizardLEVEL", "elvabex.es3", Level);
            // Levels above 9 reuse the level 9 row: Level 12 gives 7 hit points, attack 3,
            // movement 5, range 15 and defence 1. Levels below 2 keep the base values set above.
            var lv = Level > 9 ? 9 : Level;
            switch (lv)
            {
                case 2:
                    TotalHitPoints = 3;
                    break;
                case 3:
                    TotalHitPoints = 3;
                    AttackFactor = 1;
                    break;
                case 4:
                    TotalHitPoints = 4;
                    AttackFactor = 1;
                    break;
                case 5:
                    TotalHitPoints = 4;
                    AttackFactor = 1;
                    break;
                case 6:
                    TotalHitPoints = 4;
                    AttackFactor = 2;
                    MovementPoints = 5;
                    break;
                case 7:
                    TotalHitPoints = 5;
                    AttackFactor = 2;
                    MovementPoints = 5;
                    break;
                case 8:
                    TotalHitPoints = 6;
                    AttackFactor = 2;
                    MovementPoints = 5;
                    break;
                case 9:
                    TotalHitPoints = 7;
                    AttackFactor = 3;
                    MovementPoints = 5;
                    AttackRange = 15;
                    DefenceFactor = 1;
                    break;
            }
            // The saved Level is the uncapped value. AttackRange is logged but not saved.
            ES3.Save("WizardLEVEL", Level, "elvabex.es3");
            ES3.Save("WizardTotalHitPoints", TotalHitPoints, "elvabex.es3");
            ES3.Save("WizardMovementPoints", MovementPoints, "elvabex.es3");
            ES3.Save("WizardAttackFactor", AttackFactor, "elvabex.es3");
            ES3.Save("WizardDefenseFactor", DefenceFactor, "elvabex.es3");
            Debug.Log($"[ES3] Save: Wizard " + $"Level={Level}, " + $"TotalHP={TotalHitPoints}, " + $"Move={MovementPoints}, " + $"Atk={AttackFactor}, " + $"Def={DefenceFactor}, " + $"Range={AttackRange}");
        }
        public override void OnUnitSelected()
        {
            // The camera switch happens before the base selection logic runs.
            Singleton<VirtualCameraManager>.Instance.SwitchCamera("Wizard");
            base.OnUnitSelected();
        }
    }
}
