/*
 * Shows a hero's name, combat stats and avatar on a panel that starts hidden and becomes visible
 * once Display gets a hero with a non-empty name.
 */
using ELVABEX;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ELVABEX
{
    public class HeroInfo : MonoBehaviour
    {
        [Header("UI"), SerializeField] public TMP_Text HeroNameText;
        [SerializeField] public TMP_Text AttackText;
        [SerializeField] public TMP_Text DefenseText;
        [SerializeField] public TMP_Text MovementText;
        [SerializeField] public TMP_Text RangeText;
        [SerializeField] public TMP_Text ActionPointsText;

        [SerializeField] public Image AvartarImg;

        /// <summary>
        /// Records that the panel has been filled at least once; it is never reset to false.
        /// </summary>
        private bool _displayed;

        private void Start()
        {
            // If Display runs before this Start, the panel stays shown.
            if (!_displayed)
                gameObject.SetActive(false);
        }

        public void Display(Hero hero)
        {
            // A null hero, or one with an empty name, leaves the texts, the avatar and the panel's
            // visibility as they were.
            if (hero == null)
                return;
            if (string.IsNullOrEmpty(hero.HeroName))
                return;

            // Set the hero information in the UI
            HeroNameText.text = hero.HeroName;
            AttackText.text = hero.AttackFactor.ToString();
            DefenseText.text = hero.DefenceFactor.ToString();
            MovementText.text = hero.MovementPoints.ToString();
            RangeText.text = hero.AttackRange.ToString();
            ActionPointsText.text = hero.ActionPoints.ToString();

            // Set the avatar image
            AvartarImg.sprite = hero.AvartarImg;

            // Set before activation so that Start, which runs once the object is active, already
            // sees true and keeps the panel shown.
            _displayed = true;
            gameObject.SetActive(true);
        }

        private void UpdateNameAndDesc(string name, string desc)
        {

        }

    }
}
