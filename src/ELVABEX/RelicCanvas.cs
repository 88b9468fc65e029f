/*
 * Shows four equipment displays as relics to look at rather than buy. Start activates every
 * assigned display and disables the DadCell components under each, then hides the price objects
 * under the wizard, knight and giant displays and activates those three again. Each public Show
 * method activates all four displays but removes prices and DadCell behaviour from one chosen
 * display, and ShowAllRelics removes them from every display. Unassigned display fields are
 * skipped everywhere, so any of them can be left empty in the inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ELVABEX;
using Pixelplacement;


namespace ELVABEX
{
    /// <summary>
    /// Display four relic items when its level is complete.
    /// </summary>
    public class RelicCanvas : MonoBehaviour
    {
        /// <summary>
        /// Any of these four fields may be null; every method checks for that before using one.
        /// </summary>
        public DisplayObject WizardEquipment;
        public DisplayObject KnightEquipment;
        public DisplayObject GiantEquipment;
        public DisplayObject DwarfEquipment;

        /// <summary>
        /// ShowRelics runs first so the displays are active, because GetComponentsInChildren
        /// without includeInactive skips components on inactive objects and the later searches
        /// would find nothing under a hidden display.
        /// </summary>
        void Start()
        {
            ShowRelics();
            HidePriceItem();
            DisableDadItem();
        }

        /// <summary>
        /// Searches the whole child hierarchy of the display and deactivates each PriceItem's
        /// priceObject, skipping items that have none; a null display or no matches does nothing.
        /// </summary>
        public void HidePriceItem(DisplayObject equipment)
        {
            if (equipment == null)
                return;

            PriceItem[] items =  equipment.GetComponentsInChildren<PriceItem>();
            if (items == null || items.Length == 0)
                return;

            foreach (PriceItem item in items)
            {
                if (item == null || item.priceObject == null)
                    continue;

                item.priceObject.SetActive(false);
            }
        }

        /// <summary>
        /// Disables the DadCell components themselves, not their GameObjects, so the cells stay
        /// visible while their scripts stop receiving Update and similar callbacks.
        /// </summary>
        public void DisableDadItem(DisplayObject equipment)
        {
            if (equipment == null)
                return;

            DadCell[] items = equipment.GetComponentsInChildren<DadCell>();
            if (items == null || items.Length == 0)
                return;

            foreach (DadCell item in items)
            {
                if (item == null)
                    continue;

                item.enabled = false;
            }
        }

        /// <summary>
        /// Shows the full set, but only the wizard display loses its prices and DadCell behaviour;
        /// the other three are only activated.
        /// </summary>
        public void ShowWizardEquiment()
        {
            if (WizardEquipment != null)
            {
                WizardEquipment.SetActive(true);
                HidePriceItem(WizardEquipment);
                DisableDadItem(WizardEquipment);
            }

            if (KnightEquipment != null)
            {
                KnightEquipment.SetActive(true);
            }

            if (GiantEquipment != null)
            {
                GiantEquipment.SetActive(true);
            }

            if (DwarfEquipment != null)
            {
                DwarfEquipment.SetActive(true);
            }
        }

        /// <summary>
        /// Same pattern, with the knight display as the one whose prices and DadCell behaviour are
        /// removed.
        /// </summary>
        public void ShowKnightEquiment()
        {
            if (KnightEquipment != null)
            {
                KnightEquipment.SetActive(true);
                HidePriceItem(KnightEquipment);
                DisableDadItem(KnightEquipment);
            }

            if (WizardEquipment != null)
            {
                WizardEquipment.SetActive(true);
            }

            if (GiantEquipment != null)
            {
                GiantEquipment.SetActive(true);
            }

            if (DwarfEquipment != null)
            {
                DwarfEquipment.SetActive(true);
            }
        }

        /// <summary>
        /// Same pattern again, this time removing them from the GiantEquipment display.
        /// </summary>
        public void ShowBarbarianEquiment()
        {
            if (GiantEquipment != null)
            {
                GiantEquipment.SetActive(true);
                HidePriceItem(GiantEquipment);
                DisableDadItem(GiantEquipment);
            }

            if (WizardEquipment != null)
            {
                WizardEquipment.SetActive(true);
            }

            if (KnightEquipment != null)
            {
                KnightEquipment.SetActive(true);
            }

            if (DwarfEquipment != null)
            {
                DwarfEquipment.SetActive(true);
            }
        }


        /// <summary>
        /// Removes prices and DadCell behaviour from all four displays; unlike the parameterless
        /// HidePriceItem, this also covers the dwarf display.
        /// </summary>
        public void ShowAllRelics()
        {
            if (WizardEquipment != null)
            {
                WizardEquipment.SetActive(true);
                HidePriceItem(WizardEquipment);
                DisableDadItem(WizardEquipment);
            }

            if (KnightEquipment != null)
            {
                KnightEquipment.SetActive(true);
                HidePriceItem(KnightEquipment);
                DisableDadItem(KnightEquipment);
            }

            if (GiantEquipment != null)
            {
                GiantEquipment.SetActive(true);
                HidePriceItem(GiantEquipment);
                DisableDadItem(GiantEquipment);
            }

            if (DwarfEquipment != null)
            {
                DwarfEquipment.SetActive(true);
                HidePriceItem(DwarfEquipment);
                DisableDadItem(DwarfEquipment);
            }
        }

        /// <summary>
        /// Hides prices only under the wizard, knight and giant displays.
        /// </summary>
        private void HidePriceItem()
        {
            if (WizardEquipment != null)
            {
                HidePriceItem(WizardEquipment);
            }

            if (KnightEquipment != null)
            {
                HidePriceItem(KnightEquipment);
            }

            if (GiantEquipment != null)
            {
                HidePriceItem(GiantEquipment);
            }
        }

        /// <summary>
        /// Unlike its overload, this one only calls SetActive(true) on the wizard, knight and giant
        /// displays and disables no components.
        /// </summary>
        private void DisableDadItem()
        {
            if (WizardEquipment != null)
            {
                WizardEquipment.SetActive(true);
            }

            if (KnightEquipment != null)
            {
                KnightEquipment.SetActive(true);
            }

            if (GiantEquipment != null)
            {
                GiantEquipment.SetActive(true);
            }
        }

        /// <summary>
        /// Activates all four displays and disables their DadCell components, but leaves their
        /// price objects untouched.
        /// </summary>
        private void ShowRelics()
        {
            if (WizardEquipment != null)
            {
                WizardEquipment.SetActive(true);
                DisableDadItem(WizardEquipment);
            }

            if (KnightEquipment != null)
            {
                KnightEquipment.SetActive(true);
                DisableDadItem(KnightEquipment);
            }

            if (GiantEquipment != null)
            {
                GiantEquipment.SetActive(true);
                DisableDadItem(GiantEquipment);
            }

            if (DwarfEquipment != null)
            {
                DwarfEquipment.SetActive(true);
                DisableDadItem(DwarfEquipment);
            }
        }

    }
}
