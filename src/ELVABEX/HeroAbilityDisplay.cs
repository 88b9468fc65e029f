/*
 * Sets which Ability components under this object are unlocked, using the level of a named hero.
 * On Start it finds that hero in GuiController.Instance.Heros and unlocks as many abilities, in
 * child order, as the hero's level. It locks the rest.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ELVABEX
{
    public class HeroAbilityDisplay : MonoBehaviour
    {
        public string heroName;
        void Start()
        {
            // GetComponentsInChildren without includeInactive returns active objects only, so
            // abilities under inactive children are not counted.
            Ability[] abilities = GetComponentsInChildren<Ability>();
            if (abilities == null || abilities.Length == 0)
            {
                Debug.Log("KnightAbility->Start: abilities is null or length is 0");
                return;
            }

            if (string.IsNullOrEmpty(heroName))
            {
                Debug.Log("HeroAbilityDisplay: heroName is empty");
                return;
            }

            // Matches by substring and takes the first hero whose HeroName contains heroName.
            GameObject heroObj = GuiController.Instance.Heros.Where(hero => hero.GetComponent<Hero>().HeroName.Contains(heroName)).FirstOrDefault();
            if (heroObj == null)
            {
                Debug.Log("KnightAbility->Start: heroObj is null");
                return;
            }

            int lv = heroObj.GetComponent<Hero>().Level;
            if (TestManager.Instance != null && TestManager.Instance.isSuperTest)
                lv = abilities.Length;
            // Example: level 2 with four abilities unlocks indices 0 and 1 and locks 2 and 3.
            // Level 0 locks all of them.
            for (int i = 0; i < abilities.Length; i++)
            {
                abilities[i].gameObject.SetActive(true);
                if (i < lv)
                {
                    abilities[i].UnlockAbility();
                }
                else
                {
                    abilities[i].isUnlocked = false;
                    // The locked-image refresh is a non-public instance method reached by
                    // reflection. If the type lacks it, only isUnlocked changes.
                    MethodInfo updateAbilityImageMethod = abilities[i].GetType().GetMethod("UpdateAbilityImage", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (updateAbilityImageMethod != null)
                    {
                        updateAbilityImageMethod.Invoke(abilities[i], null);
                    }
                }
            }
        }
    }
}
