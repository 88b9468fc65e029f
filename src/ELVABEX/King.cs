/*
 * A hero subclass that adds no behaviour of its own.
 */
using UnityEngine;

namespace ELVABEX
{
    public class King : Hero
    {
    }
}
