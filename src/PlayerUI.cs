/*
 * Manages four equipment DisplayObjects under this UI. One frame after Start, a MEC coroutine
 * fills any unassigned slot by matching child object names, then activates all four slots. The
 * _equipmentInitialized flag makes the name search run at most once, whichever reaches it first:
 * the coroutine or an outside call to RefreshEquipmentDisplay. The Show methods each activate one
 * slot and call Solo on it. OnDestroy kills the coroutine while its handle is still valid, so the
 * delayed work does not run on a destroyed object.
 */
using System.Collections.Generic;
using MEC;
using Pixelplacement;
using UnityEngine;

public class PlayerUI : MonoBehaviour
{
    /// <summary>
    /// Slots assigned in the Inspector are kept as they are. Only slots left null are filled by
    /// AutoFindEquipmentObjects.
    /// </summary>
    public DisplayObject WizardEquipment;
    public DisplayObject KnightEquipment;
    public DisplayObject GiantEquipment;
    public DisplayObject DwarfEquipment;
    
    /// <summary>
    /// Guards the child search so it runs once per instance, even if both the coroutine and
    /// RefreshEquipmentDisplay reach it.
    /// </summary>
    private bool _equipmentInitialized = false;
    /// <summary>
    /// Handle of the delayed initialization coroutine, stored so OnDestroy can stop it. It stays at
    /// its default if Start never ran.
    /// </summary>
    private CoroutineHandle _initCoroutineHandle = default;

    void Start()
    {
        _initCoroutineHandle = Timing.RunCoroutine(InitializeEquipmentDelayed());
    }

    void OnDestroy()
    {
        // Clean up coroutine when object is destroyed
        if (_initCoroutineHandle.IsValid)
        {
            Timing.KillCoroutines(_initCoroutineHandle);
        }
    }

    /// <summary>
    /// Waits one frame before searching and refreshing. The repeated this == null checks use
    /// Unity's overloaded equality, which becomes true once the component has been destroyed.
    /// </summary>
    private IEnumerator<float> InitializeEquipmentDelayed()
    {
        // Wait for 0 seconds (one frame) to ensure UI is initialized
        yield return Timing.WaitForOneFrame;
        
        // Check if object still exists
        if (this == null || gameObject == null)
        {
            Debug.LogWarning("[PlayerUI] PlayerUI object has been destroyed, aborting initialization.");
            yield break;
        }

        // Auto-find equipment objects if not assigned
        if (!_equipmentInitialized)
        {
            AutoFindEquipmentObjects();
            _equipmentInitialized = true;
        }

        // Check again before refreshing (object might be destroyed during AutoFind)
        if (this == null || gameObject == null)
        {
            Debug.LogWarning("[PlayerUI] PlayerUI object has been destroyed after AutoFindEquipmentObjects, aborting RefreshEquipmentDisplay.");
            yield break;
        }

        // Refresh equipment display based on current weapon
        RefreshEquipmentDisplay();
    }
    
    /// <summary>
    /// Assigns each DisplayObject child to at most one slot: the first slot in the order wizard,
    /// knight, giant, dwarf that is still null and whose keyword is in the object's name. For
    /// example, once WizardEquipment is set, a second object named "WizardKnight" falls through to
    /// the knight check and fills KnightEquipment.
    /// </summary>
    private void AutoFindEquipmentObjects()
    {
        // Check if object still exists
        if (this == null || gameObject == null)
        {
            Debug.LogWarning("[PlayerUI] Cannot AutoFindEquipmentObjects: PlayerUI object has been destroyed.");
            return;
        }

        try
        {
            // Passing true includes inactive children, so equipment objects that start hidden are
            // still found.
            var displayObjects = GetComponentsInChildren<DisplayObject>(true);
            if (displayObjects == null || displayObjects.Length == 0)
            {
                Debug.LogWarning("[PlayerUI] No DisplayObject found in children.");
                return;
            }

            foreach (var displayObj in displayObjects)
            {
                if (displayObj == null || displayObj.gameObject == null) continue;
                
                // Lower-casing makes the match case-insensitive, so both "Wizard_Gear" and
                // "WIZARD" match "wizard".
                var objName = displayObj.gameObject.name.ToLower();
                
                // Auto-find WizardEquipment
                if (WizardEquipment == null && (objName.Contains("wizard") || objName.Contains("wizardequipment")))
                {
                    WizardEquipment = displayObj;
                    Debug.Log($"[PlayerUI] Auto-found WizardEquipment: {displayObj.gameObject.name}");
                }
                // Auto-find KnightEquipment
                else if (KnightEquipment == null && (objName.Contains("knight") || objName.Contains("knightequipment")))
                {
                    KnightEquipment = displayObj;
                    Debug.Log($"[PlayerUI] Auto-found KnightEquipment: {displayObj.gameObject.name}");
                }
                // Auto-find GiantEquipment (Barbarian)
                else if (GiantEquipment == null && (objName.Contains("barbarian") || objName.Contains("giant") || objName.Contains("barbarianequipment")))
                {
                    GiantEquipment = displayObj;
                    Debug.Log($"[PlayerUI] Auto-found GiantEquipment (Barbarian): {displayObj.gameObject.name}");
                }
                // Auto-find DwarfEquipment
                else if (DwarfEquipment == null && (objName.Contains("dwarf") || objName.Contains("dwarfequipment")))
                {
                    DwarfEquipment = displayObj;
                    Debug.Log($"[PlayerUI] Auto-found DwarfEquipment: {displayObj.gameObject.name}");
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"[PlayerUI] Error in AutoFindEquipmentObjects: {ex.Message}");
        }
    }

    /// <summary>
    /// Public entry point that runs the one-time search itself if it has not run yet, then
    /// activates each slot in turn. Each slot has its own try block, so an error on one is logged
    /// and the remaining slots are still activated. A null slot only logs a warning.
    /// </summary>
    public void RefreshEquipmentDisplay()
    {
        // Check if object still exists
        if (this == null || gameObject == null)
        {
            Debug.LogWarning("[PlayerUI] Cannot RefreshEquipmentDisplay: PlayerUI object has been destroyed.");
            return;
        }

        // Auto-find equipment objects if not assigned
        if (!_equipmentInitialized)
        {
            AutoFindEquipmentObjects();
            _equipmentInitialized = true;
        }

        // Directly activate all equipment objects
        if (WizardEquipment != null)
        {
            try
            {
                WizardEquipment.SetActive(true);
                // activeInHierarchy is logged because it stays false while any parent object is
                // inactive, even after the object itself is activated.
                Debug.Log($"[PlayerUI] WizardEquipment activated: {WizardEquipment.gameObject.activeInHierarchy}, name: {WizardEquipment.gameObject.name}");
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"[PlayerUI] Error activating WizardEquipment: {ex.Message}");
            }
        }
        else
        {
            Debug.LogWarning("[PlayerUI] WizardEquipment is null! Make sure it's assigned in Inspector or exists in children.");
        }

        if (KnightEquipment != null)
        {
            try
            {
                KnightEquipment.SetActive(true);
                Debug.Log($"[PlayerUI] KnightEquipment activated: {KnightEquipment.gameObject.activeInHierarchy}, name: {KnightEquipment.gameObject.name}");
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"[PlayerUI] Error activating KnightEquipment: {ex.Message}");
            }
        }
        else
        {
            Debug.LogWarning("[PlayerUI] KnightEquipment is null! Make sure it's assigned in Inspector or exists in children.");
        }

        if (GiantEquipment != null)
        {
            try
            {
                GiantEquipment.SetActive(true);
                Debug.Log($"[PlayerUI] GiantEquipment (Barbarian) activated: {GiantEquipment.gameObject.activeInHierarchy}, name: {GiantEquipment.gameObject.name}");
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"[PlayerUI] Error activating GiantEquipment: {ex.Message}");
            }
        }
        else
        {
            Debug.LogWarning("[PlayerUI] GiantEquipment is null! Make sure it's assigned in Inspector or exists in children.");
        }

        if (DwarfEquipment != null)
        {
            try
            {
                DwarfEquipment.SetActive(true);
                Debug.Log($"[PlayerUI] DwarfEquipment activated: {DwarfEquipment.gameObject.activeInHierarchy}, name: {DwarfEquipment.gameObject.name}");
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"[PlayerUI] Error activating DwarfEquipment: {ex.Message}");
            }
        }
        else
        {
            Debug.LogWarning("[PlayerUI] DwarfEquipment is null! Make sure it's assigned in Inspector or exists in children.");
        }
    }
    /// <summary>
    /// Activates the wizard slot and calls Solo on it. Does nothing while the slot is null, for
    /// example if called before the delayed search has filled it.
    /// </summary>
    public void ShowWizardEquiment()
    {
        if (WizardEquipment != null)
        {
            WizardEquipment.SetActive(true);
            WizardEquipment.Solo(); 
        }
    }



    /// <summary>
    /// Same steps as the wizard version, applied to the knight slot.
    /// </summary>
    public void ShowKnightEquiment()
    {
        if (KnightEquipment != null)
        {
            KnightEquipment.SetActive(true);
            KnightEquipment.Solo();
        }
    }

    /// <summary>
    /// Shows the barbarian through GiantEquipment, the slot filled by names containing "barbarian"
    /// or "giant".
    /// </summary>
    public void ShowBarbarianEquiment()
    {
        if (GiantEquipment != null)
        {
            GiantEquipment.SetActive(true);
            GiantEquipment.Solo();
        }
    }

}
