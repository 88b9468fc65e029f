/*
 * Holds one ability panel per hero type and hides all four in Awake, skipping any panel left
 * unassigned, so each assigned panel starts inactive.
 */
using UnityEngine;
using Pixelplacement;
namespace ELVABEX
{
    public class HeroAbilityCanvas : MonoBehaviour
    {
        public GameObject KnightAbility;
        public GameObject WizardAbility;
        public GameObject GiantAbility;
        public GameObject DrawfAbility;
        // Use this for initialization
        void Awake()
        {
            // Awake runs before any Start, so these panels are already hidden when other scripts
            // start.
            if (KnightAbility != null)
                KnightAbility.SetActive(false);
            if (WizardAbility != null)
                WizardAbility.SetActive(false);
            if (GiantAbility != null)
                GiantAbility.SetActive(false);
            if (DrawfAbility != null)
                DrawfAbility.SetActive(false);
        }
    }
}
