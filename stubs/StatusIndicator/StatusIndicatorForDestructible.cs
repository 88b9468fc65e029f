// Stands in for StatusIndicatorForDestructible (a destructible's status display): src only names it in a `using static`.
using UnityEngine;

public class StatusIndicatorForDestructible : MonoBehaviour
{
}
