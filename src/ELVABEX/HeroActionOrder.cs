/*
 * Drives the row of per-hero action buttons in the HUD. At start it hides every button and
 * re-shows those whose alive, active hero's name contains Wizard, Knight, Barbarian or Dwarf.
 * Heroes are tied to buttons only by substring of the GameObject name, with Barbarian mapping to
 * GiantActionButton, and every else-if chain takes the first match in that fixed order.
 * ActivateHero begins a hero's turn by highlighting its button and opening the HUD panels, while
 * DeactiveHero blacks out, disables and greys the button. ResetActionButton restores every button
 * whose hero still exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX
{
    /// <summary>
    /// display hero action buttons of wizard, knight, giant, and dwarf
    /// </summary>
    public class HeroActionOrder : Pixelplacement.Singleton<HeroActionOrder>
    {
        /// <summary>
        /// Assigned in the Inspector; each button is shown and hidden through its parent object, so
        /// anything else under that parent appears and disappears with it.
        /// </summary>
        public Button WizardActionButton;
        public Button KnightActionButton;
        public Button GiantActionButton;
        public Button DwarfActionButton;

        // Start is called before the first frame update
        private void Start()
        {
            // Hiding first means a button whose hero is dead or inactive stays hidden, since
            // DisplayActionButton only ever turns buttons on.
            HideAllActionButtons();
            DisplayActionButton();
        }

        private void DisplayActionButton()
        {
            // A hero that is in the alive list but disabled in the hierarchy is skipped.
            List<MyUnit> aliveHeros = Pixelplacement.Singleton<InputManager>.Instance.GetAlivePlayers();

            foreach (MyUnit hero in aliveHeros)
            {
                if (!hero.gameObject.activeInHierarchy) continue;

                string heroName = hero.name;
                // Names matching none of the four are ignored; the overload below repeats the same
                // tests to pick the button.
                if (heroName.Contains("Wizard") ||
                    heroName.Contains("Knight") ||
                    heroName.Contains("Barbarian") ||
                    heroName.Contains("Dwarf"))
                {
                    ShowActionButton(hero);
                }
            }
        }

        private void ShowActionButton(MyUnit hero)
        {
            // Knight is tested before Barbarian, so a name containing both picks the Knight
            // button.
            if (hero.name.Contains("Wizard"))
            {
                ShowActionButton(WizardActionButton);
            }
            else if (hero.name.Contains("Knight"))
            {
                ShowActionButton(KnightActionButton);
            }
            else if (hero.name.Contains("Barbarian"))
            {
                ShowActionButton(GiantActionButton);
            }
            else if (hero.name.Contains("Dwarf"))
            {
                ShowActionButton(DwarfActionButton);
            }
        }

        private void HideAllActionButtons()
        {
            if (WizardActionButton != null)
            {
                HideActionButton(WizardActionButton);
            }
            if (KnightActionButton != null)
            {
                HideActionButton(KnightActionButton);
            }
            if (GiantActionButton != null)
            {
                HideActionButton(GiantActionButton);
            }
            if (DwarfActionButton != null)
            {
                HideActionButton(DwarfActionButton);
            }
        }

        public void ActivateWizard()
        {
            // List.Find returns null when no alive player's name matches, and ActivateHero then
            // returns without changing anything.
            var wizard = Pixelplacement.Singleton<InputManager>.Instance.GetAlivePlayers().Find(p => p.name.Contains("Wizard"));
            ActivateHero(wizard);
        }

        public void ActivateGiant()
        {
            // Barbarian heroes drive the Giant button.
            var giant = Pixelplacement.Singleton<InputManager>.Instance.GetAlivePlayers().Find(p => p.name.Contains("Barbarian"));
            ActivateHero(giant);
        }
        public void ActivateDwarf()
        {
            var dward = Pixelplacement.Singleton<InputManager>.Instance.GetAlivePlayers().Find(p => p.name.Contains("Dwarf"));
            ActivateHero(dward);
        }
        public void ActivateKnight()
        {
            var knight = Pixelplacement.Singleton<InputManager>.Instance.GetAlivePlayers().Find(p => p.name.Contains("Knight"));
            ActivateHero(knight);
        }
        /// <summary>
        /// Acts as a click on the hero: calls the unit's OnMouseDown, fires the matching button's
        /// onClick listeners and selects it, then shows the relic unless the unit is dead.
        /// </summary>
        public void ClickHeroActionButton(MyUnit hero)
        {
            if (hero == null) return;

            var myUnit = hero.GetComponent<MyUnit>();

            myUnit.OnMouseDown();

            if (hero.name.Contains("Wizard"))
            {
                TriggerActionButtonClick(WizardActionButton);
            }
            else if (hero.name.Contains("Knight"))
            {
                TriggerActionButtonClick(KnightActionButton);
            }
            else if (hero.name.Contains("Barbarian"))
            {
                TriggerActionButtonClick(GiantActionButton);
            }
            else if (hero.name.Contains("Dwarf"))
            {
                TriggerActionButtonClick(DwarfActionButton);
            }

            if (myUnit != null && !myUnit.IsDead)
            {
                Pixelplacement.Singleton<GuiController>.Instance.ShowRelic(myUnit);
            }
        }

        private void TriggerActionButtonClick(Button btn)
        {
            if (btn == null) return;

            // Invoking onClick directly runs the listeners even if the button is not interactable;
            // Select gives it the UI selection state.
            btn.onClick.Invoke();
            btn.Select();
        }


        /// <summary>
        /// Mark color of this hero action button
        /// </summary>
        /// <param name="hero"></param>
        public void HighlightActionButton(MyUnit hero)
        {
            if (hero == null) return;

            // All buttons go back to black first so only one stays highlighted.
            ResetButtonColor();

            // The ColorBlock is a struct copied from WizardActionButton as a template with only
            // normalColor changed, so every button gets the Wizard button's other state colors.
            var colors = WizardActionButton.GetComponent<Button>().colors;
            colors.normalColor = new Color(254 / 255f, 172 / 255f, 34 / 255f);
            if (hero.name.Contains("Wizard"))
            {
                WizardActionButton.colors = colors;
            }
            else if (hero.name.Contains("Knight"))
            {
                KnightActionButton.colors = colors;
            }
            else if (hero.name.Contains("Barbarian"))
            {
                GiantActionButton.colors = colors;
            }
            else if (hero.name.Contains("Dwarf"))
            {
                DwarfActionButton.colors = colors;
            }
        }

        public void HideActionButtonByHero(GameObject hero)
        {
            if (hero.name.Contains("Wizard"))
            {
                HideActionButton(WizardActionButton);
            }
            else if (hero.name.Contains("Knight"))
            {
                HideActionButton(KnightActionButton);
            }
            else if (hero.name.Contains("Barbarian"))
            {
                HideActionButton(GiantActionButton);
            }
            else if (hero.name.Contains("Dwarf"))
            {
                HideActionButton(DwarfActionButton);
            }
        }

        /// <summary>
        /// Acts on the parent rather than the button itself, matching ShowActionButton.
        /// </summary>
        private void HideActionButton(Button actionButton)
        {
            if (actionButton == null) return;
            if (actionButton != null)
            {
                actionButton.gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
        private void ShowActionButton(Button actionButton)
        {
            if (actionButton == null) return;

            if (actionButton != null)
            {
                actionButton.gameObject.transform.parent.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Sets the hero's button normal color to black and makes it non-interactable. foundButton
        /// starts as WizardActionButton, so a name matching none of the four disables the Wizard
        /// button without recoloring it.
        /// </summary>
        private void DehighlightActionButton(MyUnit hero)
        {
            if (hero == null) return;

            var colors = WizardActionButton.GetComponent<Button>().colors;
            colors.normalColor = Color.black;

            Button foundButton = WizardActionButton;

            if (hero.name.Contains("Wizard"))
            {
                foundButton = WizardActionButton;
                foundButton.colors = colors;
            }
            else if (hero.name.Contains("Knight"))
            {
                foundButton = KnightActionButton;
                foundButton.colors = colors;
            }
            else if (hero.name.Contains("Barbarian"))
            {
                foundButton = GiantActionButton;
                foundButton.colors = colors;
            }
            else if (hero.name.Contains("Dwarf"))
            {
                foundButton = DwarfActionButton;
                foundButton.colors = colors;
            }
            foundButton.interactable = false;
        }
        /// <summary>
        /// Uses the Wizard button's ColorBlock as the template, like HighlightActionButton, and
        /// blackens each assigned button.
        /// </summary>
        private void ResetButtonColor()
        {
            var colors = WizardActionButton.GetComponent<Button>().colors;
            colors.normalColor = Color.black;

            if (WizardActionButton != null)
            {
                WizardActionButton.colors = colors;
            }
            if (KnightActionButton != null)
            {
                KnightActionButton.colors = colors;
            }
            if (GiantActionButton != null)
            {
                GiantActionButton.colors = colors;
            }
            if (DwarfActionButton != null)
            {
                DwarfActionButton.colors = colors;
            }
        }

        //reset to its default status
        public void ResetActionButton()
        {
            // Shows buttons of alive, active heroes again before restoring their look.
            DisplayActionButton();

            MyUnit wizard = null;
            MyUnit knight = null;
            MyUnit giant = null;
            MyUnit dwarf = null;
            // Here heroes are told apart by component type instead of by name; with several of one
            // type, the last one in the list is kept.
            var allHeros = Pixelplacement.Singleton<GuiController>.Instance.FetchAllHeroes(false);

            foreach (MyUnit aHero in allHeros)
            {
                if (aHero is Wizard)
                {
                    wizard = aHero;
                }
                else if (aHero is Knight)
                {
                    knight = aHero;
                }
                else if (aHero is BarbarianGiant)
                {
                    giant = aHero;
                }
                else if (aHero is Dwarf)
                {
                    dwarf = aHero;
                }
            }

            // A button is reset only when a hero of that type was found, so buttons of absent
            // heroes keep their previous color and interactable state.
            if (WizardActionButton != null && wizard != null)
            {
                ResetButton(WizardActionButton);
                SetHeroAvatarBtnColor(WizardActionButton, Color.white);
            }

            if (KnightActionButton != null && knight != null)
            {
                ResetButton(KnightActionButton);
                SetHeroAvatarBtnColor(KnightActionButton, Color.white);
            }

            if (GiantActionButton != null && giant != null)
            {
                ResetButton(GiantActionButton);
                SetHeroAvatarBtnColor(GiantActionButton, Color.white);
            }

            if (DwarfActionButton != null && dwarf != null)
            {
                ResetButton(DwarfActionButton);
                SetHeroAvatarBtnColor(DwarfActionButton, Color.white);
            }
        }

        /// <summary>
        /// Restores black normal color, a white ItemImage child and interactability; First throws
        /// InvalidOperationException if no child Image is named ItemImage.
        /// </summary>
        private void ResetButton(Button button)
        {
            if (button != null)
            {
                var colors = button.GetComponent<Button>().colors;
                colors.normalColor = Color.black;
                button.colors = colors;
                //reset hero image color in button
                //returns the first element in a sequence that satisfies a specified condition.
                button.GetComponentsInChildren<Image>().Where(i => i.name == "ItemImage").First().color = Color.white;
                button.interactable = true;
            }
        }

        /// <summary>
        /// Hero turn begin and end.
        /// </summary>
        /// <param name="hero"></param>
        public void ActivateHero(MyUnit hero)
        {
            // Returns early for null, for objects without a Hero component and for dead heroes, so
            // nothing below changes in those cases.
            if (hero == null) return;

            var val = hero.GetComponent<Hero>();
            if (val == null) return;

            if (val.IsDead) return;

            // Magic use status is reset each time a hero is activated.
            Pixelplacement.Singleton<GuiController>.Instance.ResetMagicUseStatus();

            ResetButtonColor();
            HighlightActionButton(hero);
            var myUnit = hero.GetComponent<MyUnit>();
            myUnit.ClickOnUnit();

            // The buff, magic and hero info panels and the relic are all refreshed for the same
            // unit that was just clicked.
            Pixelplacement.Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().DisplayBuffPanel(myUnit);
            Pixelplacement.Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().DisplayMagicPanel(myUnit);

            Pixelplacement.Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().DisplayHeroInfoPanel(myUnit);

            Pixelplacement.Singleton<GuiController>.Instance.ShowRelic(myUnit);

            // Re-enables the button that DeactiveHero disabled and turns its avatar back from grey
            // to white.
            if (hero.name.Contains("Wizard"))
            {
                WizardActionButton.interactable = true;
                SetHeroAvatarBtnColor(WizardActionButton, Color.white);
            }
            else if (hero.name.Contains("Knight"))
            {
                KnightActionButton.interactable = true;
                SetHeroAvatarBtnColor(KnightActionButton, Color.white);
            }
            else if (hero.name.Contains("Barbarian"))
            {
                GiantActionButton.interactable = true;
                SetHeroAvatarBtnColor(GiantActionButton, Color.white);
            }
            else if (hero.name.Contains("Dwarf"))
            {
                DwarfActionButton.interactable = true;
                SetHeroAvatarBtnColor(DwarfActionButton, Color.white);
            }
        }

        /// <summary>
        /// deactive the hero. he isn't controlable anymore;
        /// </summary>
        /// <param name="hero"></param>
        public void DeactiveHero(MyUnit hero)
        {
            // The button is first blackened and disabled, then its avatar is greyed; for Wizard,
            // Knight and Barbarian the hero's buff display in the HudManager singleton is hidden
            // too, while Dwarf only gets the grey avatar.
            if (hero != null)
            {
                DehighlightActionButton(hero);
                if (hero.name.Contains("Wizard"))
                {
                    SetHeroAvatarBtnColor(WizardActionButton, Color.grey);
                    Pixelplacement.Singleton<HudManager>.Instance.HideHeroBuff(HeroEnum.Wizard);
                }
                else if (hero.name.Contains("Knight"))
                {
                    SetHeroAvatarBtnColor(KnightActionButton, Color.grey);
                    Pixelplacement.Singleton<HudManager>.Instance.HideHeroBuff(HeroEnum.Knight);
                }
                else if (hero.name.Contains("Barbarian"))
                {
                    SetHeroAvatarBtnColor(GiantActionButton, Color.grey);
                    Pixelplacement.Singleton<HudManager>.Instance.HideHeroBuff(HeroEnum.Barbarian);
                }
                else if (hero.name.Contains("Dwarf"))
                {
                    SetHeroAvatarBtnColor(DwarfActionButton, Color.grey);
                }
            }
        }

        /// <summary>
        /// Tints every HeroImage component under the button through the Image on the same object;
        /// white is the active look and grey the finished one.
        /// </summary>
        private void SetHeroAvatarBtnColor(Button btn, Color color)
        {
            if (btn == null) return;

            var heroImageChild = btn.GetComponentsInChildren<HeroImage>();
            foreach (HeroImage heroImageObj in heroImageChild)
            {
                if (heroImageObj == null) continue;

                var img = heroImageObj.GetComponent<Image>();
                img.color = color;
            }
        }
    }
}
