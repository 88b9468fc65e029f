/*
 * A one-turn ground effect that moves a unit standing on it to a random cell. It sets its duration
 * to 1 and removes itself at the next turn start. The trigger callbacks decide who is moved: the
 * first stay event after an exit runs the scope and tag filter, and a living unit that passes is
 * relocated by updating both cells and its transform.
 */
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class BlackholeGround : GroundEffect
    {
        public TrapDamageScope TrapDamageScope;
        private MyUnit hitUnit;
        /// <summary>
        /// Gates OnTriggerStay so the move runs once per stay, and any trigger exit clears it.
        /// </summary>
        private bool IsStayed;

        void Start()
        {
            Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Duraton = 1;
        }

        private void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {
            RemoveGroundEffect();
        }

        public override void SetCellFlag()
        {
            base.SetCellFlag();
            Cell.groundEffectType = GroundEffectType.Blackhole;
        }

        private void OnTriggerExit(Collider other)
        {
            hitUnit = null;
            IsStayed = false;
        }
        private void OnTriggerStay(Collider other)
         {
            if (!IsStayed)
            {
                IsStayed = true;
                EnterBlackhoe(other);
            }
        }

        void EnterBlackhoe(Collider other)
        {
            // Hero scope skips Enemy-tagged colliders and Enemy scope skips Player-tagged ones,
            // while colliders with neither tag are ignored below.
            if (TrapDamageScope == TrapDamageScope.Hero && other.gameObject.tag == "Enemy")
                return;
            if (TrapDamageScope == TrapDamageScope.Enemy && other.gameObject.tag == "Player")
                return;
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Enemy")
            {
                hitUnit = other.gameObject.GetComponent<MyUnit>();
                if(hitUnit == null)
                    return;
                if (hitUnit.IsDead)
                    return;
                SwapPosition();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
        }

        void SwapPosition()
        {
            var other = Singleton<GuiController>.Instance.FetchRandomCell();
            if(other == null)
                return;
            hitUnit.Cell.ClearCellStatus();
            other.IsTaken = true;
            other.UnitOnCell = hitUnit.gameObject;
            hitUnit.Cell = other;
            hitUnit.transform.position = other.transform.position + new Vector3(0f, 2.45f, 0f);
        }
    }
}
