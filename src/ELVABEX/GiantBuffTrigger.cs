/*
 * Runs three hero abilities that can each be used once per instance: an attack buff, a shield and
 * a dizzy attack on nearby enemies. DisplayBuff shows the buttons the hero's level allows, as long
 * as that ability is unused. Each Trigger method sets its used flag before acting, so a second
 * call does nothing. The attack and shield triggers fetch the hero again from the HUD, build a
 * buff, add it to hero.Buffs and apply it, then show a short-lived effect parented to the target
 * and a floating text. The dizzy trigger lowers the luck of each enemy within the hero's attack
 * range.
 */
using System.Collections.Generic;
using UnityEngine;
using Pixelplacement;
using MEC;
namespace ELVABEX
{
    public class GiantBuffTrigger : MonoBehaviour
    {
        /// <summary>
        /// Assigned by the attack and shield triggers, and DisplayBuff and TriggerDizzyAbility read
        /// whatever hero is held here.
        /// </summary>
        [HideInInspector]
        public Hero hero;

        bool isRedBlookBuffUsed;
        bool isShieldBuffUsed;
        bool isDizzyBuffUsed;
        /// <summary>
        /// Collected from the children in Awake, and DisplayBuff shows nothing when none were
        /// found.
        /// </summary>
        AbilityDisplay[] buffs;

        public GameObject RedBloodBuffEffect;
        public GameObject ShieldEffect;
        public GameObject DizzyEffect;
        public GameObject FloatingTextPrefab;

        private Vector3 effectOffset = new Vector3(0, -0.5f, 0);
        private Vector3 floatingTextOffset = new Vector3(0, 2f, 0);
        float buffEffectTime = 3;
        /// <summary>
        /// Defence value passed to ShieldBuff, which the floating text presents as "Invulnerable!".
        /// </summary>
        int shieldDefenceFactor = 1000;
        /// <summary>
        /// Overwritten from the hero's level each time the attack buff fires, and also the amount
        /// shown in the floating text.
        /// </summary>
        int redBloodDefendFactor = 3;
        int shieldDuration = 1;
        int redBloodDuration = 1;
        int actionPointFactor = 1;

        public GameObject Buff1;
        public GameObject Buff2;
        public GameObject Buff3;

        public void Start()
        {
        }
        private void Awake()
        {
            buffs = gameObject.GetComponentsInChildren<AbilityDisplay>();
        }

        private void HideAllBuffs()
        {
            if (Buff1 != null)
                Buff1.SetActive(false);
            if (Buff2 != null)
                Buff2.SetActive(false);
            if (Buff3 != null)
                Buff3.SetActive(false);
        }

        public void DisplayAttackRange(bool doShowAttackRange)
        {
            // The camera zooms in only outside forced attack mode, while the range and
            // ready-to-attack displays run either way.
            if (!InputManager.Instance.ForceAttackMode)
            {
                VirtualCameraManager.Instance.ZoomIn();
            }
            GuiController.Instance.DisplayHeroAttackRange();
            GuiController.Instance.DisplayReadyToAttack(hero);
        }
        public void DisplayBuff()
        {
            // Hidden first so buttons from an earlier call don't stay visible once an ability is
            // used or when there is no hero.
            HideAllBuffs();

            if(hero == null)
                return;

            if (buffs == null || buffs.Length == 0)
                return;


            // Unlocks add up: level 1 to 2 shows Buff1, level 3 to 4 adds Buff2, and level 5 and
            // up adds Buff3, each one only while its ability is unused.
            if (hero.Level >= 1 && !isRedBlookBuffUsed)
            {
                Buff1.SetActive(true);
            }
            if (hero.Level >= 3)
            {
                if (!isRedBlookBuffUsed)
                {
                    Buff1.SetActive(true);
                }
                if (!isShieldBuffUsed)
                {
                    Buff2.SetActive(true);
                }
            }
            if (hero.Level >= 5)
            {
                if (!isRedBlookBuffUsed)
                {
                    Buff1.SetActive(true);
                }
                if (!isShieldBuffUsed)
                {
                    Buff2.SetActive(true);
                }
                if (!isDizzyBuffUsed)
                {
                    Buff3.SetActive(true);
                }
            }

        }


        public void TriggerRedBloodBuff()
        {
            Debug.Log("Giant->TriggerRedBloodBuff");

            hero = GuiController.Instance.HudCanvas.GetComponent<HudManager>().HeroUnit;
            if (hero == null)
                return;

            if (!isRedBlookBuffUsed)
            {
                isRedBlookBuffUsed = true;

                // For example, a level 8 hero passes the 7 check but not the 9 check, which gives
                // "+2 Attack".
                redBloodDefendFactor = GetRedBloodDefendFactor(hero.Level);

                var buff = new AttackBuff(redBloodDuration, redBloodDefendFactor);
                hero.Buffs.Add(buff);

                buff.Apply(hero);

                if (RedBloodBuffEffect != null)
                {
                    // Parented to the hero so it follows the unit, and destroyed after
                    // buffEffectTime, which is 3 seconds.
                    GameObject redBloodEffect = Instantiate(RedBloodBuffEffect, hero.transform.position + effectOffset, Quaternion.identity);
                    redBloodEffect.transform.parent = hero.transform;
                    Destroy(redBloodEffect, buffEffectTime);
                }

                string floatingText = string.Format("+{0} Attack", redBloodDefendFactor);
                ShowFloatingText(floatingText, Color.red, hero);
            }

        }

        /// <summary>
        /// Levels below 7, including levels below 1, give 1; levels 7 to 8 give 2; level 9 and up
        /// gives 3. Later checks override earlier ones.
        /// </summary>
        private int GetRedBloodDefendFactor(int heroLevel)
        {
            var result = 1;
            if (heroLevel >= 1)
                result = 1;
            if (heroLevel >= 7)
                result = 2;
            if (heroLevel >= 9)
                result = 3;


            return result;
        }

        private void ShowFloatingText(string displayText, Color color, MyUnit hero)
        {
            GuiController.Instance.ShowFloatingText(displayText, color, hero);

        }

        public void TriggerShieldAbility()
        {
            Debug.Log("Giant->TriggerShieldAbility");
            hero = HudManager.Instance.HeroUnit;
            if (hero == null)
                return;

            if (!isShieldBuffUsed)
            {
                isShieldBuffUsed = true;

                var buff = new ShieldBuff(shieldDuration, shieldDefenceFactor);
                hero.Buffs.Add(buff);

                buff.Apply(hero);

                if (ShieldEffect != null)
                {
                    GameObject shieldEffect = Instantiate(ShieldEffect, hero.transform.position + effectOffset, Quaternion.identity);
                    shieldEffect.transform.parent = hero.transform;
                    Destroy(shieldEffect, buffEffectTime);
                }
                ShowFloatingText("Invulnerable!", Color.green, hero);
            }

        }

        public void TriggerDizzyAbility()
        {

            Debug.Log("Giant->TriggerDizzyAbility");
            if (!isDizzyBuffUsed)
            {
                isDizzyBuffUsed = true;
                // Unlike the other triggers, this one does not fetch the hero again, so the field
                // must already hold a hero with a Cell.
                var _enemies = InputManager.Instance.GetAliveEnemies();
                var _enemiesUnderAttack = GetEnimiesUnderAttack(_enemies);

                if (_enemiesUnderAttack != null && _enemiesUnderAttack.Count > 0)
                {
                    int luckDecreaseAmt = 50;
                    foreach (var enemy in _enemiesUnderAttack)
                    {
                        // Luck drops by 50 and is clamped to the range 0 to TotalHitPoints, so 30
                        // luck becomes 0 rather than -20; UpdateStatus then refreshes the unit.
                        enemy.LuckHitPoints -= luckDecreaseAmt;
                        enemy.LuckHitPoints = Mathf.Clamp(enemy.LuckHitPoints, 0, enemy.TotalHitPoints);
                        enemy.UpdateStatus();

                        if (DizzyEffect != null)
                        {
                            GameObject dizzyEffect = Instantiate(DizzyEffect, enemy.transform.position + effectOffset, Quaternion.identity);
                            dizzyEffect.transform.parent = enemy.transform;
                            Destroy(dizzyEffect, buffEffectTime);
                        }
                        string floatingText = string.Format("-{0} Luck", luckDecreaseAmt);
                        ShowFloatingText(floatingText, Color.blue, enemy);
                    }
                }


                // The hero gets the dizzy effect and the "Huh!" text even when no enemy was in
                // range.
                if (DizzyEffect != null)
                {
                    GameObject dizzyEffect = Instantiate(DizzyEffect, hero.transform.position + effectOffset, Quaternion.identity);
                    dizzyEffect.transform.parent = hero.transform;
                    Destroy(dizzyEffect, buffEffectTime);
                }
                string floatingText1 = string.Format("Huh!");
                ShowFloatingText(floatingText1, Color.blue, hero);
            }

        }

        /// <summary>
        /// Returns null for a null or empty input. Otherwise it returns the MyUnit components whose
        /// cell distance to the hero's cell is at most hero.AttackRange, and objects without MyUnit
        /// are skipped.
        /// </summary>
        private List<MyUnit> GetEnimiesUnderAttack(List<GameObject> enemies)
        {

            var _enemiesUnderAttack = new List<MyUnit>();
            if (enemies == null)
                return null;
            if (enemies.Count == 0)
                return null;

            foreach (var item in enemies)
            {
                var myUnit = item.GetComponent<MyUnit>();
                if (myUnit != null)
                {
                    if (myUnit.Cell.GetDistance(hero.Cell) <= hero.AttackRange)
                    {
                        _enemiesUnderAttack.Add(myUnit);
                    }
                }
            }
            return _enemiesUnderAttack;

        }

    }
}
