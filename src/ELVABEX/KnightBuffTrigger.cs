/*
 * Gives the Knight three one-shot combat buffs: rage (extra damage), self-healing and chasing
 * (extra action point). DisplayBuff shows the buff buttons the hero's level unlocks and hides
 * those already used. Each Trigger method reads the current hero from HudManager, applies a buff
 * object and records it in the hero's Buffs list. It then spawns a temporary effect and shows
 * floating text.
 */
using System;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class KnightBuffTrigger : MonoBehaviour
    {
        /// <summary>
        /// DisplayBuff relies on this being assigned from outside; the Trigger methods overwrite it
        /// with HudManager's current hero.
        /// </summary>
        [HideInInspector] public Hero hero;
        public GameObject RageBuffEffect;
        public GameObject SelfHealingEffect;
        public GameObject ChasingEffect;
        public GameObject FloatingTextPrefab;

        public GameObject Buff1;
        public GameObject Buff2;
        public GameObject Buff3;

        /// <summary>
        /// Once set, these flags are not cleared anywhere in this class, so each buff fires at most
        /// once for this component's lifetime.
        /// </summary>
        private bool isRageBuffUsed = false;
        private bool isSelfHealingBuffUsed = false;
        private bool isChasingBuffUsed = false;

        /// <summary>
        /// The effect spawns half a unit below the hero's position.
        /// </summary>
        private Vector3 effectOffset = new Vector3(0f, -0.5f, 0f);
        private Vector3 floatingTextOffset = new Vector3(0f, 2f, 0f);
        private float buffEffectTime = 3f;
        private int healFactor = 1;
        private int rageDamage = 2;
        private int selfHealingDuration = 1;
        private int actionPointFactor = 1;

        private AbilityDisplay[] buffs;

        public void Start()
        {
        }

        /// <summary>
        /// Only used by DisplayBuff as a null check; an empty array still passes.
        /// </summary>
        private void Awake()
        {
            // Get all buffs on the button
            buffs = this.gameObject.GetComponentsInChildren<AbilityDisplay>();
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

        public void DisplayAttackRange(bool doShowAttackRange)
        {
            if (!Singleton<InputManager>.Instance.ForceAttackMode)
                Singleton<VirtualCameraManager>.Instance.ZoomIn();
            
            Singleton<GuiController>.Instance.DisplayHeroAttackRange();
            Singleton<GuiController>.Instance.DisplayReadyToAttack(hero);
        }

        public void DisplayBuff()
        {
            // Everything is hidden first so that used or locked buffs stay hidden when the method
            // returns early or skips them.
            HideAllBuffs();
            if (hero == null)
            {
                return;
            }

            if (buffs == null)
            {
                return;
            }

            // Unlock thresholds are level 1 for rage, 3 for self-healing and 5 for chasing. A
            // level-4 hero with rage already used sees only Buff2.
            if (hero.Level >= 1 && !isRageBuffUsed)
            {
                Buff1.SetActive(true);
            }

            if (hero.Level >= 3)
            {
                if (!isRageBuffUsed)
                {
                    Buff1.SetActive(true);
                }

                if (!isSelfHealingBuffUsed)
                {
                    Buff2.SetActive(true);
                }
            }

            if (hero.Level >= 5)
            {
                if (!isRageBuffUsed)
                {
                    Buff1.SetActive(true);
                }

                if (!isSelfHealingBuffUsed)
                {
                    Buff2.SetActive(true);
                }

                if (!isChasingBuffUsed)
                {
                    Buff3.SetActive(true);
                }
            }
        }

        public void TriggerRageBuff()
        {
            // The hero is re-read on every trigger, so the buff goes to whichever hero the HUD
            // currently holds.
            hero = Singleton<HudManager>.Instance.HeroUnit;

            if (hero == null)
            {
                return;
            }

            if (!isRageBuffUsed)
            {
                isRageBuffUsed = true;
                // Damage grows with level: for example, level 6 gives +2, level 8 gives +3 and
                // level 9 gives +4.
                rageDamage = GetRageDamage(hero.Level);
                AttackBuff newAttackBuff = new AttackBuff(1, rageDamage);
                // Apply runs before the buff is stored in hero.Buffs.
                newAttackBuff.Apply(hero);
                hero.Buffs.Add(newAttackBuff);

                if (RageBuffEffect != null)
                {
                    // The effect is parented to the hero so it follows the hero, and it is
                    // destroyed after buffEffectTime (3 s).
                    GameObject effectTemp = Instantiate(RageBuffEffect, hero.transform.position + effectOffset, Quaternion.identity);
                    effectTemp.transform.parent = hero.transform;
                    Destroy(effectTemp, buffEffectTime);
                }

                var displayText = string.Format("+{0} Damage", rageDamage);
                ShowFloatingText(displayText, Color.red, hero);
            }
        }

        /// <summary>
        /// Levels below 1 also get 2 because of the initial value; the checks run in rising order,
        /// so the highest threshold reached wins.
        /// </summary>
        private int GetRageDamage(int heroLevel)
        {
            int damage = 2;

            if (heroLevel >= 1)
            {
                damage = 2;
            }

            if (heroLevel >= 7)
            {
                damage = 3;
            }

            if (heroLevel >= 9)
            {
                damage = 4;
            }

            return damage;
        }

        private void ShowFloatingText(string displayText, Color color, Hero hero)
        {
            Singleton<GuiController>.Instance.ShowFloatingText(displayText, color, hero, 0f);
        }

        /// <summary>
        /// The heal amount is the fixed healFactor of 1 and, unlike rage, does not scale with
        /// level.
        /// </summary>
        public void TriggerSelfHealingAbility()
        {
            hero = Singleton<HudManager>.Instance.HeroUnit;

            if (hero == null)
            {
                return;
            }

            if (!isSelfHealingBuffUsed)
            {
                isSelfHealingBuffUsed = true;
                HealingBuff newHealingBuff = new HealingBuff(1, healFactor);
                newHealingBuff.Apply(hero);
                hero.Buffs.Add(newHealingBuff);

                if (SelfHealingEffect != null)
                {
                    GameObject effectTemp = Instantiate(SelfHealingEffect, hero.transform.position + effectOffset, Quaternion.identity);
                    effectTemp.transform.parent = hero.transform;
                    Destroy(effectTemp, buffEffectTime);
                }

                var displayText = string.Format("+{0} HP", healFactor);
                ShowFloatingText(displayText, Color.green, hero);
            }
        }

        /// <summary>
        /// This grants one action point through an ActionPointBuff and shows blue floating text.
        /// </summary>
        public void TriggerChasingAbility()
        {
            hero = Singleton<HudManager>.Instance.HeroUnit;

            if (hero == null)
            {
                return;
            }

            if (!isChasingBuffUsed)
            {
                isChasingBuffUsed = true;
                ActionPointBuff newAPBuff = new ActionPointBuff(1, actionPointFactor);
                newAPBuff.Apply(hero);
                hero.Buffs.Add(newAPBuff);

                if (ChasingEffect != null)
                {
                    GameObject effectTemp = Instantiate(ChasingEffect, hero.transform.position + effectOffset, Quaternion.identity);
                    effectTemp.transform.parent = hero.transform;
                    Destroy(effectTemp, buffEffectTime);
                }

                var displayText = string.Format("+{0} Action", actionPointFactor);
                ShowFloatingText(displayText, Color.blue, hero);
            }
        }
    }
}
