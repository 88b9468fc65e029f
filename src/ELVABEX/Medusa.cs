/*
 * Boss behaviour that, every few turns, stops one random living hero from acting. Start caches the
 * unit on the same object and subscribes to the grid's turn-start event. Each turn start runs the
 * lock check, which does nothing once the boss unit is missing or dead.
 */
using System;
using UnityEngine;

namespace ELVABEX
{
    public class Medusa : MonoBehaviour
    {
        public int LockFreq = 3;

        private MyUnit bossUnit;

        // Start is called before the first frame update
        void Start()
        {
            this.bossUnit = GetComponent<MyUnit>();
            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {
            this.LockHero();
        }

        private void LockHero()
        {
            if (this.bossUnit == null)
            {
                return;
            }

            if (this.bossUnit.IsDead)
            {
                return;
            }

            // Runs on turns whose count divides by LockFreq; with the default 3 that is turn
            // counts 0, 3, 6, 9 and so on.
            if (Pixelplacement.Singleton<GuiController>.Instance.TurnCount % LockFreq == 0)
            {
                var heroes = Pixelplacement.Singleton<GuiController>.Instance.FetchAllHeroes().FindAll(u => !u.IsDead);
                if(heroes == null)
                {
                    return;
                }

                if(heroes.Count == 0)
                {
                    return;
                }

                // Random.Range with ints excludes the upper bound, so with 4 living heroes it
                // picks an index from 0 to 3.
                var luckyHero = heroes[UnityEngine.Random.Range(0, heroes.Count)];

                if (luckyHero == null)
                {
                    return;
                }

                if (luckyHero.IsDead)
                {
                    return;
                }

                this.bossUnit.TriggerAnimation("Attack01");
                Pixelplacement.Singleton<GuiController>.Instance.ShowEnemyBuffEffect(this.bossUnit);
                Pixelplacement.Singleton<SoundManager>.Instance.PlayEnemyBuffSound();

                // Ending both the action and the move leaves the chosen hero unable to act.
                luckyHero.FinishAction();
                luckyHero.FinishMove();

                Pixelplacement.Singleton<GuiController>.Instance.ShowEnemyBuffEffect(luckyHero);
                Pixelplacement.Singleton<SoundManager>.Instance.PlayEnemyBuffSound();
            }
        }
    }
}
