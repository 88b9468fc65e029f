/*
 * A trigger that puts one Player- or Enemy-tagged MyUnit at a time into climbing. On entry it
 * flips the unit's climb direction, slows it to climbSpeed, adds 2 to its attack range and plays
 * Climb or ClimbDown. On exit it restores speed, range and the Run animation only if the unit is
 * near the height where the first unit entered. It then rescales the range rune. hitUnit and
 * _isTrigger together hold the one-unit lock.
 */
using DG.Tweening;
using UnityEngine;

namespace ELVABEX
{
    public class Ladder : MonoBehaviour
    {
        public float climbSpeed = .5f;
        private MyUnit hitUnit;
        private float originalSpeed = 6.0f;
        private Vector3 originalPos;
        private bool isFirstTime = true;
        /// <summary>
        /// Height tolerance above originalPos.y: with originalPos.y = 0, exiting at y 0.8 restores
        /// normal stats, while exiting at y 3 keeps climbSpeed and the +2 range.
        /// </summary>
        private float unitOffset = 1.0f;
        private bool _isTrigger;

        void Start()
        {
        }

        /// <summary>
        /// The rollback runs when the stored hitUnit itself exits and clears the one-unit lock taken
        /// in OnTriggerEnter.
        /// </summary>
        void OnTriggerExit(Collider other)
        {
            if (!hitUnit)
                return;

            if (!_isTrigger)
                return;

            if (other.gameObject != hitUnit.gameObject)
                return;

            if (hitUnit.transform.position.y <= originalPos.y + unitOffset)
            {
                hitUnit.Speed = hitUnit.MovementSpeed;
                hitUnit.AttackRange = hitUnit.OriginalAttackRange;
                hitUnit.GetComponentInChildren<Animator>().SetTrigger("Run");
            }

            // SetRune reads hitUnit, so it must run before hitUnit is cleared.
            SetRune();
            hitUnit = null;
            _isTrigger = false;
        }

        void OnTriggerStay(Collider other)
        {
        }

        void OnTriggerEnter(Collider other)
        {
            // While a unit holds the lock, any other collider entering is ignored.
            if (_isTrigger)
                return;

            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Enemy")
            {
                // A dead unit returns below before _isTrigger is set, so its later exit stops at
                // the _isTrigger check.
                hitUnit = other.gameObject.GetComponent<MyUnit>();
                //Get unit reference
                if (hitUnit == null)
                    return;

                if (hitUnit.IsDead)
                    return;

                //Get original Pos
                if (isFirstTime)
                    originalPos = hitUnit.transform.position;

                //Set Is Climb Up
                hitUnit.IsClimbUpLadder = !hitUnit.IsClimbUpLadder;

                isFirstTime = false;

                hitUnit.Speed = climbSpeed;
                hitUnit.AttackRange = hitUnit.OriginalAttackRange +
                                      2;

                //Get Unit Animator
                var unitAnimator = hitUnit.GetComponentInChildren<Animator>();

                // Because the flag is toggled on each entry, successive entries alternate between
                // Climb and ClimbDown.
                if (hitUnit.IsClimbUpLadder)
                {
                    unitAnimator.SetTrigger("Climb");
                }
                else
                {
                    unitAnimator.SetTrigger("ClimbDown");
                    // Climbing down also tweens local rotation to zero over 1 second.
                    hitUnit.transform.DOLocalRotate(new Vector3(0, 0, 0), 1.0f);
                }

                _isTrigger = true;
            }
        }

        private void SetRune()
        {
            if (hitUnit == null)
                return;

            // The rune scale follows whatever AttackRange is at exit, which is the restored range
            // or the +2 climbing range.
            var currentScale = hitUnit.GetRuneScaleByAttackRange(hitUnit.AttackRange);
            hitUnit.RescaleAttackRange(currentScale);
        }
    }
}
