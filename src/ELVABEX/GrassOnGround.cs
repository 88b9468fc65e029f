/*
 * Grass trigger that hurts units standing in it whenever one of them is hit by a projectile.
 * Player- or Enemy-tagged units that enter are kept in a collider list, and their projectile-hit
 * event is hooked; leaving removes both. On a hit, HitUnit_UnitGetHitByProjectile runs MakeDamage
 * on the tracked units, which subtracts HitDamage. For a Wizard attacker, MakeDamage also adds a
 * burn effect, freezes the animator and sets isOnFire, so the handler then shows ground fire on
 * the same units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Pixelplacement;
using System;

namespace ELVABEX
{
    public class GrassOnGround : MonoBehaviour
    {
        public int HitDamage = 3;
        public float hitEffectTime = 3f;

        private int barrelDamage = 50;

        private MyUnit hitUnit;

        /// <summary>
        /// Live list of colliders inside the trigger. GetColliders hands out this same list, so
        /// callers see later adds and removes.
        /// </summary>
        private List<Collider> colliders = new List<Collider>();

        public List<Collider> GetColliders()
        {
            return colliders;
        }

        public GameObject BurnGrassEffectPrefab;

        private bool isOnFire;

        private int burnTime = 6;

        void Start()
        {

        }

        private void OnTriggerStay(Collider other)
        {
        }

        /// <summary>
        /// Runs for any collider, tagged or not, so a unit's hook is removed whenever it leaves.
        /// </summary>
        private void OnTriggerExit(Collider other)
        {
            hitUnit = other.gameObject.GetComponent<MyUnit>();
            if (hitUnit != null)
            {
                hitUnit.UnitGetHitByProjectile -= HitUnit_UnitGetHitByProjectile;
            }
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

                if (hitUnit.IsDead)
                {
                    return;
                }

                // The list holds each collider once, even if its trigger enters again.
                if (!colliders.Contains(other))
                {
                    colliders.Add(other);
                }
                hitUnit.UnitGetHitByProjectile += HitUnit_UnitGetHitByProjectile;
            }
        }

        private void HitUnit_UnitGetHitByProjectile(object sender, AttackEventArgs e)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null. The
            // hook on the unit can outlive this grass, so the handler stops here.
            if (this == null)
            {
                return;
            }

            // No grass damage happens at all unless a burn effect prefab is assigned.
            if (BurnGrassEffectPrefab != null)
            {
                // FindAll builds a new list without destroyed colliders, so the loop works on a
                // snapshot. A hero attacker hits every tracked unit; any other attacker hits only
                // the first unit that has a MyUnit.
                foreach (var col in colliders.FindAll(n => n != null))
                {
                    if (col == null)
                    {
                        continue;
                    }
                    var myUnit = col.GetComponent<MyUnit>();
                    if (myUnit == null)
                    {
                        continue;
                    }
                    var hero = e.Attacker.GetComponent<Hero>();

                    MakeDamage(myUnit, e.Attacker, HitDamage);
                    if (hero == null)
                    {
                        break;
                    }
                }
            }

            // isOnFire is set inside MakeDamage by a Wizard hit, so this runs in the same call and
            // is reset for the next hit.
            if (isOnFire)
            {
                foreach (var col in colliders.FindAll(n => n != null))
                {
                    if (col == null)
                    {
                        continue;
                    }
                    var myUnit = col.GetComponent<MyUnit>();
                    if (myUnit == null)
                    {
                        continue;
                    }
                    var hero = e.Attacker.GetComponent<Hero>();

                    Singleton<GuiController>.Instance.ShowBurnFireEffect(myUnit, 1, true, true, isGroundFire: true);
                    if (hero == null)
                    {
                        break;
                    }
                }
                isOnFire = false;
            }
        }

        private void MakeDamage(MyUnit mu, Unit attacker, int damage)
        {
            GameObject go = null;
            if (mu == null)
            {
                return;
            }

            var hero = attacker as Hero;
            Animator anim = mu.GetComponentInChildren<Animator>();

            // A Hero whose HeroName lacks "Wizard" leaves go null and returns below before hit
            // points change. So only Wizards and non-hero attackers deal grass damage.
            if (attacker != null && hero != null)
            {
                if (hero.HeroName.Contains("Wizard"))
                {
                    // The effect spawns at the unit's position, turned 270 degrees about its local
                    // X axis.
                    go = Instantiate(BurnGrassEffectPrefab, new Vector3(mu.transform.position.x, mu.transform.position.y, mu.transform.position.z), mu.transform.rotation * Quaternion.Euler(270, 0, 0));
                    var handler = mu.GetComponentInChildren<AnimationEventHandler>();
                    GameObject parentGO = handler != null ? handler.gameObject : null;
                    if (parentGO != null)
                    {
                        go.transform.parent = parentGO.transform;
                    }

                    isOnFire = true;
                    // Freezes only if the unit survives. At 5 hit points with HitDamage 3 the
                    // animator stops for burnTime seconds; at 3 the unit would die, so there is no
                    // freeze.
                    if (mu.CurrentHitPoints - damage > 0)
                    {
                        StartCoroutine(FreezeUnit(anim));
                    }
                }
                if (go == null)
                {
                    return;
                }
                go.transform.SetParent(mu.transform);
                var particleSys = go.GetComponent<ParticleSystem>();
                if (particleSys != null)
                {
                    var main = particleSys.main;
                    main.scalingMode = ParticleSystemScalingMode.Local;
                    particleSys.transform.DOScale(0f, hitEffectTime);
                    Destroy(go, hitEffectTime);
                }
                go.GetComponent<ParticleSystem>().transform.DOScale(1f, burnTime);
                Destroy(go, burnTime);
            }

            // Example: 5 hit points minus 3 leaves 2, shakes the camera and shows "-3" in red. 3
            // minus 3 leaves 0, and the unit goes through KillByTrap.
            mu.CurrentHitPoints -= damage;
            mu.HealthDamage = damage;
            mu.UpdateStatus();
            
            if (mu.CurrentHitPoints > 0)
            {
                Singleton<GuiController>.Instance.ShakeCamera();

                Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0}", damage), Constant.RED_FLOATING_TEXT_COLOR, mu);
            }
            else
            {
                mu.KillByTrap();
            }
        }

        /// <summary>
        /// Disables the animator for burnTime seconds, then re-enables it if it still exists.
        /// </summary>
        IEnumerator FreezeUnit(Animator anim)
        {
            if (anim != null)
            {
                anim.enabled = false;
            }
            yield return new WaitForSeconds(burnTime);
            if (anim != null)
            {
                anim.enabled = true;
            }
        }
    }
}
