/*
 * Enemy soul that grants +1 movement to the other living enemies while it lives and takes it away
 * when it dies. AppplyBuff raises TotalMovementPoints and MovementPoints and sets Is1MoveAdded on
 * each unit. The destroyed handler, hooked in Start, plays Attack01 and lowers both for units
 * still flagged, showing "-1 Move".
 */
using DG.Tweening;
using Pixelplacement;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class HealSoulEnemy1Move : SoulEnemy
    {
        private int moveFactor = 1;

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
                    // The animation plays on this soul's unit, not on the units losing movement.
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
                        // Both values drop even if movement was already spent this turn, e.g. 2 of
                        // 4 becomes 1 of 3.
                        if (myUnit1.Is1MoveAdded)
                        {
                            myUnit1.Is1MoveAdded = false;
                            myUnit1.MovementPoints -= moveFactor;
                            myUnit1.TotalMovementPoints -= moveFactor;
                            myUnit1.UpdateStatus();

                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0} Move", moveFactor), Color.white, myUnit1);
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
                        // The flag stops stacking: 3 of 3 becomes 4 of 4 once, and later calls
                        // change nothing for that unit.
                        if (!myUnit.Is1MoveAdded)
                        {
                            myUnit.Is1MoveAdded = true;
                            myUnit.TotalMovementPoints += moveFactor;
                            myUnit.MovementPoints += moveFactor;
                            myUnit.UpdateStatus();
                            Singleton<GuiController>.Instance.ShowEnemyHealEffect(myUnit);
                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("+{0} Move", moveFactor), Color.red, myUnit);
                        }
                    }
                }
            }
        }
    }
}
