/*
 * Shows a HUD description when the mouse is over a unit. The title comes from the unit's localized
 * name, and the description is localized using its own text as the key. Soul enemies and hostages
 * show zeroed stats, other non-player units show their attack, defence, action and movement
 * values, and player units use the item description panel instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;

namespace ELVABEX
{
    public class UnitDescription : MonoBehaviour
    {
        public Sprite ItemImage;

        public string Title;        

        [TextArea]
        public string Description;
        /// <summary>
        /// A translation that is empty or equal to the key counts as missing, and the raw unit name
        /// is returned.
        /// </summary>
        private string GetLocalizedTitle(string unitName)
        {
            string translation = LocalizationManager.GetTranslation(unitName);

            if (!string.IsNullOrEmpty(translation) && translation != unitName)
                return translation;

            return unitName;  // fallback if no localization found
        }

        private string GetLocalizedDescription(string key, string fallback)
        {
            string translation = LocalizationManager.GetTranslation(key);

            if (!string.IsNullOrEmpty(translation) && translation != key)
                return translation;

            return fallback; // fallback if no localization found
        }

        protected void Start()
        {
           
        }

        void OnMouseEnter()
        {
            MyUnit myUnit = GetComponent<MyUnit>();

            // Objects without a MyUnit show nothing on hover.
            if (myUnit == null)
            {
                return;
            }
            bool isHostage = GetComponent<Hostage>() != null;
            SoulEnemy soulEnemy = myUnit.GetComponent<SoulEnemy>();

            Title = GetLocalizedTitle(myUnit.UnitName);
            // Description serves as both key and fallback, and the result is stored back into the
            // field.
            Description = GetLocalizedDescription(Description, Description);

            if (soulEnemy != null)
            {
                Pixelplacement.Singleton<HudManager>.Instance.DisplayUnitDescription(Title, Description, ItemImage,0,0,0,0);
            }
            else if (myUnit != null && myUnit.tag != "Player")
            {
                if (isHostage)
                {
                    Pixelplacement.Singleton<HudManager>.Instance.DisplayUnitDescription(Title, Description, ItemImage,0,0,0,0);
                }                  
                else
                {
                    Pixelplacement.Singleton<HudManager>.Instance.DisplayUnitDescription(Title, Description,ItemImage, myUnit.AttackFactor, myUnit.DefenceFactor, myUnit.ActionPoints, myUnit.MovementPoints);
                }
               
            }
            else
            {
                Pixelplacement.Singleton<HudManager>.Instance.DisplayItemDescription(Title, Description);
            }
        }

        void OnMouseExit()
        {
            MyUnit myUnit = GetComponent<MyUnit>();
            // Mirrors OnMouseEnter: non-player units hide the unit panel, while player units and
            // objects without a MyUnit hide the item panel.
            if (myUnit != null && myUnit.tag != "Player")
            {
                Pixelplacement.Singleton<HudManager>.Instance.HideUnitDescription();
            }
            else
            {
                Pixelplacement.Singleton<HudManager>.Instance.HideItemDescription();
            }
        }
    }
}
