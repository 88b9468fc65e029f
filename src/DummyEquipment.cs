/*
 * Holds inspector-set values for one item: maximum and current hit points, attack, defense, move,
 * one magic and one relic. It has no behaviour of its own.
 */
using ELVABEX;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;



public class DummyEquipment: MonoBehaviour
{
    [Tooltip("Item's HP max amount")]
    public int hitPointMaxAmount;
    [Tooltip("Item's HP amount")]
    public int hitPointAmount;
    [Tooltip("Item's attack amount")]
    public int attackAmount;
    [Tooltip("Item's defense amount")]
    public int defenseAmount;
    [Tooltip("Item's move amount")]
    public int moveAmount;
    [Tooltip("magic1")]
    public MagicEnum magic1;
    [Tooltip("Relic")]
    public RelicEnum relic1;
}
