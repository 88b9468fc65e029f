using System.Collections.Generic;
using ELVABEX;
using MEC;
using Pixelplacement;
using TigerForge;
using UnityEngine;

/// <summary>
/// The pre-battle equip screen: the bag of collected items and, under PlayerUI, each hero's
/// equipment. Its start button hands the carried spells and relics to the heroes and starts the
/// level.
/// </summary>
public class InventoryCanvas : MonoBehaviour
{
    public StackGroup Inventory;

    /// <summary>
    /// The saved inventory is loaded first, so an item added before the screen was ever shown is
    /// not lost when the bag is saved.
    /// </summary>
    public void AddItem(Reward reward)
    {
        if (reward == null || reward.Item == null || Inventory == null)
        {
            return;
        }
        var saveLoad = GetComponent<SaveLoad>();
        if (saveLoad != null && !saveLoad.IsLoaded)
        {
            saveLoad.Load();
        }
        Inventory.AddItemFromPrefab(reward.Item, 1);
    }

    /// <summary>
    /// Start button: saves what each hero carries, starts the level build ("FinishEquip", which
    /// spawns the heroes), then gives the heroes what they carry and starts the battle. The new
    /// heroes clear their spells, relics and buffs in their Start, so that waits a frame.
    /// </summary>
    public void StartBattle()
    {
        var saveLoad = GetComponent<SaveLoad>();
        if (saveLoad != null)
        {
            saveLoad.Save();
        }
        EventManager.EmitEvent("FinishEquip");
        Timing.RunCoroutine(EquipAndStartGame().CancelWith(gameObject));
    }

    private IEnumerator<float> EquipAndStartGame()
    {
        yield return Timing.WaitForOneFrame;
        EquipHeroes();
        Singleton<GuiController>.Instance.StartGame();
    }

    /// <summary>
    /// Every spell and relic in a hero's equipment is assigned in turn; each assignment adds to
    /// the hero's flags, so all of them stay usable.
    /// </summary>
    private void EquipHeroes()
    {
        var playerUI = GetComponentInChildren<PlayerUI>(true);
        if (playerUI == null)
        {
            return;
        }
        foreach (var unit in Singleton<GuiController>.Instance.FetchAllHeroes())
        {
            var hero = unit as Hero;
            var equipment = FetchEquipment(playerUI, hero);
            if (equipment == null)
            {
                continue;
            }
            foreach (var stackCell in equipment.GetComponentsInChildren<StackCell>(true))
            {
                var stackItem = stackCell.GetStackItem();
                var dummyEquipment = stackItem != null ? stackItem.GetComponent<DummyEquipment>() : null;
                if (dummyEquipment == null)
                {
                    continue;
                }
                if (dummyEquipment.magic1 != MagicEnum.DEFAULT)
                {
                    hero.Magic1 = dummyEquipment.magic1;
                }
                if (dummyEquipment.relic1 != RelicEnum.None)
                {
                    hero.Relic1 = dummyEquipment.relic1;
                }
            }
        }
    }

    private static DisplayObject FetchEquipment(PlayerUI playerUI, Hero hero)
    {
        if (hero is Wizard)
        {
            return playerUI.WizardEquipment;
        }
        if (hero is Knight)
        {
            return playerUI.KnightEquipment;
        }
        if (hero is BarbarianGiant)
        {
            return playerUI.GiantEquipment;
        }
        if (hero is Dwarf)
        {
            return playerUI.DwarfEquipment;
        }
        return null;
    }
}
