/*
 * Enemy soul whose buff heals the other enemies. AppplyBuff fetches all enemies from the
 * GuiController and plays this unit's Attack01 once. It then gives each other living enemy below
 * its TotalHitPoints healFactor hit points, with a heal effect and floating text.
 */
using DG.Tweening;
using Pixelplacement;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class HealSoulEnemey : SoulEnemy
    {
        

        public int healFactor = 1;
        public override void AppplyBuff()
        {
            try
            {
                //Enemy Units healing
                List<MyUnit> myUnits = Singleton<GuiController>.Instance.FetchAllEnemeies(false);
                if (myUnits != null)
                {
                    if (myUnits.Count > 0)
                    {
                        MyUnit myUnit = GetComponent<MyUnit>();
                        if (myUnit != null) { myUnit.TriggerAnimation("Attack01"); }
                        // Each call heals by the full healFactor. With healFactor 1, a unit at 7
                        // of 10 reaches 8, and one already at 10 is skipped.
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
                            if (myUnit1.CurrentHitPoints < myUnit1.TotalHitPoints)
                            {
                                myUnit1.CurrentHitPoints += healFactor;
                                myUnit1.UpdateStatus();
                                Singleton<GuiController>.Instance.ShowEnemyHealEffect(myUnit1);
                                Singleton<GuiController>.Instance.ShowFloatingText(string.Format("+{0}", healFactor), Constant.NORMAL_FLOATING_TEXT_COLOR, myUnit1);
                            }
                        }
                    }
                }

            }
            catch (System.Exception e)
            {
                // Any exception from the fetch or the healing ends the pass, with only its message
                // logged.
                Debug.Log(e.Message);
            }
        }
    }
}
