/*
 * Enemy soul that grants +1 maximum and current hit points to the other living enemies while it
 * lives and removes them on death. AppplyBuff raises TotalHitPoints and CurrentHitPoints together
 * and sets Is1HPAdded. The destroyed handler, hooked in Start, lowers both for flagged units and
 * kills any unit the loss leaves at 0 or below.
 */
using DG.Tweening;
using Pixelplacement;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class HealSoulEnemy1HP : SoulEnemy
    {
        private int healFactor = 1;

        private void Start()
        {
            var myUnit = GetComponent<MyUnit>();
            myUnit.UnitDestroyed += HealSoulEnemy1HP_UnitDestroyed;
        }

        private void HealSoulEnemy1HP_UnitDestroyed(object sender, AttackEventArgs e)
        {
            List<MyUnit> myUnits = Singleton<GuiController>.Instance.FetchAllEnemeies(false);
            if (myUnits != null)
            {
                if (myUnits.Count > 0)
                {
                    // The animation plays once per death, as long as the enemy list is non-empty.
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
                        // Removing the bonus can kill. A flagged unit at 1 of 4 falls to 0 of 3,
                        // shows "-1" in red and goes through KillByTrap.
                        if (myUnit1.Is1HPAdded)
                        {
                            myUnit1.Is1HPAdded = false;
                            myUnit1.CurrentHitPoints -= healFactor;
                            myUnit1.TotalHitPoints -= healFactor;
                            myUnit1.UpdateStatus();
                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0}", healFactor), Color.red, myUnit1);

                            if (myUnit1.CurrentHitPoints <= 0)
                            {
                                myUnit1.KillByTrap();
                            }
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
                        // The flag on the unit prevents stacking: 3 of 3 becomes 4 of 4 on the
                        // first call and stays there.
                        if (!myUnit.Is1HPAdded)
                        {
                            myUnit.Is1HPAdded = true;
                            myUnit.TotalHitPoints += healFactor;
                            myUnit.CurrentHitPoints += healFactor;
                            myUnit.UpdateStatus();
                            Singleton<GuiController>.Instance.ShowEnemyHealEffect(myUnit);
                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("+{0} HP", healFactor), Color.green, myUnit);

                        }
                    }
                }
            }
        }
    }
}
