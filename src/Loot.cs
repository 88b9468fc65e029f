/*
 * Applies a pickup to a unit. If the unit is a MyUnit, it adds RefillHealth and RefillLuck, clamps
 * both to the unit's totals, shows a floating "+n" for each value that rose, then updates the
 * unit's status. Other unit types are ignored.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
    public int RefillHealth;
    public int RefillLuck;
    public void Apply(Unit unit)
    {
        var myUnit = unit as MyUnit;
        if (myUnit == null)
        {
            return;
        }
        var oldCurrentHitPoints = myUnit.CurrentHitPoints;
        // Refill hit points
        var oldLuckHitPoints = myUnit.LuckHitPoints;
        myUnit.CurrentHitPoints += RefillHealth;
        myUnit.LuckHitPoints += RefillLuck;
        // Clamping happens before the gain is measured, so the text shows the real increase. With
        // 8 of 10 hit points and RefillHealth 5, the value goes to 13, is clamped to 10, and "+2"
        // is shown.
        myUnit.CurrentHitPoints = Mathf.Clamp(myUnit.CurrentHitPoints, 0, myUnit.TotalHitPoints);
        myUnit.LuckHitPoints = Mathf.Clamp(myUnit.LuckHitPoints, 0, myUnit.TotalLuckHitPoints);
        // Show floating text
        if (myUnit.CurrentHitPoints > oldCurrentHitPoints)
        {
            var refillHitPoints = myUnit.CurrentHitPoints - oldCurrentHitPoints;
            Pixelplacement.Singleton<GuiController>.Instance.ShowFloatingText("+" + refillHitPoints.ToString(), ELVABEX.Constant.NORMAL_FLOATING_TEXT_COLOR, myUnit, 0);
        }
        if (myUnit.LuckHitPoints > oldLuckHitPoints)
        {
            var refillLuckHitPoints = myUnit.LuckHitPoints - oldLuckHitPoints;
            Pixelplacement.Singleton<GuiController>.Instance.ShowFloatingText("+" + refillLuckHitPoints.ToString(), ELVABEX.Constant.BLOCK_FLOATING_TEXT_COLOR, myUnit, 0);
        }
        myUnit.UpdateStatus();
    }
}
