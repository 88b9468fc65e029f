/*
 * Enemy soul that grants +1 defence to the other living enemies while it lives and takes it back
 * on death. AppplyBuff raises DefenceFactor and TotalDefenceFactor and sets Is1DefenseAdded on
 * each unit. The destroyed handler, hooked in Start, plays Attack01 and reverses the change for
 * units still flagged, showing "-1" in red.
 */
using DG.Tweening;
using Pixelplacement;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class HealSoulEnemy1Defense : SoulEnemy
    {
        private int defenseFactor = 1;

        private void Start()
        {
            var myUnit = GetComponent<MyUnit>();
            myUnit.UnitDestroyed += HealSoulEnemy1Defense_UnitDestroyed;
        }

        private void HealSoulEnemy1Defense_UnitDestroyed(object sender, AttackEventArgs e)
        {
            List<MyUnit> myUnits = Singleton<GuiController>.Instance.FetchAllEnemeies(false);
            if (myUnits != null)
            {
                if (myUnits.Count > 0)
                {
                    // The animation plays whenever the enemy list is non-empty, even if no unit is
                    // flagged.
                    MyUnit myUnit = GetComponent<MyUnit>();
                    if (myUnit != null) { myUnit.TriggerAnimation("Attack01"); }

                    foreach (var myUnit1 in myUnits)
                    {
                        if (myUnit == myUnit1)
                        {
                            continue;
                        }
                        if (myUnit1.IsDead)
                        {
                            continue;
                        }
                        // Both values drop by defenseFactor and the flag clears, so DefenceFactor
                        // 2 returns to 1 and a later buff can apply again.
                        if (myUnit1.Is1DefenseAdded)
                        {
                            myUnit1.Is1DefenseAdded = false;
                            myUnit1.DefenceFactor -= defenseFactor;
                            myUnit1.TotalDefenceFactor -= defenseFactor;
                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0}", defenseFactor), Color.red, myUnit1);
                        }
                    }
                }
            }
        }

        public override void AppplyBuff()
        {
            //Enemy Units buffing
            List<MyUnit> myUnits = Singleton<GuiController>.Instance.FetchAllEnemeies(false);
            if (myUnits != null)
            {
                if (myUnits.Count > 0)
                {
                    foreach (var myUnit in myUnits)
                    {
                        // Skips this soul's own unit when the list contains it.
                        if (GetComponent<MyUnit>() == myUnit)
                        {
                            continue;
                        }
                        if (myUnit.IsDead)
                        {
                            continue;
                        }
                        // The flag keeps repeated calls from stacking: DefenceFactor 1 becomes 2
                        // once and stays 2.
                        if (!myUnit.Is1DefenseAdded)
                        {
                            myUnit.Is1DefenseAdded = true;
                            myUnit.TotalDefenceFactor += defenseFactor;
                            myUnit.DefenceFactor += defenseFactor;
                            Singleton<GuiController>.Instance.ShowEnemyHealEffect(myUnit);
                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("+{0} Defense", defenseFactor), Color.white, myUnit);
                        }
                    }
                }
            }
        }
    }
}
