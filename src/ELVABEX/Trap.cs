/*
 * Applies a trap's hit to a unit that enters its trigger. It filters out units the trap cannot
 * hurt, then deals damage either through the unit's own Defend or directly. It adds negative
 * movement, action-point and defence buffs, and finally plays a hit reaction or runs the death
 * sequence. OnTriggerEnter stores the unit in the shared hitUnit field, which TriggerDieEffect and
 * HideUnitAfterDie read afterwards. On a death, the parent TrapAnimationTrigger supplies the sound
 * and the parent MyHexagon's cell type picks the death effect.
 */
using DG.Tweening;
using MEC;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class Trap : MonoBehaviour
    {     
        /// <summary>
        /// Last unit that entered the trigger; each entry overwrites it, so later methods only see
        /// the most recent unit.
        /// </summary>
        private MyUnit hitUnit;
        [HideInInspector]
        public bool isJustSpawned = true;

        [Header("Impact factors")]
        [Range(0, 10)]
        public int HitDamage;
        [Range(0, 10)]
        public int DefenseDamage;
        [Range(0, 10)]
        public int MovemenetDamage;       
        [Range(0, 5)]
        public int ActionPointDamage;
        public GameObject HitEffectPrefab;
        /// <summary>
        /// When set to Enemy, only objects tagged Enemy are affected; other values fall through to
        /// the tag check below.
        /// </summary>
        public TrapDamageScope TrapDamageScope;

        /// <summary>
        /// Soul enemies (units with a SoulEnemy component) are ignored unless this is set.
        /// </summary>
        public bool DoDamageSoul;

        /// <summary>
        /// When set, damage goes through the unit's Defend with Attacker as the source instead of
        /// the direct hit-point subtraction below.
        /// </summary>
        [HideInInspector]
        public bool IsUnitAttackEffect;
        [HideInInspector]
        public Unit Attacker;

        private void OnTriggerExit(Collider other)
        {
        }
        private void OnTriggerEnter(Collider other)
        {
            // Enemy-scoped traps leave players and hostages untouched.
            if (TrapDamageScope == TrapDamageScope.Enemy && other.gameObject.tag != "Enemy")
            {
                return;
            }
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Enemy" || other.gameObject.tag == "Hostage")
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
                if(hitUnit is Hero)
                {
                    Hero hero = hitUnit as Hero;
                    if(hero!= null)
                    {
                        // Heroes flagged as immune to fire or lightning skip the whole hit, buffs
                        // and effect included, when this trap object's name contains Fire or
                        // Lightning.
                        if (gameObject.name.Contains("Fire") || gameObject.name.Contains("Lightning"))
                        {
                            if (hero.isNoDamageByFireOrLightning)
                            {
                                return;
                            }
                        }                        
                    }
                }
                if (hitUnit.GetComponent<SoulEnemy>() != null && !DoDamageSoul)
                {
                    return;
                }

                if (HitEffectPrefab != null)
                {
                    // Parenting the effect to the unit makes it follow the unit.
                    GameObject gameObject = Object.Instantiate(HitEffectPrefab, hitUnit.transform.position, hitUnit.transform.rotation);
                    gameObject.transform.parent = hitUnit.transform;
                   
                }

                if (IsUnitAttackEffect)
                {
                    hitUnit.Defend(Attacker, HitDamage);
                }
                else
                {
                    int oldHitPoints = hitUnit.CurrentHitPoints;                  
                    // Damage is clamped to the remaining hit points so they never drop below zero:
                    // HitDamage 5 against 3 hit points gives finalDamage 3, leaves 0 and shows -3.
                    int finalDamage = Mathf.Min(HitDamage, hitUnit.CurrentHitPoints);                    
                    hitUnit.CurrentHitPoints = hitUnit.CurrentHitPoints - finalDamage;
                    hitUnit.HealthDamage = finalDamage;
                    int afterHitPoints = hitUnit.CurrentHitPoints;
                    int damageDone = finalDamage;

                    if (damageDone > 0)                    
                    {
                        GuiController.Instance.ShowFloatingText(string.Format("-{0}", damageDone), Color.red, hitUnit, 0f);
                    }
                }
                if(MovemenetDamage != 0)
                {
                    // Each nonzero impact factor adds a buff built with 1 and the negated amount;
                    // for example, MovemenetDamage 2 adds MovementBuff(1, -2) and shows -2 Move.
                    MovementBuff buff = new MovementBuff(1, -MovemenetDamage);
                    hitUnit.Buffs.Add(buff);
                    GuiController.Instance.ShowFloatingText(string.Format("-{0} Move", MovemenetDamage), Color.white, hitUnit, 0f);
                }
                if(ActionPointDamage!=0)
                {
                    ActionPointBuff buff = new ActionPointBuff(1, -ActionPointDamage);
                    hitUnit.Buffs.Add(buff);
                    GuiController.Instance.ShowFloatingText(string.Format("-{0} Action", ActionPointDamage), Color.white, hitUnit, 0f);
                }
                if (DefenseDamage!= 0)
                {
                    DefenceBuff buff = new DefenceBuff(1, -DefenseDamage);
                    hitUnit.Buffs.Add(buff);
                    GuiController.Instance.ShowFloatingText(string.Format("-{0} Defense", DefenseDamage), Color.white, hitUnit, 0f);
                }
                // The animator is looked up only to decide below whether the Die animation is
                // triggered.
                Animator animator = hitUnit.GetComponentInChildren<Animator>();                
                hitUnit.UpdateStatus();

                // A surviving unit gets the camera shake and GetHit only when the trap deals hit
                // damage; a buff-only trap gives no hit reaction.
                if (hitUnit.CurrentHitPoints > 0)
                {                    
                    if (HitDamage > 0)
                    {                      
                        GuiController.Instance.ShakeCamera();
                        hitUnit.TriggerAnimation("GetHit");
                    }
                }
                else
                {
                    // The parent hexagon's cell type picks the death effect in TriggerDieEffect;
                    // if it is null the effect is skipped, but the cell is still cleared.
                    MyHexagon hexagon = GetComponentInParent<MyHexagon>();
                    if (animator != null)
                    {
                        hitUnit.TriggerAnimation("Die");
                    }                 
                    // Ends the unit's move and action before killing it; the trap sound, the blood
                    // burst and the cell-specific effect follow.
                    hitUnit.FinishMove();
                    hitUnit.FinishAction();
                    hitUnit.KillByTrap();

                    TrapAnimationTrigger trapAnimationTrigger = GetComponentInParent<TrapAnimationTrigger>();
                    if (trapAnimationTrigger != null)
                    {
                        trapAnimationTrigger.PlaySound();                    
                    }
                    GuiController.Instance.ShowBloodAndBoneExplosionEffect(hitUnit.gameObject.transform.position);
                    TriggerDieEffect(hexagon);
                }
            }
        }

        /// <summary>
        /// Plays the death effect that matches the cell type, then clears the dead unit's cell and
        /// the camera target. Lava, acid and water show their own burst and then hide the unit.
        /// Trap and swamp only hide it, spear leaves blood on the ground, and oil, ice, blood and
        /// stone spike add nothing.
        /// </summary>
        private void TriggerDieEffect(MyHexagon hexagon= null)
        {        
            if (hitUnit != null)
            {
                if (hexagon!= null)
                {
                    switch (hexagon.cellType)
                    {
                        case CellType.OnOil:
                            break;
                        case CellType.OnIce:
                            break;
                        case CellType.OnBlood:
                            break;
                        case CellType.OnStoneSpike:
                            break;
                        case CellType.OnLava:
                            Pixelplacement.Singleton<GuiController>.Instance.ShowLavaExplosionEffect(hitUnit.transform.position);
                            Timing.RunCoroutine(HideUnitAfterDie());
                            break;
                        case CellType.OnAcid:
                            Pixelplacement.Singleton<GuiController>.Instance.ShowAcidExplosionEffect(hitUnit.transform.position);
                            Timing.RunCoroutine(HideUnitAfterDie());
                            break;
                        case CellType.OnSpear:
                            Pixelplacement.Singleton<GuiController>.Instance.ShowBloodOnGround(hitUnit.Cell);
                            break;
                        case CellType.OnTrap:
                            Timing.RunCoroutine(HideUnitAfterDie());
                            break;
                        case CellType.OnSwamp:
                            Timing.RunCoroutine(HideUnitAfterDie());
                            break;
                        case CellType.OnWater:
                            Pixelplacement.Singleton<GuiController>.Instance.ShowWaterExplosionEffect(hitUnit.transform.position);
                            Timing.RunCoroutine(HideUnitAfterDie());
                            break;
                    }
                }

                // Cleared right away so the cell no longer holds the dead unit; HideUnitAfterDie
                // clears it again after its delay.
                hitUnit.Cell.ClearCellStatus();

                GuiController.Instance.SetCameraTarget(null);
            }
        }

        /// <summary>
        /// Hides the dead unit 0.25 seconds after death and shows a second blood and bone burst.
        /// </summary>
        IEnumerator<float> HideUnitAfterDie()
        {
            if (hitUnit == null)
            {
                yield return float.NegativeInfinity;
            }
            // Copying the field keeps the hidden unit the one that died, even if another unit
            // enters the trigger during the wait.
            MyUnit unit = hitUnit;
            yield return Timing.WaitForSeconds(0.25f);            
            unit.Cell.ClearCellStatus();
            GuiController.Instance.ShowBloodAndBoneExplosionEffect(unit.gameObject.transform.position);
            unit.gameObject.SetActive(false);
        }
    }
}
