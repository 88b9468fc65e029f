/*
 * Drives the battle HUD panels for the selected hero: buff, magic and attack description panels
 * for each hero class, hero and attack info, item and unit descriptions, and the dark-energy and
 * reputation bars. The hero class is chosen by a substring of the GameObject name, tested in the
 * order Wizard, Knight, Barbarian, Dwarf, so a name that matches several words takes the first.
 * The Display methods for a class group first hide the whole group, so after they succeed one
 * panel of that group is visible. Most methods null-check the panel they touch and skip it when it
 * is unassigned.
 */
using System;
using I2.Loc;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class HudManager : Singleton<HudManager>
    {
        /// <summary>
        /// Holds the last unit passed to DisplayBuffPanel or DisplayMagicPanel, cast to Hero. It
        /// becomes null when that unit is not a Hero, even though the call then returns early.
        /// </summary>
        [HideInInspector] public Hero HeroUnit;
        public GameObject WizardBuffPanel;
        public GameObject KnightBuffPanel;
        public GameObject BarbarianBuffPanel;
        public GameObject DwarfBuffPanel;
        public GameObject WizardMagicPanel;
        public GameObject KnightMagicPanel;
        public GameObject BarbarianMagicPanel;
        public GameObject DwarfMagicPanel;
        public GameObject WizardAttackDescPanel;
        public GameObject KnightAttackDescPanel;
        public GameObject BarbarianAttackDescPanel;
        public GameObject AttackInfoPanel;
        public GameObject CellDescPanelGO;
        public GameObject UnitDescPanelGO;
        public GameObject AbilityInfoPanel;
        public GameObject MagicInfoPanel;
        public GameObject HeroActionOrderPanel;
        public GameObject HeroInfoPanel;
        public GameObject DarkEnergyUI_GO;
        public GameObject ReputationEnergyUI_GO;
        public GameObject ControlPanel;

        private bool _abilityUsed;
        
        /// <summary>
        /// Hides the info, description and class panels at load; CellDescPanelGO and HeroInfoPanel
        /// keep their scene state.
        /// </summary>
        void Start()
        {
            if (AttackInfoPanel != null)
            {
                AttackInfoPanel.SetActive(false);
            }

            if (MagicInfoPanel != null)
            {
                MagicInfoPanel.SetActive(false);
            }

            if (AbilityInfoPanel != null)
            {
                AbilityInfoPanel.SetActive(false);
            }

            if (UnitDescPanelGO != null)
            {
                UnitDescPanelGO.SetActive(false);
            }

            HideBuffPanels();
            HideMagicPanels();
            HideAttackDescPanels();
        }

        public void DisplayBuffPanel(Unit unit)
        {
            HeroUnit = unit as Hero;

            // Dead heroes, heroes with no action points left, and heroes with null Buffs return
            // before any panel is hidden, so whatever was shown stays. Example: a Knight at 0
            // action points leaves an open Wizard panel open.
            if (HeroUnit == null || HeroUnit.IsDead || HeroUnit.ActionPoints == 0) return;
            if (HeroUnit.Buffs == null) return;


            HideBuffPanels();

            // Example of the name match: a hero named "Knight (Clone)" fails the Wizard test and
            // opens KnightBuffPanel. A name with none of the four words leaves all buff panels
            // hidden.
            if (HeroUnit.name.Contains("Wizard"))
            {
                if (WizardBuffPanel == null) return;
                if (WizardBuffPanel != null) WizardBuffPanel.SetActive(true);

                var wizardBuffTrigger = WizardBuffPanel.GetComponent<WizardBuffTrigger>();
                wizardBuffTrigger.hero = HeroUnit;
                wizardBuffTrigger.DisplayBuff();
            }
            else if (HeroUnit.name.Contains("Knight"))
            {
                if (KnightBuffPanel == null) return;
                if (KnightBuffPanel != null) KnightBuffPanel.SetActive(true);

                var knightBuffTrigger = KnightBuffPanel.GetComponent<KnightBuffTrigger>();
                knightBuffTrigger.hero = HeroUnit;
                knightBuffTrigger.DisplayBuff();
            }
            else if (HeroUnit.name.Contains("Barbarian"))
            {
                if (BarbarianBuffPanel == null) return;
                if (BarbarianBuffPanel != null) BarbarianBuffPanel.SetActive(true);

                // The barbarian panel is driven by a GiantBuffTrigger component.
                var giantBuffTrigger = BarbarianBuffPanel.GetComponent<GiantBuffTrigger>();
                giantBuffTrigger.hero = HeroUnit;
                giantBuffTrigger.DisplayBuff();
            }
            else if (HeroUnit.name.Contains("Dwarf"))
            {
                if (DwarfBuffPanel == null) return;
                DwarfBuffPanel.SetActive(true);

                var dwarfBuffTrigger = DwarfBuffPanel.GetComponent<DwarfBuffTrigger>();
                dwarfBuffTrigger.hero = HeroUnit;
                dwarfBuffTrigger.DisplayBuff();
            }
        }


        public void DisplayMagicPanel(Unit unit)
        {
            HeroUnit = unit as Hero;

            if (HeroUnit == null || HeroUnit.IsDead || HeroUnit.ActionPoints == 0) return;
            if (HeroUnit.Buffs == null) return;


            // Only Wizard, Knight and Barbarian get a magic panel here. For any other name,
            // including Dwarf, the magic panels are hidden and none is shown.
            HideMagicPanels();
            if (HeroUnit.name.Contains("Wizard"))
            {
                if (WizardMagicPanel == null) return;
                if (WizardMagicPanel != null)
                {
                    WizardMagicPanel.SetActive(true);
                    var wizardMagicTrigger = WizardMagicPanel.GetComponent<WizardMagicTrigger>();
                    wizardMagicTrigger.hero = HeroUnit;
                    wizardMagicTrigger.DisplayMagic();
                }
            }
            else if (HeroUnit.name.Contains("Knight"))
            {
                if (KnightMagicPanel == null) return;
                if (KnightMagicPanel != null)
                {
                    KnightMagicPanel.SetActive(true);
                    var wizardMagicTrigger = KnightMagicPanel.GetComponent<WizardMagicTrigger>();
                    wizardMagicTrigger.hero = HeroUnit;
                    wizardMagicTrigger.DisplayMagic();
                }
            }
            else if (HeroUnit.name.Contains("Barbarian"))
            {
                if (BarbarianMagicPanel == null) return;
                if (BarbarianMagicPanel != null)
                {
                    BarbarianMagicPanel.SetActive(true);
                    var wizardMagicTrigger = BarbarianMagicPanel.GetComponent<WizardMagicTrigger>();
                    wizardMagicTrigger.hero = HeroUnit;
                    wizardMagicTrigger.DisplayMagic();
                }
            }
        }

        /// <summary>
        /// Resolves Hero with GetComponent instead of a cast. It returns without change if the
        /// unit, its Hero, the panel or its HeroInfo is missing; on success it activates the panel
        /// and fills it for that hero.
        /// </summary>
        public void DisplayHeroInfoPanel(Unit unit)
        {
            if (unit == null) return;
            var hero = unit.GetComponent<Hero>();
            if (hero == null) return;
            if (HeroInfoPanel == null) return;
            var heroInfo = HeroInfoPanel.GetComponent<HeroInfo>();
            if (heroInfo == null) return;
            heroInfo.gameObject.SetActive(true);
            heroInfo.Display(hero);
        }

        /// <summary>
        /// Forwards to the HeroActionOrder component on HeroActionOrderPanel and does nothing if
        /// either is absent.
        /// </summary>
        public void HideActionButtonByHero(GameObject hero)
        {
            if (HeroActionOrderPanel != null)
            {
                var heroActionOrder = HeroActionOrderPanel.GetComponent<HeroActionOrder>();
                if (heroActionOrder != null)
                {
                    heroActionOrder.HideActionButtonByHero(hero);
                }
            }
        }

        /// <summary>
        /// Covers three panels only; there is no Dwarf attack description field.
        /// </summary>
        private void HideAttackDescPanels()
        {
            if (WizardAttackDescPanel != null)
            {
                WizardAttackDescPanel.SetActive(false);
            }

            if (KnightAttackDescPanel != null)
            {
                KnightAttackDescPanel.SetActive(false);
            }

            if (BarbarianAttackDescPanel != null)
            {
                BarbarianAttackDescPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Hides all four class buff panels, skipping any that are unassigned; DisplayBuffPanel
        /// calls it before opening one.
        /// </summary>
        private void HideBuffPanels()
        {
            if (WizardBuffPanel != null)
            {
                WizardBuffPanel.SetActive(false);
            }

            if (KnightBuffPanel != null)
            {
                KnightBuffPanel.SetActive(false);
            }

            if (BarbarianBuffPanel != null)
            {
                BarbarianBuffPanel.SetActive(false);
            }

            if (DwarfBuffPanel != null)
            {
                DwarfBuffPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Public so that ResetForInput in InputManager can close all four magic panels,
        /// DwarfMagicPanel included.
        /// </summary>
        public void HideMagicPanels()
        {
            if (WizardMagicPanel != null)
            {
                WizardMagicPanel.SetActive(false);
            }

            if (KnightMagicPanel != null)
            {
                KnightMagicPanel.SetActive(false);
            }

            if (BarbarianMagicPanel != null)
            {
                BarbarianMagicPanel.SetActive(false);
            }

            if (DwarfMagicPanel != null)
            {
                DwarfMagicPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Covers three classes only: the Dwarf buff panel is left as it is, while HideBuffPanels
        /// closes all four.
        /// </summary>
        public void HideHeroBuff()
        {
            HideHeroBuff(HeroEnum.Wizard);
            HideHeroBuff(HeroEnum.Knight);
            HideHeroBuff(HeroEnum.Barbarian);
        }


        /// <summary>
        /// Closes the one panel for the given class; any other HeroEnum value matches no case and
        /// changes nothing.
        /// </summary>
        public void HideHeroBuff(HeroEnum heroEnum)
        {
            switch (heroEnum)
            {
                case HeroEnum.Wizard:
                    WizardBuffPanel.SetActive(false);
                    break;
                case HeroEnum.Knight:
                    KnightBuffPanel.SetActive(false);
                    break;
                case HeroEnum.Barbarian:
                    BarbarianBuffPanel.SetActive(false);
                    break;
            }
        }

        public void TriggerBuff()
        {
        }

        /// <summary>
        /// Both strings are treated as I2 Localization terms. When GetTranslation returns null,
        /// empty or the term itself, the raw text is shown; for example, a name "Iron Key" with no
        /// entry displays "Iron Key". The panel is then activated and filled with no sprite and
        /// zero stats.
        /// </summary>
        public void DisplayItemDescription(string name, string desc)
        {
            if (CellDescPanelGO != null)
            {
                var translatedName = LocalizationManager.GetTranslation(name);
                if (string.IsNullOrEmpty(translatedName) || translatedName == name)
                {
                    translatedName = name;
                }

                var translatedDesc = desc;
                var translated = LocalizationManager.GetTranslation(translatedDesc);
                if (string.IsNullOrEmpty(translated) || translated == translatedDesc)
                {
                    translated = desc;
                }
                
                CellDescPanelGO.SetActive(true);
                var itemDescPanel = CellDescPanelGO.GetComponent<ItemDescriptionPanel>();
                if (itemDescPanel != null)
                {
                    itemDescPanel.Display(translatedName, translated, null, 0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Shows the text as given, without localization. Stats default to 0 when omitted, and the
        /// panel is activated even if it has no ItemDescriptionPanel.
        /// </summary>
        public void DisplayUnitDescription(string name, string desc, Sprite itemImage, int attack = 0, int defense = 0,
            int action = 0, int movement = 0)
        {
            if (UnitDescPanelGO != null)
            {
                UnitDescPanelGO.SetActive(true);
                var unitDescPanel = UnitDescPanelGO.GetComponent<ItemDescriptionPanel>();
                if (unitDescPanel != null)
                {
                    unitDescPanel.Display(name, desc, itemImage, attack, defense, action, movement);
                }
            }
        }

        public void HideItemDescription()
        {
            if (CellDescPanelGO != null)
            {
                CellDescPanelGO.SetActive(false);
            }
        }

        public void HideUnitDescription()
        {
            if (UnitDescPanelGO != null)
            {
                UnitDescPanelGO.SetActive(false);
            }
        }

        /// <summary>
        /// Hands both units to the panel's AttackInfo. This method does not change the panel's
        /// active state, which Start and HideAttackInfoPanel set to inactive.
        /// </summary>
        public void DisplayAttackInfoPanel(Unit attacker, Unit defender)
        {
            if (AttackInfoPanel == null) return;
            var attackInfo = AttackInfoPanel.GetComponent<AttackInfo>();
            attackInfo.Display(attacker, defender);
        }

        public void HideAttackInfoPanel()
        {
            if (AttackInfoPanel == null) return;
            AttackInfoPanel.SetActive(false);
        }
        
        public void HideHeroInfoPanel()
        {
            if (HeroInfoPanel == null) return;
            HeroInfoPanel.SetActive(false);
        }

        /// <summary>
        /// Forwards the amount to DarkEnergyUI.AddDamage on the assigned object;
        /// ReduceReputationEnergy does the same for ReputationEnergyUI.
        /// </summary>
        public void ReduceDarkEnergy(int damage)
        {
            if (DarkEnergyUI_GO != null)
            {
                DarkEnergyUI_GO.GetComponent<DarkEnergyUI>().AddDamage(damage);
            }
        }

        public void ReduceReputationEnergy(int damage)
        {
            if (ReputationEnergyUI_GO != null)
            {
                ReputationEnergyUI_GO.GetComponent<ReputationEnergyUI>().AddDamage(damage);
            }
        }
    }
}
