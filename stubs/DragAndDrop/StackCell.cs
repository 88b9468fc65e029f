// Stands in for the drag-and-drop inventory asset's StackCell: a slot of a StackGroup.
using UnityEngine;

public class StackCell : MonoBehaviour
{
    public StackItem GetStackItem()
    {
        return GetComponentInChildren<StackItem>(true);
    }

    // The player's drop of a dragged item on this cell: an empty cell takes it, a full one swaps
    // its item into the dragged item's cell. A cell whose DadCell is disabled takes no part.
    public bool DropItem(StackItem item)
    {
        StackCell from = item != null ? item.GetComponentInParent<StackCell>() : null;
        if (from == null || from == this || !Draggable(from) || !Draggable(this))
        {
            return false;
        }
        StackItem held = GetStackItem();
        if (held != null)
        {
            held.transform.SetParent(from.transform, false);
        }
        item.transform.SetParent(transform, false);
        return true;
    }

    static bool Draggable(StackCell cell)
    {
        DadCell dad = cell.GetComponent<DadCell>();
        return dad == null || dad.enabled;
    }
}
