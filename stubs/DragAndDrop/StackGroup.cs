// Stands in for the drag-and-drop inventory asset's StackGroup: a container whose StackCell
// children each hold at most one StackItem (a stack of `amount` pieces).
using UnityEngine;

public class StackGroup : MonoBehaviour
{
    public void AddItemFromPrefab(StackItem prefab, int amount)
    {
        if (prefab == null)
        {
            return;
        }
        foreach (StackCell cell in GetComponentsInChildren<StackCell>(true))
        {
            if (cell.GetStackItem() == null)
            {
                StackItem item = Instantiate(prefab);
                item.transform.SetParent(cell.transform, false);
                item.amount = amount;
                return;
            }
        }
    }

    public void RemoveItem(StackItem item, int amount)
    {
        Transform t = item != null ? item.transform : null;
        while (t != null && t != transform)
        {
            t = t.parent;
        }
        if (t == null)
        {
            return;
        }
        item.amount -= amount;
        if (item.amount <= 0)
        {
            // Taken out of its cell at once, so the cell is free before the end-of-frame destruction.
            item.transform.SetParent(null);
            Destroy(item.gameObject);
        }
    }

    public void RemoveItem(StackCell cell, int amount)
    {
        if (cell != null)
        {
            RemoveItem(cell.GetStackItem(), amount);
        }
    }

    public void RemoveItem(StackCell cell)
    {
        StackItem item = cell != null ? cell.GetStackItem() : null;
        if (item != null)
        {
            RemoveItem(item, item.amount);
        }
    }
}
