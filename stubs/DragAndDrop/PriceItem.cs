// Stands in for the drag-and-drop inventory asset's PriceItem: an item's price display.
using UnityEngine;

public class PriceItem : MonoBehaviour
{
    public GameObject priceObject;
}
