/*
 * Boss behaviour that buffs its side every few turns and becomes enraged once it is badly hurt.
 * Start caches the boss unit and subscribes to the grid's turn events. Each turn start advances a
 * counter and, on every AttackBuffFreq-th start, uses the controller's random factor to choose
 * between buffing all enemies' attack or defence and healing the boss. Each turn end checks for
 * rage. Both handlers do nothing once the boss unit is missing or dead.
 */
using System;
using UnityEngine;

namespace ELVABEX
{
    public class PigButcherBoss : MonoBehaviour
    {
        public int AttackBuffFreq = 2;
        /// <summary>
        /// Counts turn starts seen while the boss lives, starting at 1 and incremented before the
        /// check, so with AttackBuffFreq 2 the buff fires on the first, third and fifth starts.
        /// </summary>
        private int turnCount = 1;

        private MyUnit bossUnit;

        private bool isRageMode;

        // Start is called before the first frame update
        void Start()
        {
            this.bossUnit = GetComponent<MyUnit>();
            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnEnded += CellGrid_TurnEnded;
        }

        private void CellGrid_TurnEnded(object sender, EventArgs e)
        {
            this.CheckRageMode();
        }

        private void TriggerBuff()
        {
            if (this.bossUnit == null)
            {
                return;
            }

            if (this.bossUnit.IsDead)
            {
                return;
            }

            turnCount++;

            if (turnCount % AttackBuffFreq == 0)
            {
                // Below 33, every enemy receives an AttackBuff and shows its attack value plus
                // one, and the boss plays its Summon animation once for each enemy.
                if (Pixelplacement.Singleton<GuiController>.Instance.FetchRandomFactor() < 33)
                {
                    var enemies = Pixelplacement.Singleton<GuiController>.Instance.FetchAllEnemeies();
                    foreach (var u in enemies)
                    {
                        var attackBuff = new AttackBuff(1, 1); // only boost by 1
                        u.Buffs.Add(attackBuff);
                        u.ShowAttackOrDefendNum(true, u.AttackFactor + 1);
                        Pixelplacement.Singleton<GuiController>.Instance.ShowEnemyBuffEffect(u);
                        Pixelplacement.Singleton<SoundManager>.Instance.PlayEnemyBuffSound();

                        this.bossUnit.TriggerAnimation("Summon");
                    }
                }
                else if (Pixelplacement.Singleton<GuiController>.Instance.FetchRandomFactor() >= 33 &&
                         Pixelplacement.Singleton<GuiController>.Instance.FetchRandomFactor() < 66)
                {
                    var enemies = Pixelplacement.Singleton<GuiController>.Instance.FetchAllEnemeies();
                    foreach (var u in enemies)
                    {
                        var defenceBuff = new DefenceBuff(1, 1); // only boost by 1
                        u.Buffs.Add(defenceBuff);
                        u.ShowAttackOrDefendNum(true, u.DefenceFactor + 1);

                        
                        Pixelplacement.Singleton<GuiController>.Instance.ShowEnemyBuffEffect(u);
                        Pixelplacement.Singleton<SoundManager>.Instance.PlayEnemyBuffSound();


                        this.bossUnit.TriggerAnimation("Summon");
                    }
                }
                else
                {
                    // The heal branch raises only the boss's hit points and refreshes its status
                    // display.
                    this.bossUnit.CurrentHitPoints += 2; // only boost by 2
                    this.bossUnit.UpdateStatus();

                    Pixelplacement.Singleton<GuiController>.Instance.ShowEnemyBuffEffect(this.bossUnit);
                    Pixelplacement.Singleton<SoundManager>.Instance.PlayEnemyBuffSound();
                }
            }
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {
            this.TriggerBuff();
        }

        private void CheckRageMode()
        {
            // isRageMode makes the rage apply at most once per boss.
            if(this.bossUnit == null || this.bossUnit.IsDead || this.isRageMode)
            {
                return;
            }

            // Uses integer division: with 25 total hit points the threshold is 12, so rage starts
            // at 11 or below.
            if (this.bossUnit.CurrentHitPoints < this.bossUnit.TotalHitPoints / 2 )
            {
                // Doubles the current AttackFactor, so any earlier change to it is doubled too.
                this.bossUnit.AttackFactor *= 2;
                // The new attack number is shown only for physical attackers.
                if(this.bossUnit.attackType == AttackType.Physical)
                {
                    this.bossUnit.ShowAttackOrDefendNum(true, this.bossUnit.AttackFactor);
                }

                Pixelplacement.Singleton<GuiController>.Instance.ShowEnemyBuffEffect(this.bossUnit);
                Pixelplacement.Singleton<SoundManager>.Instance.PlayEnemyBuffSound();

                this.isRageMode = true;
            }
        }

    }
}
