/*
 * Fills the two TMP_Text fields of an info panel with an ability's name and description. For RAGE,
 * INSPIRE and REDBLOOD, Display first lets UpdateNameAndDesc swap in tiered text chosen from the
 * Level of the matching hero in GuiController.Heros. Any other name is shown exactly as passed in.
 * The private fields carry the possibly replaced text from UpdateNameAndDesc back to Display.
 */
using System.Linq;
using TMPro;
using UnityEngine;

namespace ELVABEX
{
    public class AbilityInfo : MonoBehaviour
    {
        public GameObject AbilityNameText;
        public GameObject AbilityDescText;

        private string abilityName;
        private string abilityDesc;

        public void Display(string name, string desc)
        {
            abilityName = name;
            abilityDesc = desc;

            // The name is upper-cased before comparing, so "rage" or "Rage" also get tiered text;
            // if no matching hero is found, the passed-in casing is kept.
            if (abilityName.ToUpper() == "RAGE" ||
                abilityName.ToUpper() == "INSPIRE" ||
                abilityName.ToUpper() == "REDBLOOD")
            {
                UpdateNameAndDesc(abilityName, abilityDesc);
            }

            // Runs whether or not the text was replaced, so the panel shows the latest stored
            // values.
            AbilityNameText.GetComponent<TMP_Text>().text = abilityName;
            AbilityDescText.GetComponent<TMP_Text>().text = abilityDesc;
        }

        private void UpdateNameAndDesc(string name, string desc)
        {
            if (name.ToUpper() == "RAGE")
            {
                // Takes the first hero whose GameObject name contains "Knight"; with none, the
                // passed-in text stays.
                var knight = Pixelplacement.Singleton<GuiController>.Instance.Heros
                    .Where(hero => hero.name.Contains("Knight")).FirstOrDefault();

                if (knight != null)
                {
                    var heroKnight = knight.GetComponent<Hero>();

                    // The three checks are not exclusive and run in ascending order, so the last
                    // one passed wins: a Level 8 Knight passes 1 and 7 and ends with "RAGE: WILD",
                    // Level 9 or more ends with "RAGE: MAX", and below 1 the passed-in text stays.
                    if (heroKnight.Level >= 1)
                    {
                        abilityName = "RAGE";
                        abilityDesc = "Deal bonus +2 damage";
                    }
                    if (heroKnight.Level >= 7)
                    {
                        abilityName = "RAGE: WILD";
                        abilityDesc = "Deal bonus +3 damage";
                    }
                    if (heroKnight.Level >= 9)
                    {
                        abilityName = "RAGE: MAX";
                        abilityDesc = "Deal bonus +4 damage";
                    }
                }
            }

            if (name.ToUpper() == "REDBLOOD")
            {
                // Same tiering as RAGE, keyed on the first hero whose name contains "Barbarian".
                var knight = Pixelplacement.Singleton<GuiController>.Instance.Heros
                    .Where(hero => hero.name.Contains("Barbarian")).FirstOrDefault();

                if (knight != null)
                {
                    var heroKnight = knight.GetComponent<Hero>();

                    if (heroKnight.Level >= 1)
                    {
                        abilityName = "REDBLOOD";
                        abilityDesc = "Deal bonus +1 defence";
                    }
                    if (heroKnight.Level >= 7)
                    {
                        abilityName = "REDBLOOD: WILD";
                        abilityDesc = "Deal bonus +3 defence";
                    }
                    if (heroKnight.Level >= 9)
                    {
                        abilityName = "REDBLOOD: MAX";
                        abilityDesc = "Deal bonus +4 defence";
                    }
                }
            }

            if (name.ToUpper() == "INSPIRE")
            {
                // Same tiering again, keyed on the first hero whose name contains "Wizard".
                var hero = Pixelplacement.Singleton<GuiController>.Instance.Heros
                    .Where(hero => hero.name.Contains("Wizard")).FirstOrDefault();

                if (hero != null)
                {
                    var heroClass = hero.GetComponent<Hero>();

                    if (heroClass.Level >= 1)
                    {
                        abilityName = "INSPIRE";
                        abilityDesc = "Allies deal bonus +1 damage";
                    }
                    if (heroClass.Level >= 7)
                    {
                        abilityName = "INSPIRE: WILD";
                        abilityDesc = "Allies deal bonus +2 damage";
                    }
                    if (heroClass.Level >= 9)
                    {
                        abilityName = "INSPIRE: MAX";
                        abilityDesc = "Allies deal bonus +3 damage";
                    }
                }
            }

        }
    }
}
