/*
 * A Buff that adds a fixed number of action points to a unit in Apply and subtracts the same
 * number in Undo. For a unit with a Hero component, Apply also updates the hero's action buff icon
 * and shows floating text and a buff effect through GuiController, and Undo hides the icon.
 */
using UnityEngine;

class ActionPointBuff : Buff
{
    private int _actionPointFactor;
    /// <summary>
    /// The second parameter is stored as the action-point amount, whatever its name.
    /// </summary>
    public ActionPointBuff(int duration, int healingFactor)
    {
        _actionPointFactor = healingFactor;
        Duration = duration;

    }

    public int Duration { get; set; }
    public void Apply(Unit unit)
    {
        AddActionPoint(unit, _actionPointFactor);

        Hero curHero = unit.GetComponent<Hero>();

        // A zero Duration still grants the points but shows no GUI feedback.
        if(curHero != null && Duration != 0)
        {
            curHero.UpdateBuffIconDisplay(curHero.ActionBuffImgObj, _actionPointFactor);
            GuiController.Instance.ShowFloatingText($"+{_actionPointFactor} Action", Color.white, curHero);
            GuiController.Instance.ShowHeroBuffEffect(curHero);
        }
    }

    public void Undo(Unit unit)
    {
        unit.ActionPoints -= _actionPointFactor;

        Hero curHero = unit.GetComponent<Hero>();
        if (curHero == null)
            return;
        // The icon hides only when points are exactly back at the total. For example, with a total
        // of 3 and a +2 buff, points go to 5, and Undo brings them back to 3, which hides the
        // icon.
        if (curHero.ActionPoints == curHero.TotalActionPoints
            && curHero.ActionBuffImgObj != null)
            curHero.ActionBuffImgObj.gameObject.SetActive(false);
    }
    public Buff Clone()
    {
        return new ActionPointBuff(Duration, _actionPointFactor);
    }

    private void AddActionPoint(Unit unit, int amount)
    {
        unit.ActionPoints += _actionPointFactor;
    }

}
