// Stands in for the drag-and-drop inventory asset's StackCell: a slot of a StackGroup.
using UnityEngine;

public class StackCell : MonoBehaviour
{
    public StackItem GetStackItem()
    {
        return GetComponentInChildren<StackItem>(true);
    }
}
