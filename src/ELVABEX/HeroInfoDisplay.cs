/*
 * Keeps a hero's hit point bar scaled to its share of total hit points, and opens a HeroInfo panel
 * for a hero looked up by name. Start resolves the hero, subscribes to its hit point and luck
 * events and draws the bar once. Both events redraw it.
 */
using DG.Tweening;
using UnityEngine;

namespace ELVABEX
{
    public class HeroInfoDisplay : MonoBehaviour
    {
        public string HeroName;
        public string HeroInfoDesc;
        public GameObject HeroInfoPanel;

        public Hero hero;
        public GameObject HpBar;
        public GameObject LuckBar;

        public void Start()
        {
            if (string.IsNullOrEmpty(HeroName))
            {
                return;
            }

            if (hero == null)
            {
                // A hero assigned in the inspector is kept; the name lookup runs only when none is
                // set.
                hero = GuiController.Instance.FetchHero(HeroName);
            }

            if (hero == null)
            {
                return;
            }

            hero.HitPointChanged += Hero_HitPointChanged;
            hero.LuckHitPointChanged += Hero_LuckHitPointChanged;
            UpdateBars();
        }

        private void Hero_LuckHitPointChanged(object sender, System.EventArgs e)
        {
            if (hero == null)
            {
                return;
            }
            UpdateBars();
        }

        private void Hero_HitPointChanged(object sender, System.EventArgs e)
        {
            if (hero == null)
            {
                return;
            }
            UpdateBars();
        }

        private void UpdateBars()
        {
            if (HpBar == null)
            {
                return;
            }

            // A total of zero skips the update, so there is no division by zero. For example, 30
            // of 40 tweens the X scale to 0.75 over half a second.
            if (hero.TotalHitPoints != 0)
            {
                HpBar.transform.DOScaleX((float)hero.CurrentHitPoints / hero.TotalHitPoints, 0.5f);
            }
        }

        public void DisplayHeroInfo()
        {
            if (HeroInfoPanel == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(HeroName))
            {
                return;
            }

            // Looks the hero up again by name instead of using the hero field.
            var hero = GuiController.Instance.FetchHero(HeroName);
            if (hero == null)
            {
                return;
            }

            HeroInfoPanel.GetComponent<HeroInfo>().Display(hero);
        }
    }
}
