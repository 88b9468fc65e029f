/*
 * Gives the dwarf hero level-based stat bonuses and writes each changed stat to elvabex.es3.
 */
using UnityEngine;
using Pixelplacement;
using UnityEngine.UI;

namespace ELVABEX
{
    public class Dwarf : Hero
    {
        public override void Initialize()
        {
            // The handler is attached before the base setup runs, so a LevelChanged raised during
            // that setup also reaches it.
            LevelChanged += Dwarf_LevelChanged;

            base.Initialize();
        }

        void Dwarf_LevelChanged(object sender, System.EventArgs e)
        {
            Debug.Log("Drawf: level get changed");

            // A missing DwarfLEVEL key counts as level 0.
            int currentLevel = 0;
            if (ES3.KeyExists("DwarfLEVEL", "elvabex.es3"))
            {
                currentLevel = ES3.Load<int>("DwarfLEVEL", "elvabex.es3");
            }

            // 避免重复执行升级逻辑
            if (currentLevel == Level) return;

            // Levels 2, 4 and 8 each add one hit point.
            if(Level == 2 || Level == 4 || Level == 8)
            {
                TotalHitPoints += 1;

                ES3.Save<int>("DwarfTotalHitPoints", TotalHitPoints, "elvabex.es3");
            }

            if(Level == 6)
            {
                // This is based on the total, not on current movement: TotalMovementPoints 3 gives
                // MovementPoints 4.
                MovementPoints = TotalMovementPoints + 1;

                ES3.Save<int>("DwarfMovementPoints", MovementPoints, "elvabex.es3");
            }
        }

    }
}
