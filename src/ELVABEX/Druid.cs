/*
 * Declares a hero type that adds nothing to Hero.
 */
using UnityEngine;
using Pixelplacement;
using UnityEngine.UI;

namespace ELVABEX
{
    public class Druid : Hero
    {
        // 德鲁伊英雄类 - 继承自基础英雄类
    }
}
