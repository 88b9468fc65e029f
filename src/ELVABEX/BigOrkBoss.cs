/*
 * Drives a boss unit's turn-based behaviour by listening to the cell grid's turn events. At each
 * turn start it advances a turn counter and, every AttackBuffFreq turns, raises the attack of
 * every enemy returned by the GUI controller by one. At each turn end it checks whether the boss
 * has fallen below half its total hit points and, the first time it has, doubles the boss's own
 * attack.
 */
using DG.Tweening;
using Pixelplacement;
using Pixelplacement.TextEffects;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace ELVABEX {
    public class BigOrkBoss : MonoBehaviour 
    {
        private MyUnit bossUnit;
        public int AttackBuffFreq = 2;
        /// <summary>
        /// Starts at 1 and is incremented before the check, so with AttackBuffFreq 2 the first turn
        /// start gives 2 and buffs, and later buffs land on counts 4, 6 and so on.
        /// </summary>
        private int turnCount = 1;
        private bool isRageMode;
        void Start()
        {
            bossUnit = GetComponent<MyUnit>();
            Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Singleton<GuiController>.Instance.CellGrid.TurnEnded += CellGrid_TurnEnded;
        }

        private void CellGrid_TurnEnded(object sender, EventArgs e)
        {
            CheckRageMode();
        }

        void IncreaseAttack()
        {
            if (bossUnit == null)
                return;
            if (bossUnit.IsDead)
                return;
            turnCount += 1;
            // AttackBuffFreq is the modulo divisor, so it must be nonzero.
            if (turnCount % AttackBuffFreq == 0)
            {
                var enemies = Singleton<GuiController>.Instance.FetchAllEnemeies(false);
                foreach (var item in enemies)
                {
                    var buff = new AttackBuff(1, 1);
                    item.Buffs.Add(buff);
                    item.AttackFactor += 1;
                    item.ShowAttackOrDefendNum(true, item.AttackFactor);
                    Singleton<GuiController>.Instance.ShowEnemyBuffEffect(item);
                    Singleton<SoundManager>.Instance.PlayEnemyBuffSound();
                    bossUnit.TriggerAnimation("Summon");
                }
            }
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {
            IncreaseAttack();
        }

        private void CheckRageMode()
        {
            // The isRageMode flag makes the doubling happen only once.
            if (bossUnit == null || bossUnit.IsDead || isRageMode)
                return;
            if (bossUnit.CurrentHitPoints < bossUnit.TotalHitPoints / 2)
            {
                bossUnit.AttackFactor *= 2;
                if(bossUnit.attackType == AttackType.Physical)
                    bossUnit.ShowAttackOrDefendNum(true, bossUnit.AttackFactor);
                Singleton<GuiController>.Instance.ShowEnemyBuffEffect(bossUnit);
                Singleton<SoundManager>.Instance.PlayEnemyBuffSound();
                isRageMode = true;
            }
        }
    }
}
