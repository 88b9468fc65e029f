/*
 * Outlines this obstacle while a hero is selected and clears the outline when one is deselected.
 * In Start it subscribes to the selection events of each Hero in GuiController's list.
 */
using System;
using HighlightPlus;
using UnityEngine;

public class StoppableObstacle : MonoBehaviour
{
    public Vector3 OffsetUsedByCustomerObGenerator = new Vector3(0, -1.6f, 0);

    void Start()
    {
        // Only heroes in the list at Start are subscribed, so heroes added later never toggle the
        // highlight.
        foreach(var go in Pixelplacement.Singleton<GuiController>.Instance.Heros)
        {
            var hero = go.GetComponent<Hero>();
            if (hero != null)
            {
                hero.UnitSelected += Hero_UnitSelected;
                hero.UnitDeselected += H_UnitDeselected;
            }
          
        }
    }

    private void H_UnitDeselected(object sender, EventArgs e)
    {
        HighlightUnit(false);
    }

    private void Hero_UnitSelected(object sender, EventArgs e)
    {
        HighlightUnit(true);
    }
    protected void HighlightUnit(bool doShow)
    {
        // Unity's overloaded == makes this true once the object is destroyed, while handlers can
        // still fire, so it returns before touching components.
        if (this == null)
        {
            return;
        }
        var highlightEffect = GetComponent<HighlightEffect>();

        // Without a HighlightEffect on this object, the call does nothing.
        if (highlightEffect != null)
        {
            if (doShow)
            {
                highlightEffect.highlighted = true;
                highlightEffect.outline = 1f;
                highlightEffect.UpdateMaterialProperties(false);
            }
            else
            {
                highlightEffect.highlighted = false;
                highlightEffect.UpdateMaterialProperties(false);
            }
        }
    }
}
