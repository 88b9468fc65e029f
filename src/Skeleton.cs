/*
 * Empty type that other code looks up with GetComponent.
 */
using UnityEngine;

public class Skeleton : MonoBehaviour
{
}
