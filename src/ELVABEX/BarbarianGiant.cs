/*
 * Sets up a barbarian hero whose stats come from a level table. Initialize hooks a level-change
 * log handler, loads the saved level, applies the matching stats and saves level and stats back,
 * all before calling base.Initialize. Selecting the unit switches the virtual camera to Barbarian
 * before the base selection runs.
 */
using UnityEngine;
using Pixelplacement;

namespace ELVABEX
{
	public class BarbarianGiant : Hero
  {
    //角色初始化
    public override void Initialize()
    {
      // Removing the handler before adding it keeps repeated Initialize calls from attaching it
      // more than once.
      LevelChanged -= Giant_LevelChanged;
      LevelChanged += Giant_LevelChanged;
      SetBarbarianByLevel();
      base.Initialize();
    }

    public override void OnUnitSelected()
    {
      Singleton<VirtualCameraManager>.Instance.SwitchCamera("Barbarian");
      base.OnUnitSelected();
    }

    private void Giant_LevelChanged(object sender, System.EventArgs e)
    {
      Debug.Log("Giant: level get changed");
    }

    //设置角色属性
    private void SetBarbarianByLevel()
    {
        TotalHitPoints = 3;
        AttackFactor = 2;
        MovementPoints = 4;
        AttackRange = 1;
        DefenceFactor = 0;
        // The stored level is used when one exists; otherwise the current Level is the default.
        Level = ES3.Load("BarbarianLEVEL", "elvabex.es3", Level);
        // Levels above 9 use the level 9 row, but Level itself is saved unclamped. For example,
        // level 12 gets 11 hit points, attack 4, movement 5, defence 1 and range 2, yet is stored
        // as 12. Level 1 or any level not in the table keeps the base values set above.
        int limitedLevel = Level > 9 ? 9 : Level;
        switch (limitedLevel)
        {
            case (2):
                TotalHitPoints = 4;
                break;
            case (3):
                TotalHitPoints = 5;
                AttackFactor = 3;
                break;
            case (4):
                TotalHitPoints = 6;
                AttackFactor = 3;
                break;
            case (5):
                TotalHitPoints = 7;
                AttackFactor = 3;
                break;
            case (6):
                TotalHitPoints = 8;
                DefenceFactor = 1;
                AttackFactor = 3;
                MovementPoints = 5;
                break;
            case (7):
                TotalHitPoints = 9;
                DefenceFactor = 1;
                AttackFactor = 4;
                MovementPoints = 5;
                break;
            case (8):
                TotalHitPoints = 10;
                DefenceFactor = 1;
                AttackFactor = 4;
                MovementPoints = 5;
                break;
            case (9):
                TotalHitPoints = 11;
                DefenceFactor = 1;
                MovementPoints = 5;
                AttackFactor = 4;
                AttackRange = 2;
                break;
        }

        ES3.Save("BarbarianLEVEL", Level,"elvabex.es3");
        ES3.Save("BarbarianTotalHitPoints", TotalHitPoints, "elvabex.es3");
        ES3.Save("BarbarianMovementPoints", MovementPoints, "elvabex.es3");
        ES3.Save("BarbarianAttackFactor", AttackFactor, "elvabex.es3");
        ES3.Save("BarbarianDefenseFactor", DefenceFactor, "elvabex.es3");

        Debug.Log("[ES3] Save: Barbarian " +
                  string.Format("Level={0}, ", Level) +
                  string.Format("Exp={0}, ", Experience) +
                  string.Format("TotalHP={0}, ", TotalHitPoints) +
                  string.Format("Move={0}, ", MovementPoints) +
                  string.Format("Atk={0}, ", AttackFactor) +
                  string.Format("Def={0}, ", DefenceFactor) +
                  string.Format("Range={0}", AttackRange));
    }
  }
}
