// Stands in for the drag-and-drop inventory asset's StackItem: an item that sits in a StackCell.
using UnityEngine;

public class StackItem : MonoBehaviour
{
    internal int amount = 1;
}
