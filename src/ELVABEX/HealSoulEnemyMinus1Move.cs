/*
 * Enemy soul that takes 1 movement from every living hero while it lives and returns it on death.
 * AppplyBuff lowers TotalMovementPoints and MovementPoints and sets Is1MoveMinus. The destroyed
 * handler, hooked in Start, raises the total back for flagged heroes and clears the flag.
 */
using DG.Tweening;
using Pixelplacement;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class HealSoulEnemyMinus1Move : SoulEnemy
    {
        private int moveFactor = 1;

        private void Start()
        {
            var myUnit = GetComponent<MyUnit>();
            myUnit.UnitDestroyed += HealSoulEnemy1HP_UnitDestroyed;
        }

        private void HealSoulEnemy1HP_UnitDestroyed(object sender, AttackEventArgs e)
        {
            List<MyUnit> heroes = Singleton<GuiController>.Instance.FetchAllHeroes(false);
            if (heroes != null)
            {
                if (heroes.Count > 0)
                {
                    foreach (var hero in heroes)
                    {
                        if (hero.IsDead)
                        {
                            continue;
                        }
                        if (hero.Is1MoveMinus)
                        {
                            // Current points come back only if the hero's turn is not marked
                            // finished. A hero at 1 of 2 mid-turn returns to 2 of 3, while a
                            // finished one keeps its current points and regains only the total.
                            if (!(hero.UnitState is UnitStateMarkedAsFinished))
                            {
                                hero.MovementPoints += moveFactor;
                            }

                            hero.Is1MoveMinus = false;
                            hero.TotalMovementPoints += moveFactor;
                            hero.UpdateStatus();
                            
                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("+{0} Move", moveFactor), Color.white, hero);
                        }
                    }
                }
            }
        }

        public override void AppplyBuff()
        {
            List<MyUnit> heroes = Singleton<GuiController>.Instance.FetchAllHeroes(false);
            if (heroes != null)
            {
                if (heroes.Count > 0)
                {
                    foreach (var hero in heroes)
                    {
                        // Skips this soul's own unit if the hero list contains it.
                        if (GetComponent<MyUnit>() == hero)
                        {
                            continue;
                        }
                        if (hero.IsDead)
                        {
                            continue;
                        }
                        // The flag stops stacking: 3 of 3 becomes 2 of 2 once, and repeated calls
                        // leave it there.
                        if (!hero.Is1MoveMinus)
                        {
                            hero.Is1MoveMinus = true;
                            hero.TotalMovementPoints -= moveFactor;
                            hero.MovementPoints -= moveFactor;
                            hero.UpdateStatus();

                            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0} Move", moveFactor), Color.red, hero);
                        }
                    }
                }
            }
        }
    }
}
