/*
 * Declares an empty plain C# class, not a MonoBehaviour, with no members.
 */
using UnityEngine;

public class Peasant
{
}
