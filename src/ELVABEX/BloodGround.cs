/*
 * Implements a blood-covered ground tile that makes units standing in it wet and can switch
 * between a burning and a frozen state. Unity trigger callbacks keep a list of the unit colliders
 * inside it and hook each unit's events. A turn-start subscription counts turns and retires the
 * tile once the limit constant is reached. MakeDamage applies damage and spawns a fire or ice hit
 * effect depending on the attacking hero, then sinks the tile and turns off its collider. The
 * colliders list and the isOnFire flag are shared by the trigger callbacks, the turn handler and
 * MakeDamage.
 */
using DG.Tweening;
using Doozy.Engine.UI;
using Pixelplacement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace ELVABEX
{
    public class BloodGround : GroundEffect
    {
        public int HitDamage = 100;
        public int FireBurnDamage = 20;
        /// <summary>
        /// Seconds the hit effect takes to shrink to zero before it is destroyed; 3 by default.
        /// </summary>
        public float hitEffectTime = 3;
        /// <summary>
        /// Scratch reference reused by both trigger callbacks; it holds whichever unit last entered
        /// or left.
        /// </summary>
        private MyUnit hitUnit;
        private int barrelDamage = 50;

        public GameObject FireHitEffectPrefab;
        public GameObject IceHitEffectPrefab;
        public GameObject OnFireEffectParticleObj;
        public GameObject OnIceEffectParticleObj;
        public GameObject WaterGeysirObj;

        /// <summary>
        /// Colliders of living units currently inside the trigger: added on enter, removed on exit,
        /// and cleared when the tile expires.
        /// </summary>
        List<Collider> colliders = new List<Collider>();
        /// <summary>
        /// Set when a Wizard hero's hit goes through MakeDamage. While it is true, units that enter
        /// take FireBurnDamage and any PoisonFlies inside are shrunk away.
        /// </summary>
        private bool isOnFire = false;
        private bool isOnIce = false;
        /// <summary>
        /// Seconds the animator stays disabled after an ice hit. It is also the length of the ice
        /// effect's scale tween.
        /// </summary>
        private int freezeTime = 2;
        /// <summary>
        /// Length in seconds of the fire effect's tween to scale 0.1.
        /// </summary>
        private int burnTime = 4;

        /// <summary>
        /// Returns the live field, so callers see later enter and exit changes and can alter the
        /// list itself.
        /// </summary>
        public List<Collider> GetColliders()
        {
            return colliders;
        }

        /// <summary>
        /// Both state particles start hidden. The turn subscription is what lets the tile expire,
        /// so the GuiController singleton and its CellGrid must exist before Start runs.
        /// </summary>
        private void Start()
        {
            if (OnFireEffectParticleObj != null)
            {
                OnFireEffectParticleObj.SetActive(false);
            }

            if (OnIceEffectParticleObj != null)
            {
                OnIceEffectParticleObj.SetActive(false);
            }
            Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
        }

        
        private void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {
            // Unity's overloaded null check: CellGrid's event still holds this handler after the
            // component is destroyed, so a destroyed instance returns here.
            if (this == null)
                return;
            // Counts turn starts. Once turnsElapsed reaches 3 the tile expires, and this repeats on
            // every later turn start.
            turnsElapsed++;
            if (turnsElapsed >= Constant.BLOOD_EFFECT_LAST_TURN)
            {
                if (gameObject != null)
                {
                    // Sinks the tile to height 0.6 over half a second, keeping its x and z. Its
                    // sphere trigger is also disabled so no new units are picked up.
                    Vector3 pos = new Vector3(gameObject.transform.position.x, 0.6f, gameObject.transform.position.z);
                    gameObject.transform.DOMove(pos, 0.5f);

                    SphereCollider sc = gameObject.GetComponent<SphereCollider>();
                    if (sc != null)
                    {
                        sc.enabled = false;
                    }
                }


                // Units still tracked are released: the projectile handler is removed and IsWet is
                // cleared. Deactivation happens only inside this branch, so with an empty list the
                // object stays active with its collider off.
                if (colliders != null && colliders.Count > 0)
                {
                    foreach (var c in colliders)
                    {
                        MyUnit unit = c.gameObject.GetComponent<MyUnit>();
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
            // Runs every physics step while a collider stays inside. Only a burning tile affects
            // PoisonFlies, tweening them to scale zero over 10 seconds.
            PoisonFlies poison = other.gameObject.GetComponent<PoisonFlies>();
            if (poison != null && isOnFire)
            {
                poison.gameObject.transform.DOScale(0, 10);
                return;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // Every leaving collider is removed from the list. A MyUnit on it is also unhooked and
            // dried, mirroring OnTriggerEnter.
            hitUnit = other.gameObject.GetComponent<MyUnit>();
            if (hitUnit != null)
            {
                hitUnit.UnitGetHitByProjectile -= HitUnit_UnitGetHitByProjectile;
                hitUnit.IsWet = false;
            }
            colliders.Remove(other);
        }
        private void OnTriggerEnter(Collider other)
        {
            // Only Player, Enemy and ExplosionBarrel tags are handled, and the object must carry a
            // living MyUnit; anything else is ignored and not tracked.
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Enemy" || other.gameObject.tag == "ExplosionBarrel")
            {
                hitUnit = other.gameObject.GetComponent<MyUnit>();
                if (hitUnit == null)
                {
                    return;
                }
                if (hitUnit.IsDead) return;

                // The Contains check keeps one entry per collider when the same object re-enters.
                if (!colliders.Contains(other))
                {
                    colliders.Add(other);
                }

                // Hooks the unit's attack and projectile events while it stands here and marks it
                // wet.
                hitUnit.UnitAttacked += HitUnit_UnitAttacked;
                hitUnit.UnitGetHitByProjectile += HitUnit_UnitGetHitByProjectile;
                hitUnit.IsWet = true;
               
                // A unit entering an already burning tile takes FireBurnDamage (20 by default) at
                // once. There is no attacker, so no hit effect is spawned.
                if (isOnFire)
                {
                    MakeDamage(hitUnit, null, FireBurnDamage);
                }
            }
        }

        private void HitUnit_UnitGetHitByProjectile(object sender, AttackEventArgs e)
        {
           
        }

        /// <summary>
        /// Applies damage to a unit. For a hero attacker it also spawns an element effect and
        /// switches the tile's state: a name containing Knight freezes the tile, one containing
        /// Wizard ignites it. With a null attacker only the damage, the feedback and the tile
        /// sinking run.
        /// </summary>
        void MakeDamage(MyUnit mu, Unit attacker, int damage)
        {
           
            GameObject effect = null;
            if (mu == null)
                return;

                Hero atchH = attacker as Hero;
            Animator anim = mu.GetComponentInChildren<Animator>();
            if (attacker != null)
            {
                if (atchH != null)
                {
                    if (atchH.HeroName.Contains("Knight"))
                    {
                        if (IceHitEffectPrefab != null)
                        {
                            // The ice effect is rotated 270 degrees about X relative to the unit.
                            effect = Instantiate(IceHitEffectPrefab, mu.transform.position,
                        mu.transform.rotation * Quaternion.Euler(270f, 0f, 0f));
                        }
                        isOnIce = true;
                        isOnFire = false;
                        // Only a unit that survives the hit is frozen. For example, 50 HP taking
                        // 20 freezes, but 20 HP taking 20 does not.
                        if (mu.CurrentHitPoints - damage > 0)
                        {
                            StartCoroutine(FreezeUnit(anim));
                        }

                    }
                    else if (atchH.HeroName.Contains("Wizard"))
                    {
                        effect = Instantiate(FireHitEffectPrefab, mu.transform.position,
                          mu.transform.rotation);
                        isOnFire = true;
                        isOnIce = false;
                    }


                    // When a hero attack creates no effect (no matching name, or no ice prefab),
                    // the method returns here and no damage is applied.
                    if (effect == null)
                        return;
                    // Parenting makes the effect follow the unit. Local scaling mode lets the
                    // scale tweens below resize the particles.
                    effect.transform.SetParent(mu.transform);

                    ParticleSystem ps = effect.GetComponent<ParticleSystem>();

                    if (ps != null)
                    {
                        ParticleSystem.MainModule main = ps.main;
                        main.scalingMode = ParticleSystemScalingMode.Local;
                        ps.transform.DOScale(0, hitEffectTime);
                        Destroy(effect, hitEffectTime);
                    }
                    if (isOnFire)
                    {
                        effect.GetComponent<ParticleSystem>().transform.DOScale(0.1f, burnTime);
                    }
                    else
                    {
                        effect.GetComponent<ParticleSystem>().transform.DOScale(1f, freezeTime);
                    }

                    // Schedules destruction after 6 seconds whichever scale branch ran above.
                    Destroy(effect, 6);
                }
            }

            // Example: 50 HP taking 20 leaves 30, so the camera shakes and "-20" floats up in red.
            // 15 HP taking 20 leaves -5, so the unit plays Die if it has an animator, and
            // KillByTrap runs.
            mu.CurrentHitPoints -= damage;
            mu.HealthDamage = damage;
            mu.UpdateStatus(0);
            if (mu.CurrentHitPoints > 0)
            {
                Singleton<GuiController>.Instance.ShakeCamera();
                Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0}",
                    damage), Constant.RED_FLOATING_TEXT_COLOR, mu, 0);
            }
            else
            {
                if (anim != null)
                {
                    mu.TriggerAnimation("Die");
                }

                mu.KillByTrap();
            }

            // After any damage the tile sinks to 0.6 and its trigger is disabled, so no further
            // units set it off.
            if (gameObject != null)
            {
                Vector3 pos = new Vector3(gameObject.transform.position.x, 0.6f, gameObject.transform.position.z);
                gameObject.transform.DOMove(pos, 0.5f);

                SphereCollider sc = gameObject.GetComponent<SphereCollider>();
                if (sc != null)
                {
                    sc.enabled = false;
                }
            }


        }

        /// <summary>
        /// Pauses a unit's animation for freezeTime seconds by disabling its Animator, then
        /// re-enables it. With a null animator it only waits.
        /// </summary>
        IEnumerator FreezeUnit(Animator anim)
        {
            if (anim != null)
            {
                anim.enabled = false;
            }
            yield return new WaitForSeconds(freezeTime);
            if (anim != null)
            {
                anim.enabled = true;
            }
        }

        private void HitUnit_UnitAttacked(object sender, AttackEventArgs e)
        {
         
        }

    }
}
