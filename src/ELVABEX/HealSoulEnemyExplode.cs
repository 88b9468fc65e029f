/*
 * Enemy soul that switches on EnableDeadExploded for the other living enemies while it lives and
 * switches it off when it dies. AppplyBuff sets the flag and shows the heal effect only on units
 * that lack it. The destroyed handler, hooked in Start, plays Attack01 and clears the flag on
 * every other living enemy that has it.
 */
using DG.Tweening;
using Pixelplacement;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class HealSoulEnemyExplode : SoulEnemy
    {
        private void Start()
        {
            var myUnit = GetComponent<MyUnit>();
            myUnit.UnitDestroyed += HealSoulEnemyExplode_UnitDestroyed;
        }

        private void HealSoulEnemyExplode_UnitDestroyed(object sender, AttackEventArgs e)
        {
            List<MyUnit> myUnits = Singleton<GuiController>.Instance.FetchAllEnemeies(false);
            if (myUnits != null)
            {
                if (myUnits.Count > 0)
                {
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
                        // Dead units keep whatever value they had; only living ones are cleared.
                        if (myUnit1.EnableDeadExploded)
                        {
                            myUnit1.EnableDeadExploded = false;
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
                        // Units already flagged get no second effect, so repeated calls show it
                        // once per unit.
                        if (!myUnit.EnableDeadExploded)
                        {
                            myUnit.EnableDeadExploded = true;
                            Singleton<GuiController>.Instance.ShowEnemyHealEffect(myUnit);
                        }
                    }
                }
            }
        }
    }
}
