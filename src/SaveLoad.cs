using System.Collections.Generic;
using Pixelplacement;
using UnityEngine;

/// <summary>
/// Keeps the bag and each hero's equipment in elvabex.es3, one list of item names per group
/// (keys "Inventory", "WizardEquipment", "KnightEquipment", "GiantEquipment", "DwarfEquipment"),
/// and rebuilds them from ItemPrefabs. Sits on the InventoryCanvas object.
/// </summary>
public class SaveLoad : MonoBehaviour
{
    private const string SAVE_FILE = "elvabex.es3";

    /// <summary>
    /// Every item that can be carried; Load finds each saved name here.
    /// </summary>
    public List<StackItem> ItemPrefabs;

    public bool IsLoaded { get; private set; }

    private void Start()
    {
        if (!IsLoaded)
        {
            Load();
        }
    }

    public void Save()
    {
        foreach (var group in FetchGroups())
        {
            var itemNames = new List<string>();
            foreach (var stackCell in group.Value.GetComponentsInChildren<StackCell>(true))
            {
                var stackItem = stackCell.GetStackItem();
                if (stackItem != null)
                {
                    itemNames.Add(stackItem.name.Replace("(Clone)", ""));
                }
            }
            ES3.Save<List<string>>(group.Key, itemNames, SAVE_FILE);
        }
    }

    /// <summary>
    /// Replaces what the groups hold with the saved items. A name with no prefab is skipped.
    /// </summary>
    public void Load()
    {
        ClearInventory();
        foreach (var group in FetchGroups())
        {
            foreach (var itemName in ES3.Load<List<string>>(group.Key, SAVE_FILE, new List<string>()))
            {
                var prefab = ItemPrefabs.Find(p => p != null && p.name == itemName);
                if (prefab != null)
                {
                    group.Value.AddItemFromPrefab(prefab, 1);
                }
            }
        }
        IsLoaded = true;
    }

    public void DeleteSavedData()
    {
        foreach (var group in FetchGroups())
        {
            if (ES3.KeyExists(group.Key, SAVE_FILE))
            {
                ES3.DeleteKey(group.Key, SAVE_FILE);
            }
        }
    }

    /// <summary>
    /// Empties the groups in memory only; the save is untouched.
    /// </summary>
    public void ClearInventory()
    {
        foreach (var group in FetchGroups().Values)
        {
            foreach (var stackCell in group.GetComponentsInChildren<StackCell>(true))
            {
                if (stackCell.GetStackItem() != null)
                {
                    group.RemoveItem(stackCell);
                }
            }
        }
    }

    private Dictionary<string, StackGroup> FetchGroups()
    {
        var groups = new Dictionary<string, StackGroup>();
        var inventoryCanvas = GetComponent<InventoryCanvas>();
        if (inventoryCanvas != null && inventoryCanvas.Inventory != null)
        {
            groups["Inventory"] = inventoryCanvas.Inventory;
        }
        var playerUI = GetComponentInChildren<PlayerUI>(true);
        if (playerUI != null)
        {
            AddGroup(groups, "WizardEquipment", playerUI.WizardEquipment);
            AddGroup(groups, "KnightEquipment", playerUI.KnightEquipment);
            AddGroup(groups, "GiantEquipment", playerUI.GiantEquipment);
            AddGroup(groups, "DwarfEquipment", playerUI.DwarfEquipment);
        }
        return groups;
    }

    private static void AddGroup(Dictionary<string, StackGroup> groups, string key, DisplayObject equipment)
    {
        var stackGroup = equipment != null ? equipment.GetComponent<StackGroup>() : null;
        if (stackGroup != null)
        {
            groups[key] = stackGroup;
        }
    }
}
