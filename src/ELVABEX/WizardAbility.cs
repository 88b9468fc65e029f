/*
 * Shows only the Wizard abilities that its hero's level unlocks. On start it collects the Ability
 * components under this object and finds the first hero in GuiController's list whose name
 * contains Wizard. It then activates as many abilities as that hero's level and deactivates the
 * rest.
 */
using Pixelplacement;
using UnityEngine;
using System.Linq;

namespace ELVABEX
{
    public class WizardAbility : MonoBehaviour
    {
        private void Start()
        {
            // GetComponentsInChildren returns components in hierarchy order, so child order
            // decides which ability each level unlocks.
            var abilities = this.GetComponentsInChildren<Ability>();
            if (abilities == null || abilities.Length == 0)
            {
                Debug.Log($"KnightAbility->Start: abilities is null or length is 0");
                return;
            }
            var heroObj = GuiController.Instance.Heros.Where(hero => hero.name.Contains("Wizard")).FirstOrDefault();
            if (heroObj == null)
            {
                Debug.Log($"KnightAbility->Start: heroObj is null");
                return;
            }
            var level = heroObj.GetComponent<Hero>().Level;
            // Level n enables the first n abilities and hides the rest; a level above
            // abilities.Length enables all of them.
            for(int i = 0; i < level && i < abilities.Length; i++)
            {
                abilities[i].gameObject.SetActive(true);
            }
            for(int i = level; i < abilities.Length; i++)
            {
                abilities[i].gameObject.SetActive(false);
            }
        }
    }
}
