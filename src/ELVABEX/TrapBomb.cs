/*
 * Makes an explosive barrel go off by itself. When the AI phase starts, it explodes if an
 * enemy-tagged unit that is not itself a barrel stands next to it. At each turn start it also
 * counts turns and explodes once the count passes two. Both paths need an ExplosionBarrel on the
 * same object.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class TrapBomb : MonoBehaviour
    {
        /// <summary>
        /// Counts the turn starts seen so far; the third one (count 3) triggers the explosion.
        /// </summary>
        private int effectLastTurn = 0;
        private void Start()
        {
            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.NaiveAIStarted += CellGrid_NaiveAIStarted;
        }

        private void CellGrid_NaiveAIStarted(object sender, System.EventArgs e)
        {
            // Skips the handler once this barrel has been destroyed, since it stays subscribed to
            // the grid events.
            if (this == null)
            {
                return;
            }
            ExplosionBarrel explosionBarrel = GetComponent<ExplosionBarrel>();
            if (DoEnemyAround() && explosionBarrel != null)
            {
                explosionBarrel.Explode();
            }
        }

        private void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {
            if (this== null || gameObject== null)
            {
                return;
            }
            ExplosionBarrel explosionBarrel = GetComponent<ExplosionBarrel>();
            effectLastTurn++;
            if (effectLastTurn > 2 && explosionBarrel != null)
            {
                explosionBarrel.Explode();
            }
        }


        /// <summary>
        /// Looks one cell around this object's unit cell and returns true at the first Enemy-tagged
        /// unit without an ExplosionBarrel, so neighbouring barrels do not set each other off. It
        /// returns false when there is no Unit component or when the list is null or empty.
        /// </summary>
        bool DoEnemyAround()
        {
            Unit unit = GetComponent<Unit>();
            if (unit != null)
            {
                List<MyUnit> enemies = GuiController.Instance.FetchUnitsAroundCell(unit.Cell, 1, false);
                if (enemies == null)
                {
                    return false;
                }
                if (enemies.Count <= 0)
                {
                    return false;
                }
                foreach (MyUnit myUnit in enemies)
                {
                    if (myUnit == null)
                    {
                        continue;
                    }
                    ExplosionBarrel explosionBarrel = myUnit.GetComponent<ExplosionBarrel>();
                    if (myUnit.tag == "Enemy" && explosionBarrel == null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
