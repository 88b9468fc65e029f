/*
 * A patch of oil on the grid that tracks units standing in it, burns them and reacts to projectile
 * hits. Trigger enter registers tagged units in the collider list, subscribes to their
 * projectile-hit event and marks them flammable; trigger exit and OnDisable undo this. When a
 * tracked unit is hit by a Wizard's projectile, every tracked unit takes HitDamage, the cell shows
 * a burn effect and the patch deactivates itself. An object whose name contains "Fire" that enters
 * the trigger deactivates the patch in the same way without dealing damage. MakeDamage is the
 * shared damage path and stops dealing damage once isUsed is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DestroyIt;
using UnityEngine;

namespace ELVABEX
{
    public class OilGround : GroundEffect
    {
        /// <summary>
        /// Damage dealt to each tracked unit when a Wizard projectile hits one of them.
        /// </summary>
        public int HitDamage = 100;
        /// <summary>
        /// Damage dealt to a unit that enters while the patch is on fire.
        /// </summary>
        public int FireBurnDamage = 20;
        public float hitEffectTime = 3;
        /// <summary>
        /// Applied to a Destructible on this object or a parent after a projectile hits a tracked
        /// unit.
        /// </summary>
        private int barrelDamage = 50;

        private MyUnit hitUnit;

        public Cell OilGroundCell;

        public GameObject FireHitEffectPrefab;
        public GameObject IceHitEffectPrefab;

        public GameObject OnFireEffectParticleObj;
        public GameObject OnIceEffectParticleObj;

        public GameObject WaterGeysirObj;

        /// <summary>
        /// Set only by MakeDamage: a Wizard attacker sets it and a Knight attacker clears it.
        /// </summary>
        private bool isOnFire;
        private bool isOnIce;

        /// <summary>
        /// Set after the projectile handler's damage loop; from then on MakeDamage returns before
        /// dealing any damage.
        /// </summary>
        private bool isUsed;

        /// <summary>
        /// Colliders of units currently inside the trigger, kept free of duplicates; the projectile
        /// handler damages every unit in it.
        /// </summary>
        private List<Collider> colliders = new List<Collider>();

        /// <summary>
        /// Seconds an iced unit's Animator stays disabled, also used as the length of the ice
        /// effect's scale tween.
        /// </summary>
        private int freezeTime = 2;
        private int burnTime = 4;

        public List<Collider> GetColliders()
        {
            return this.colliders;
        }

        /// <summary>
        /// Deactivating the patch fires no trigger exit, so units still inside are released here.
        /// They are tracked again through trigger enter when the patch is active again.
        /// </summary>
        private void OnDisable()
        {
            foreach (var col in colliders)
            {
                if (col == null)
                {
                    continue;
                }

                var unit = col.GetComponent<MyUnit>();
                if (unit != null)
                {
                    unit.UnitAttacked -= HitUnit_UnitAttacked;
                    unit.UnitGetHitByProjectile -= HitUnit_UnitGetHitByProjectile;
                    unit.IsFlamable = false;
                }
            }

            colliders.Clear();
        }

        void Start()
        {
            if(OnFireEffectParticleObj!=null)
            {
                OnFireEffectParticleObj.SetActive(false);
            }

            if(OnIceEffectParticleObj!=null)
            {
                OnIceEffectParticleObj.SetActive(false);
            }
        }

        

        private void OnTriggerStay(Collider other)
        {
            // While the patch burns, poison flies inside it shrink to nothing over ten seconds.
            var combObj = other.gameObject.GetComponent<PoisonFlies>();

            if (combObj != null && this.isOnFire)
            {
                combObj.gameObject.transform.DOScale(0, 10f);
            }            
        }

        private void OnTriggerExit(Collider other)
        {
            // Releases the leaving unit: it is no longer flammable and no longer notified of
            // projectile hits.
            this.hitUnit = other.gameObject.GetComponent<MyUnit>();
            if (this.hitUnit != null)
            {
                this.hitUnit.UnitGetHitByProjectile -= HitUnit_UnitGetHitByProjectile;
                this.hitUnit.IsFlamable = false;
            }

            colliders.Remove(other);
        }

        private void OnTriggerEnter(Collider other)
        {
            // An object whose name contains "Fire" ignites the patch.
            if (other.gameObject.name.Contains("FireMega") || other.gameObject.name.Contains("Fire"))
            {
                this.IgniteOil();
            }

            // Only players, enemies and explosion barrels are tracked, and only if they carry a
            // MyUnit that is not dead.
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Enemy" ||
                other.gameObject.tag == "ExplosionBarrel")
            {
                this.hitUnit = other.gameObject.GetComponent<MyUnit>();
                if(this.hitUnit == null)
                {
                    return;
                }

                if(this.hitUnit.IsDead)
                {
                    return;
                }

                if(!colliders.Contains(other))
                {
                    colliders.Add(other);
                }

                hitUnit.UnitAttacked += HitUnit_UnitAttacked;                
                hitUnit.UnitGetHitByProjectile += HitUnit_UnitGetHitByProjectile;


                this.hitUnit.IsFlamable = true;

                // A unit walking into a burning patch takes FireBurnDamage with no attacker, so no
                // effect is spawned and only its hit points change.
                if (this.isOnFire)
                {
                    this.MakeDamage(this.hitUnit, null, FireBurnDamage);
                }
            }
        }

        /// <summary>
        /// Shows the burn effect on the patch's cell and deactivates the patch, which runs
        /// OnDisable and releases every tracked unit.
        /// </summary>
        private void IgniteOil()
        {
            if(this.OilGroundCell != null)
            {
                Pixelplacement.Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(this.OilGroundCell);                
            }

            if(this.gameObject != null)
            {
                this.gameObject.SetActive(false);
            }
        }        

        private void HitUnit_UnitGetHitByProjectile(object sender, AttackEventArgs e)
        {
            // Unity's overloaded equality makes this true once the component has been destroyed
            // while still subscribed.
            if(this == null)
            {
                return;
            }

            if (this.FireHitEffectPrefab != null)
            {
                // FindAll iterates over a copy, so the loop continues after SetActive(false) below
                // runs OnDisable and clears the list. Every unit in the copy is still damaged
                // because isUsed is set only after the loop.
                foreach (var col in colliders.FindAll(n => n != null))
                {
                    if(col == null)
                    {
                        continue;
                    }

                    var unit = col.GetComponent<MyUnit>();
                    if (unit == null)
                    {
                        continue;
                    }

                    // The attacker is checked inside the loop; a non-Hero or non-Wizard attacker
                    // ends it at once, so those hits deal no damage here.
                    var attacker = e.Attacker.GetComponent<Hero>();
                    if(attacker == null)
                    {
                        break;
                    }

                    if(!(attacker is Wizard))
                    {
                        break;
                    }

                    
                    this.MakeDamage(unit, e.Attacker, this.HitDamage);
                    if (this.OilGroundCell != null)
                    {
                        Pixelplacement.Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(this.OilGroundCell);
                        // Clearing the cell makes the burn effect appear once even when several
                        // units stand in the patch.
                        this.OilGroundCell = null;
                    }

                    if (this.gameObject != null)
                    {
                        this.gameObject.SetActive(false);
                    }


                }

                this.isUsed = true;
            }

            if (this.isOnFire)
            {
                if (this.OnFireEffectParticleObj != null)
                {
                    this.OnFireEffectParticleObj.SetActive(true);
                    if (this.OnIceEffectParticleObj != null)
                    {
                        this.OnIceEffectParticleObj.SetActive(false);
                    }
                }
            }

            if (this.WaterGeysirObj != null)
            {
                this.WaterGeysirObj.SetActive(false);
            }

            if (this == null)
            {
                return;
            }

            // Searches this object and its parents for a Destructible and, if one is found,
            // applies barrelDamage and shows the destroy effect at its position.
            var bombBarrel = GetComponentInParent<Destructible>();
            if (bombBarrel == null)
            {
                return;
            }

            bombBarrel.ApplyDamage(barrelDamage);
            Pixelplacement.Singleton<GuiController>.Instance.ShowDestroyObstacleEffect(bombBarrel.transform.position);
        }

        /// <summary>
        /// Applies damage to a unit; a Knight or Wizard attacker also spawns an effect on it and
        /// sets the patch to ice or fire. Example with no attacker: 100 damage on a unit with 150
        /// hit points leaves 50, shakes the camera and shows "-100"; with 80 hit points the unit
        /// drops to -20, plays Die if it has an Animator and is killed by the trap.
        /// </summary>
        private void MakeDamage(MyUnit mu, Unit attacker, int damage)
        {
            GameObject struckEffect = null;
            if(mu == null)
            {
                return;
            }

            if (isUsed)
            {
                return;
            }

            var attackHero = attacker as Hero;
            var anim = mu.GetComponentInChildren<Animator>();

            if (attacker != null && attackHero!=null)
            {
                if (attackHero.HeroName.Contains("Knight"))
                {
                    if (this.IceHitEffectPrefab != null)
                    {
                        struckEffect = Instantiate(this.IceHitEffectPrefab, mu.transform.position, mu.transform.rotation * Quaternion.Euler(270, 0, 0));
                    }

                    this.isOnIce = true;
                    this.isOnFire = false;

                    // Freezes only when this hit will not kill the unit, for example 100 damage on
                    // 150 hit points.
                    if (mu.CurrentHitPoints - damage > 0)
                    {                        
                        StartCoroutine(this.FreezeUnit(anim));                      
                    }
                }
                else if (attackHero.HeroName.Contains("Wizard"))
                {
                    struckEffect = Instantiate(this.FireHitEffectPrefab, mu.transform.position, mu.transform.rotation);
                    this.isOnFire = true;
                    this.isOnIce = false;                                      
                }

                if (struckEffect == null)
                {
                    return;
                }

                struckEffect.transform.SetParent(mu.transform);
                var effectPS = struckEffect.GetComponent<ParticleSystem>();
                if (effectPS != null)
                {
                    var effectMain = effectPS.main;
                    effectMain.scalingMode = ParticleSystemScalingMode.Local;
                    effectPS.transform.DOScale(0, this.hitEffectTime);
                    Destroy(struckEffect, this.hitEffectTime);
                }

                if (isOnFire)
                {
                    struckEffect.GetComponent<ParticleSystem>().transform.DOScale(0.1f, this.burnTime);
                }
                else
                {
                    struckEffect.GetComponent<ParticleSystem>().transform.DOScale(1f, this.freezeTime);
                }

                Destroy(struckEffect, 6f);
            }

            mu.CurrentHitPoints -= damage;
            mu.HealthDamage = damage;
            mu.UpdateStatus();

            if(mu.CurrentHitPoints>0)
            {              
                Pixelplacement.Singleton<GuiController>.Instance.ShakeCamera();
                Pixelplacement.Singleton<GuiController>.Instance.ShowFloatingText($"-{damage}", Constant.RED_FLOATING_TEXT_COLOR, mu);
            }
            else
            {
                if(anim!=null)
                {
                    mu.TriggerAnimation("Die");                    
                }

                mu.KillByTrap();
            }
        }

        /// <summary>
        /// Pauses the unit's animation by disabling its Animator for freezeTime seconds.
        /// </summary>
        private IEnumerator FreezeUnit(Animator anim)
        {
            if(anim!=null)
            {
                anim.enabled = false;
            }

            yield return new WaitForSeconds(freezeTime);

            if(anim!=null)
            {
                anim.enabled = true;
            }
        }

        private void HitUnit_UnitAttacked(object sender, AttackEventArgs e)
        {
           
        }


    }
}
