// Stands in for the drag-and-drop inventory asset's DadCell: the drag-and-drop cell (only `enabled` is used).
using UnityEngine;

public class DadCell : MonoBehaviour
{
}
