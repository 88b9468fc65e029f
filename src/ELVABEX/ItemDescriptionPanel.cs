/*
 * A popup panel that shows an item or ability. Display stores the name, description, image and
 * four stat values, then writes them into the UI. The image and each stat label are only touched
 * when they are present.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX
{
    public class ItemDescriptionPanel : MonoBehaviour
    {
        public Text NameText;
        public Text DescText;
        public Image ItemImage;

        [HideInInspector] public GameObject AttackText;
        [HideInInspector] public GameObject DefenseText;
        [HideInInspector] public GameObject ActionText;
        [HideInInspector] public GameObject MovementText;

        private string abilityName;
        private string abilityDesc;
        private Sprite avatarImg;
        private int attack;
        private int defense;
        private int action;
        private int movement;

        private void Start()
        {
        }

        /// <summary>
        /// Every stat parameter defaults to 0, so a caller passing only a name and description sets
        /// every assigned stat label to "0".
        /// </summary>
        public void Display(string name, string desc, Sprite avatarImage = null, int attack = 0, int defense = 0, int action = 0, int movement = 0)
        {
            abilityName = name;
            abilityDesc = desc;
            avatarImg = avatarImage;
            this.attack = attack;
            this.defense = defense;
            this.action = action;
            this.movement = movement;

            NameText.text = abilityName;
            DescText.text = abilityDesc;
            // A null avatarImage leaves the sprite from the previous call in place rather than
            // clearing the image.
            if (avatarImg != null)
            {
                ItemImage.sprite = avatarImg;
            }

            // Each stat label is optional; when it is assigned, its GameObject must carry a
            // TMP_Text component or the GetComponent result is null here.
            if (AttackText != null)
                AttackText.GetComponent<TMP_Text>().text = string.Format("{0}", this.attack);

            if (DefenseText != null)
                DefenseText.GetComponent<TMP_Text>().text = string.Format("{0}", this.defense);

            if (ActionText != null)
                ActionText.GetComponent<TMP_Text>().text = string.Format("{0}", this.action);

            if (MovementText != null)
                MovementText.GetComponent<TMP_Text>().text = string.Format("{0}", this.movement);
        }
    }
}
