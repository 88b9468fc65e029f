/*
 * Component whose empty Start adds no behaviour.
 */
using UnityEngine;

public class Slime : MonoBehaviour
{
    void Start()
    {
    }
}
