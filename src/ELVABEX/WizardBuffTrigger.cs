/*
 * Runs a wizard hero's ability buttons and what they do. DisplayBuff hides the three button
 * objects, then turns them back on according to the hero's level and which abilities have been
 * used. The inspire, heal-area and power-shot triggers each take the active hero from HudManager,
 * mark their ability as used, apply buffs to the affected units, spawn a short-lived effect and
 * show floating text. Inspire and heal-area use is tracked in two flags on this component. Power
 * shot uses the hero's own IsRepeatableSKillUsed flag and spends luck points.
 */
using System.Collections.Generic;
using UnityEngine;

using Pixelplacement;

namespace ELVABEX
{
    public class WizardBuffTrigger : MonoBehaviour
    {
        /// <summary>
        /// Each trigger overwrites this with HudManager.Instance.HeroUnit. DisplayBuff,
        /// DisplayAttackRange and the heal-range methods use whatever hero was assigned last.
        /// </summary>
        [HideInInspector] public Hero hero;

        /// <summary>
        /// Both flags are set by their trigger and never cleared in this class, so each ability
        /// fires at most once in the life of this component.
        /// </summary>
        private bool isInspireBuffUsed;
        private bool isHealAreaBuffUsed;
        private AbilityDisplay[] buffs;

        private int healFactor = 1;

        /// <summary>
        /// Each inspire target overwrites this with GetInspireDamage before it is used, so the
        /// value set here is never read.
        /// </summary>
        private int inspireDamage = 2;

        private int selfHealingDuration = 2;

        private int powershotDamage = 2;
        /// <summary>
        /// Sets both whether Buff3 is shown (luck must be at least 4) and how much luck a power
        /// shot takes.
        /// </summary>
        private int powershotLuckCost = 4;

        public GameObject InspireBuffEffect;
        public GameObject HealAreaEffect;
        public GameObject PowerShotEffect;
        public GameObject FloatingTextPrefab;

        /// <summary>
        /// DisplayBuff treats Buff1 as the inspire button, Buff2 as heal area and Buff3 as power
        /// shot.
        /// </summary>
        public GameObject Buff1;
        public GameObject Buff2;
        public GameObject Buff3;


        /// <summary>
        /// Places spawned effects half a unit below the target's position.
        /// </summary>
        private Vector3 effectOffset = new Vector3(0, -0.5f, 0);
        private Vector3 floatingTextOffset = new Vector3(0, 2.0f, 0);
        /// <summary>
        /// Number of seconds before a spawned effect object is destroyed.
        /// </summary>
        private float buffEffectTime = 3f;

        // Start is called before the first frame update
        public void Start()
        {
        }

        private void Awake()
        {
            buffs = this.gameObject.GetComponentsInChildren<AbilityDisplay>();
        }

        private void FinishAction()
        {
        }

        private void HideAllBuffs()
        {
            if (Buff1 != null)
            {
                Buff1.SetActive(false);
            }
            if (Buff2 != null)
            {
                Buff2.SetActive(false);
            }
            if (Buff3 != null)
            {
                Buff3.SetActive(false);
            }
        }

        /// <summary>
        /// Hides all buttons first, so a button for a used ability stays off. The level tiers add
        /// up: at level 1–2 only Buff1 can show, at 3–4 Buff2 is added, and at 5 or higher Buff3 is
        /// added. At level 0 or below, nothing is shown. Example: a level 4 hero whose inspire is
        /// used sees only Buff2.
        /// </summary>
        public void DisplayBuff()
        {
            HideAllBuffs();
            if (hero == null)
            {
                return;
            }
            if (buffs == null)
            {
                return;
            }

            if (hero.Level >= 1)
            {
                if (!isInspireBuffUsed)
                {
                    Buff1.SetActive(true);
                }
            }

            if (hero.Level >= 3)
            {
                if (!isInspireBuffUsed)
                {
                    Buff1.SetActive(true);
                }
                if (!isHealAreaBuffUsed)
                {
                    Buff2.SetActive(true);
                }
            }
            if (hero.Level >= 5)
            {
                if (!isInspireBuffUsed)
                {
                    Buff1.SetActive(true);
                }
                if (!isHealAreaBuffUsed)
                {
                    Buff2.SetActive(true);
                }
                if (!hero.IsRepeatableSKillUsed)
                {
                    // Power shot also needs enough luck. For example, a hero with 3 luck does not
                    // see Buff3, even if the skill is unused.
                    if (hero.LuckHitPoints >= powershotLuckCost)
                    {
                        Buff3.SetActive(true);
                    }
                }
            }
        }


        public void TriggerIgnitAbility()
        {
            Debug.Log("WizardBuffTrigger->TriggerIgnitAbility");
        }

        /// <summary>
        /// Buffs every living hero in GuiController.Instance.Heros whose cell is within the
        /// caster's AttackRange. Each one gets an AttackBuff and a LuckAttackBuff of the same
        /// amount. Each buff is applied at once and also stored in that hero's Buffs list.
        /// </summary>
        public void TriggerInspireBuff()
        {
            Debug.Log("WizardBuffTrigger->TriggerInspireButff");
            hero = HudManager.Instance.HeroUnit;
            if (hero == null)
            {
                return;
            }
            if (!isInspireBuffUsed)
            {
                isInspireBuffUsed = true;
                foreach (GameObject heroObj in GuiController.Instance.Heros)
                {
                    if (heroObj == null)
                    {
                        continue;
                    }
                    Hero hero2 = heroObj.GetComponent<Hero>();
                    if (hero2 == null)
                    {
                        continue;
                    }
                    int distance = hero.Cell.GetDistance(hero2.Cell);
                    // Heroes with zero or fewer hit points are skipped. The distance is worked out
                    // before this check, but it is only used after it.
                    if (hero2.CurrentHitPoints <= 0)
                    {
                        continue;
                    }

                    if (distance <= hero.AttackRange)
                    {
                        // Depends on the caster's level. For example, a level 8 caster gives +2,
                        // and the text reads "+2 Damage".
                        inspireDamage = GetInspireDamage(hero.Level);
                        AttackBuff attackBuff = new AttackBuff(1, inspireDamage);
                        attackBuff.Apply(hero2);

                        hero2.Buffs.Add(attackBuff);


                        LuckAttackBuff LuckAttackBuff = new LuckAttackBuff(1, inspireDamage);
                        LuckAttackBuff.Apply(hero2);

                        hero2.Buffs.Add(LuckAttackBuff);

                        //instanceiate effect
                        if (InspireBuffEffect != null)
                        {
                            GameObject fx = (GameObject)Instantiate(InspireBuffEffect, hero2.transform.position + effectOffset, Quaternion.identity);
                            // The effect is parented to the caster, not the target, so it moves
                            // with the caster until it is destroyed after buffEffectTime.
                            fx.transform.parent = hero.transform;
                            Destroy(fx, buffEffectTime);
                        }

                        // display
                        string displayText = string.Format("+{0} Damage", inspireDamage);
                        ShowFloatingText(displayText, Color.red, hero2);

                    }

                }
            }
        }

        /// <summary>
        /// Levels below 7 give 1, levels 7–8 give 2, and levels 9 and up give 3. The local variable
        /// hides the field of the same name.
        /// </summary>
        private int GetInspireDamage(int heroLevel)
        {
            int inspireDamage = 1;
            if (heroLevel >= 1) inspireDamage = 1;
            if (heroLevel >= 7) inspireDamage = 2;
            if (heroLevel >= 9) inspireDamage = 3;

            return inspireDamage;
        }

        private void ShowFloatingText(string displayText, Color color, Hero hero)
        {
            GuiController.Instance.ShowFloatingText(displayText, color, hero);
        }

        /// <summary>
        /// Zooms the camera in only when force-attack mode is off. It then always asks
        /// GuiController to show the attack range and the ready-to-attack state for the current
        /// hero field.
        /// </summary>
        public void DisplayAttackRange(bool doShowAttackRange)
        {
            if (!InputManager.Instance.ForceAttackMode)
            {
                VirtualCameraManager.Instance.ZoomIn();
            }
            GuiController.Instance.DisplayHeroAttackRange();
            GuiController.Instance.DisplayReadyToAttack(hero);
        }

        /// <summary>
        /// Heals living units within the caster's AttackRange, taken from the combined
        /// heroes-and-hostages list. Entries without a Hero component are skipped, so a hostage is
        /// healed only if it carries one.
        /// </summary>
        public void TriggerHealAreaAbility()
        {
            Debug.Log("WizardBuffTrigger->TriggerHealAreaAbility");
            hero = HudManager.Instance.HeroUnit;
            if (hero == null)
            {
                return;
            }
            if (!isHealAreaBuffUsed)
            {
                isHealAreaBuffUsed = true;
                List<MyUnit> heroesObjs = GuiController.Instance.FetchAllHeroes();
                List<MyUnit> hostageObjs = GuiController.Instance.FetchAllHostages();
                // Adds the hostages to the list returned for heroes, so a single loop handles both
                // groups.
                heroesObjs.AddRange(hostageObjs);
                List<MyUnit> unitsObjs = heroesObjs;
                foreach (MyUnit unitObj in unitsObjs)
                {
                    Hero Unit = unitObj.GetComponent<Hero>();
                    if (Unit == null)
                    {
                        continue;
                    }
                    int distance = hero.Cell.GetDistance(Unit.Cell);
                    if (Unit.CurrentHitPoints <= 0)
                    {
                        continue;
                    }
                    if (distance <= hero.AttackRange)
                    {
                        // The heal amount is a third of total hit points, using integer division.
                        // For example, 100 total gives 33, and 2 gives 0.
                        HealingBuff healingBuff = new HealingBuff(1, Unit.TotalHitPoints / 3);
                        healingBuff.Apply(Unit);

                        Unit.Buffs.Add(healingBuff);
                        // Status is refreshed after the buff is applied, so the unit shows its new
                        // hit points.
                        Unit.UpdateStatus();

                        //instanceiate effect
                        if (HealAreaEffect != null)
                        {
                            GameObject fx = (GameObject)Instantiate(HealAreaEffect, Unit.transform.position + effectOffset, Quaternion.identity);
                            fx.transform.parent = hero.transform;
                            //destory effect
                            Destroy(fx, buffEffectTime);
                        }

                        // display
                        string displayText = "Healing";
                        ShowFloatingText(displayText, Color.green, Unit);
                    }

                }
            }
        }

        /// <summary>
        /// Affects only the caster: it adds powershotDamage through an AttackBuff and takes
        /// powershotLuckCost from luck. Example: 6 luck drops to 2. The luck requirement is only
        /// checked in DisplayBuff, when it decides whether Buff3 is shown.
        /// </summary>
        public void TriggerPowerShotAbility()
        {
            Debug.Log("WizardBuffTrigger->TriggerPowerShotAbility");
            hero = HudManager.Instance.HeroUnit;
            if (hero == null)
            {
                return;
            }
            if (!hero.IsRepeatableSKillUsed)
            {
                hero.IsRepeatableSKillUsed = true;
                AttackBuff attackBuff = new AttackBuff(1, powershotDamage);
                attackBuff.Apply(hero);

                hero.Buffs.Add(attackBuff);

                hero.LuckHitPoints -= powershotLuckCost;
                // Called after the luck is deducted, so the refresh shows the lower luck.
                hero.UpdateStatus();

                //instanceiate effect
                if (PowerShotEffect != null)
                {
                    GameObject fx = (GameObject)Instantiate(PowerShotEffect, hero.transform.position + effectOffset, Quaternion.identity);
                    fx.transform.parent = hero.transform;
                    Destroy(fx, buffEffectTime);
                }

                // display
                string displayText = string.Format("+{0} Damage", powershotDamage);
                ShowFloatingText(displayText, Color.red, hero);

            }
        }

        /// <summary>
        /// Looks for a Wizard component on the current hero and turns on its HealRangeEffect. If
        /// the hero, the Wizard or the effect is missing, it returns without doing anything.
        /// </summary>
        public void ShowHealRangeEffect()
        {
            if (hero == null)
            {
                return;
            }

            Wizard wizard = hero.GetComponent<Wizard>();
            if (wizard == null)
            {
                return;
            }

            if (wizard.HealRangeEffect == null)
            {
                return;
            }

            wizard.HealRangeEffect.SetActive(true);

        }

        /// <summary>
        /// Does the reverse of ShowHealRangeEffect. It uses the same lookup and does nothing if any
        /// link is missing.
        /// </summary>
        public void HideHealRangeEffect()
        {
            if (hero == null)
            {
                return;
            }

            Wizard wizard = hero.GetComponent<Wizard>();
            if (wizard == null)
            {
                return;
            }

            if (wizard.HealRangeEffect == null)
            {
                return;
            }

            wizard.HealRangeEffect.SetActive(false);
        }
    }
}
