/*
 * Pushes an ability's name and description into an AbilityInfo panel. DisplayAbilityInfo uses only
 * the panel assigned in the Inspector. DisplayMagicInfo can fall back to the GuiController's
 * MagicInfoPanel and then asks the GuiController to show it, and HideMagicInfo just asks it to
 * hide.
 */
using UnityEngine;

namespace ELVABEX
{
    public class AbilityDisplay : MonoBehaviour
    {
        public string AbilityName;

        [TextArea]
        public string AbilityDesc;
        public GameObject AbilityInfoPanel;
        public void DisplayAbilityInfo()
        {
            if (AbilityInfoPanel == null) return;

            if (string.IsNullOrEmpty(AbilityName)) return;

            AbilityInfoPanel.GetComponent<AbilityInfo>().Display(AbilityName, AbilityDesc);

        }

        public void DisplayMagicInfo()
        {
            // The fallback is stored back into the field, so later calls reuse it without another
            // lookup.
            if (AbilityInfoPanel == null)
            {
                AbilityInfoPanel = Pixelplacement.Singleton<GuiController>.Instance.MagicInfoPanel;
            }
            if (AbilityInfoPanel == null) return;

            if (string.IsNullOrEmpty(AbilityName)) return;

            AbilityInfoPanel.GetComponent<AbilityInfo>().Display(AbilityName, AbilityDesc);

            Pixelplacement.Singleton<GuiController>.Instance.ShowMagicInfo(true);
        }

        public void HideMagicInfo()
        {
            Pixelplacement.Singleton<GuiController>.Instance.ShowMagicInfo(false);
        }
    }
}
