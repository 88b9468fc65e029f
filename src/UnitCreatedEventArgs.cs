/*
 * Wraps a single Transform reference so it can travel as event data.
 */
using System;
using UnityEngine;

public class UnitCreatedEventArgs : EventArgs
{
    public Transform unit;

    public UnitCreatedEventArgs(Transform unit)
    {
        this.unit = unit;
    }
}
