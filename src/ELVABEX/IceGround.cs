/*
 * A ground effect that marks units standing in its trigger as wet and expires after a number of
 * turns. OnTriggerEnter records living Player- or Enemy-tagged units in colliders, sets IsWet and
 * subscribes to their UnitGetHitByProjectile, and OnTriggerExit undoes this for one unit. On each
 * CellGrid turn start effectLastTurn counts up. Once it reaches Duraton, the object moves to y 0.6
 * and is destroyed, its sphere collider is disabled, and all remaining units are unsubscribed and
 * dried.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class IceGround : GroundEffect
    {
        public float hitEffectTime = 3f;
        List<Collider> colliders = new List<Collider>();
        MyUnit hitUnit;
        bool isOnIce = false;
        bool isUsed = false;
        int freezeTime = 2;
        int effectLastTurn = 0;

        public List<Collider> GetColliders()
        {
            return colliders;
        }

        // Start is called before the first frame update
        void Start()
        {
            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;

        }

        private void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {
            // Unity's overloaded == makes this true once the object is destroyed, so a TurnStarted
            // raised after destruction, while the subscription remains on the CellGrid, does
            // nothing.
            if (this == null) return;
            effectLastTurn++;
            // Example: with Duraton 3, effectLastTurn goes 1, 2, 3 and the effect expires on the
            // third turn start after Start subscribed.
            if (effectLastTurn >= Duraton)
            {
                if (gameObject != null)
                {
                    var destinationPos = new Vector3(gameObject.transform.position.x, 0.6f, gameObject.transform.position.z);
                    // DOMove animates over half a second and Destroy runs on completion; the steps
                    // below still run in this same call.
                    gameObject.transform.DOMove(destinationPos, 0.5f, false).OnComplete(() =>
                    {
                        Destroy(gameObject);
                    });

                    // Disabling the collider right away stops the trigger from registering new
                    // units during the half-second move.
                    var collider = gameObject.GetComponent<SphereCollider>();
                    if (collider != null)
                    {
                        collider.enabled = false;
                    }
                }


                // Every unit still inside is unsubscribed and dried before the list is cleared;
                // the object is deactivated here only when at least one collider was recorded,
                // otherwise it stays active until the tween destroys it.
                if (colliders != null && colliders.Count > 0)
                {
                    foreach (var collider in colliders)
                    {
                        var unit = collider.gameObject.GetComponent<MyUnit>();

                        if (unit != null)
                        {
                            unit.UnitGetHitByProjectile -= HitUnit_UnitGetHitByProjectile;

                            unit.IsWet = false;
                        }
                    }

                    colliders.Clear();

                    gameObject.SetActive(false);
                }
            }
        }

        private void OnTriggerStay(Collider other)
        {
        }

        private void OnTriggerExit(Collider other)
        {
            hitUnit = other.gameObject.GetComponent<MyUnit>();

            if (hitUnit != null)
            {

                hitUnit.UnitGetHitByProjectile -= HitUnit_UnitGetHitByProjectile;

                hitUnit.IsWet = false;
            }
            // Runs for any collider leaving, tagged or not; Remove does nothing when the collider
            // was never added.
            colliders.Remove(other);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Enemy")
            {
                hitUnit = other.gameObject.GetComponent<MyUnit>();
                if (hitUnit == null)
                {
                    return;
                }

                // Dead units are neither recorded nor marked wet.
                if (hitUnit.IsDead) return;


                // The Contains check keeps each collider listed once even if it enters again.
                if (!colliders.Contains(other))
                {
                    colliders.Add(other);
                }
                hitUnit.UnitGetHitByProjectile += HitUnit_UnitGetHitByProjectile;

                hitUnit.IsWet = true;
            }
        }

        private void HitUnit_UnitGetHitByProjectile(object sender, AttackEventArgs e)
        {
        }
    }
}
