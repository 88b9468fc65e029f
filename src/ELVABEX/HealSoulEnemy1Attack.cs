/*
 * Enemy soul that grants +1 attack to the other living enemies while it lives and withdraws it
 * when it dies. AppplyBuff raises both AttackFactor and TotalAttackFactor and sets Is1AttackAdded
 * on each unit. The destroyed handler, hooked in Start, plays Attack01 and undoes exactly that for
 * units still carrying the flag.
 */
using DG.Tweening;
using Pixelplacement;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class HealSoulEnemy1Attack : SoulEnemy
    {
        private int attackFactor = 1;

        /// <summary>
        /// Start expects a MyUnit on the same object. The death hook is what keeps the bonus from
        /// outliving this soul.
        /// </summary>
        private void Start()
        {
            var myUnit = GetComponent<MyUnit>();
            myUnit.UnitDestroyed += HealSoulEnemy1Attack_UnitDestroyed;
        }

        private void HealSoulEnemy1Attack_UnitDestroyed(object sender, AttackEventArgs e)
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
                        // Only units still flagged lose the point and the flag, e.g. AttackFactor
                        // 4 returns to 3. Dead units are skipped.
                        if (myUnit1.Is1AttackAdded)
                        {
                            myUnit1.Is1AttackAdded = false;
                            myUnit1.AttackFactor -= attackFactor;
                            myUnit1.TotalAttackFactor -= attackFactor;
                            myUnit1.ShowAttackOrDefendNum(true, myUnit1.AttackFactor);
                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0}", attackFactor), Color.red, myUnit1);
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
                        // Skips this soul's own unit when the enemy list contains it, so it never
                        // buffs itself.
                        if (GetComponent<MyUnit>() == myUnit)
                        {
                            continue;
                        }
                        if (myUnit.IsDead)
                        {
                            continue;
                        }
                        // The flag on the unit stops stacking. The first call takes AttackFactor 3
                        // to 4, and later calls leave it at 4.
                        if (!myUnit.Is1AttackAdded)
                        {
                            myUnit.Is1AttackAdded = true;
                            myUnit.TotalAttackFactor += attackFactor;
                            myUnit.AttackFactor += attackFactor;
                            // Refreshes the shown attack number with the new value.
                            myUnit.ShowAttackOrDefendNum(true, myUnit.AttackFactor);
                            Singleton<GuiController>.Instance.ShowEnemyHealEffect(myUnit);
                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("+{0} Attack", attackFactor), Color.white, myUnit);
                        }
                    }
                }
            }
        }
    }
}
