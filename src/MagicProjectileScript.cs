/*
 * Drives a spell projectile from launch to impact. Start spawns its flight and muzzle particles,
 * and OnTriggerEnter works out what the projectile struck. The attacking unit is read from the
 * projectile's parent, while the Defender, Attacker and impactNormal fields must be set by the
 * spawner beforehand. A contact counts if it is the intended Defender, or if a non-Barbarian shot
 * reaches an explosion obstacle at least two cells away; the hero type then adds ice, fire or
 * push-back effects. On the first counted contact, hasCollided gates the impact visuals, the
 * explosive-unit handling through TriggerExplosionDamage and TriggerExplosion, and the detaching
 * of trails before the projectile is destroyed.
 */
using DG.Tweening;
using ELVABEX;
using Pixelplacement;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
/// <summary>
/// Unity behaviour on the projectile object; it must be parented under the shooting MyUnit, or
/// every trigger contact is ignored.
/// </summary>
public class MagicProjectileScript : MonoBehaviour {
    /// <summary>
    /// Prefab reference that is replaced by its spawned instance on first contact, so the impact
    /// effect spawns once per projectile.
    /// </summary>
    public GameObject impactParticle;
    /// <summary>
    /// Start overwrites this prefab reference with the spawned child instance, and the trail lookup
    /// on impact builds its search path from that instance's name.
    /// </summary>
    public GameObject projectileParticle;
    public GameObject muzzleParticle;
    /// <summary>
    /// Each entry's name must match a child under the spawned projectile particle, because the
    /// impact code finds them by that path and detaches them.
    /// </summary>
    public GameObject[] trailParticles;
    public GameObject ProjectilePrefab;
    /// <summary>
    /// Supplied by the spawner; the impact effect is rotated so its up axis points along this
    /// normal.
    /// </summary>
    [HideInInspector] public Vector3 impactNormal;
    /// <summary>
    /// A direct hit calls Defend only when the struck unit is this exact reference; other units the
    /// projectile passes through are ignored.
    /// </summary>
    [HideInInspector] public Unit Defender;
    /// <summary>
    /// Read only by TriggerExplosion to decide on the barrel effect; the hit logic otherwise takes
    /// the attacker from the parent object.
    /// </summary>
    [HideInInspector] public Unit Attacker;
    
    /// <summary>
    /// Set on the first counted contact, so impact visuals, explosions and cleanup run at most once
    /// even if more triggers arrive before destruction.
    /// </summary>
    private bool hasCollided = false;
    private Vector3 lootPositionOffest = new Vector3(0, 1, 0);
    /// <summary>
    /// Seconds the DOTween scale-down in ScaleLoot takes.
    /// </summary>
    private float lootFlyBackTime = 2;
    private RaycastHit hit;
    /// <summary>
    /// Uniform scale given to the flight, muzzle and impact particle instances.
    /// </summary>
    private Vector3 particleScale = new Vector3(0.25f, 0.25f, 0.25f);

    void Start() {
        // Replaces the prefab reference with a live instance parented to the projectile, so the
        // instance travels with it.
        projectileParticle = Instantiate(projectileParticle, transform.position, transform.rotation);
        projectileParticle.transform.parent = transform;
        projectileParticle.transform.localScale = particleScale;
        // The muzzle flash is optional, stays unparented at the launch point and is removed after
        // 1.5 seconds.
        if (muzzleParticle) {
            muzzleParticle = Instantiate(muzzleParticle, transform.position, transform.rotation);
            muzzleParticle.transform.localScale = particleScale;
            Destroy(muzzleParticle, 1.5f);
        }
    }
    
    /// <summary>
    /// The Collider parameter hides the RaycastHit field of the same name for the whole method.
    /// </summary>
    protected void OnTriggerEnter(Collider hit) {
        MyUnit defender = hit.gameObject.GetComponent<MyUnit>();
        StoppableObstacle stopableOb = hit.gameObject.GetComponent<StoppableObstacle>();
        
        // The shooter is the MyUnit on the projectile's parent; without one the contact does
        // nothing.
        MyUnit attacker = null;
        if (gameObject.transform.parent != null) {
            attacker = gameObject.transform.parent.gameObject.GetComponent<MyUnit>();
        }
        if (attacker == null) {
            return;
        }
        
        // Plain targets, and anything a Barbarian hits, must be the intended Defender; a bolt
        // crossing any other unit's collider returns at the check below with no effect.
        if (stopableOb == null || IsAttackerBarbarian(attacker)) {
            if (defender == null) {
                return;
            }
            if (defender != Defender) {
                return;
            }
            if (attacker == null) {
                return;
            }
            
            defender.Defend(attacker, attacker.AttackFactor);
        } else {
            // A non-Barbarian shot into a stoppable obstacle counts only if it is an
            // ExplosionObstacle on a cell at distance 2 or more from the attacker; at distance 1
            // the contact is ignored.
            ExplosionObstacle exOb = stopableOb.GetComponent<ExplosionObstacle>();
            if (exOb == null) {
                return;
            }
            if (exOb.ObCell == null) {
                return;
            }
            if (attacker.Cell.GetDistance(exOb.ObCell) < 2) {
                return;
            }
        }

        if (defender != null) {
            // The on-hit reactions below need an Animator under the defender; a defender without
            // one skips straight to the nova effect.
            if (defender.GetComponentInChildren<Animator>() != null) {
                // A Knight hitting a wet defender places ice spikes on the defender's cell and,
                // within radius 1, on empty wet cells and on units that are or become wet.
                if (IsAttackerKnight(attacker) && defender.IsWet) {
                    List<Cell> neighbors = defender.Cell.GetNeighbours(GuiController.Instance.CellGrid.Cells, 1);
                    GuiController.Instance.ShowIceSpikeOnGround(defender.Cell);
                    foreach (var c in neighbors) {
                        if (c == null) {
                            continue;
                        }
                        if (c.UnitOnCell == null) {
                            if (IsCellWet(c)) {
                                GuiController.Instance.ShowIceSpikeOnGround(c);
                            }
                            continue;
                        }
                        MyUnit unitOnCell = null;
                        if (c.UnitOnCell!=null) {
                            unitOnCell = c.UnitOnCell.GetComponent<MyUnit>();
                        }
                        if (unitOnCell != null) {
                            // A neighbour unit becomes wet if either its own cell or the scanned
                            // cell is wet, and a unit that was already wet also gets a spike.
                            if (unitOnCell.Cell != null && IsCellWet(unitOnCell.Cell)) {
                                unitOnCell.IsWet = true;
                            }
                            if (IsCellWet(c)) {
                                unitOnCell.IsWet = true;
                            }
                            if (unitOnCell.IsWet) {
                                GuiController.Instance.ShowIceSpikeOnGround(unitOnCell.Cell);
                            }
                        }
                    }
                }
                
                // Only ranged Wizard hits apply fire. A flammable defender ignites together with
                // flammable units within one cell, and each burnt unit loses IsFlamable so it
                // cannot burn twice; the fire also dries the defender.
                if (IsAttackerWizard(attacker)) {
                    if (!MyUnit.IsMeleeAttack(attacker, defender)) {
                        if (defender.IsFlamable) {
                            List<MyUnit> neighborsUnit = GuiController.Instance.FetchUnitsAroundCell(defender.Cell, 1);
                            GuiController.Instance.ShowBurnFireEffect(defender.Cell);
                            defender.IsFlamable = false;
                            foreach (var c in neighborsUnit) {
                                if (c == null) {
                                    continue;
                                }
                                if (c.IsFlamable) {
                                    c.IsFlamable = false;
                                    GuiController.Instance.ShowBurnFireEffect(c.Cell);
                                }
                            }
                        }
                        if (defender.IsWet) {
                            defender.IsWet = false;
                        }
                        GuiController.Instance.ShowWizardFireHitEffect(defender);
                    }
                }
                
                // Both paths push the defender back and apply the projectile hit before its state
                // is read below.
                if (IsAttackerBarbarian(attacker) && !defender.UnitName.Contains("Soul") ) {
                    MyUnit.TriggerHeroPushBack(defender, attacker);
                    defender.GetHitByProjectile(attacker);
                } else {
                    MyUnit.TriggerHeroPushBack(defender, attacker);
                    defender.GetHitByProjectile(attacker);
                }
                
                // A dying non-player unit is blown off and, if it is also Destructible, takes 200
                // damage with the obstacle effect; the Die animation plays for players too.
                if (defender.IsDead) {
                    if (defender.gameObject.tag != "Player") {
                        MyUnit.BlowOffUnit(defender);
                        CreateLoot(defender);
                    
                        DestroyIt.Destructible dest = defender.GetComponent<DestroyIt.Destructible>();
                        if (dest != null) {
                            dest.ApplyDamage(200);
                            GuiController.Instance.ShowDestroyObstacleEffect(dest.transform.position);
                        }
                    }
                    defender.TriggerAnimation("Die");
                } else if (defender.IsBlock) {
                    defender.TriggerAnimation("Block");
                    // Unity defers Destroy until after the current frame's update, so the rest of
                    // this method still runs.
                    Destroy(gameObject);
                } else {
                    defender.TriggerAnimation("GetHit");
                    Destroy(gameObject);
                }
            }

            // Runs even when the defender had no Animator, spawning the attacker's hit effect on
            // it.
            if (attacker != null) {
                CreateNovaEffect(attacker, defender);
            }
        }
        

        // Impact work happens once; a later trigger before destruction repeats only the damage
        // logic above.
        if (!hasCollided) {
            hasCollided = true;
            GuiController.Instance.ShakeCamera();
            // The impact instance replaces the prefab reference and is left unparented, so it
            // outlives the projectile.
            impactParticle = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal));
            impactParticle.transform.localScale = particleScale;
            // Objects tagged Destructible are removed outright, whether or not they were the
            // Defender.
            if (hit.gameObject.tag == "Destructible") {
                GuiController.Instance.ShowDestroyObstacleEffect(hit.transform.position);
                Destroy(hit.gameObject);
            }
            
            ExplosionUnit exUnit = hit.gameObject.GetComponent<ExplosionUnit>();
            if (exUnit != null) {
                // A melee Hero hit on an explosive unit only pushes it back, and nothing
                // detonates.
                if (MyUnit.IsMeleeAttack(attacker, defender) && attacker is Hero) {
                    MyUnit.TriggerHeroPushBack(defender, attacker);
                }
                else {
                    bool exploded = false;
                    // Barrels and explosive soldiers deal area damage, and exploded records
                    // whether that step already blew the unit up.
                    if (exUnit.GetComponent<ExplosionBarrel>() != null ||
                        exUnit.GetComponent<ExplosiveSoldier>() != null) {
                        
                        exploded = TriggerExplosionDamage(exUnit);
                    }
                
                    DestroyIt.Destructible dest = exUnit.GetComponent<DestroyIt.Destructible>();
                    if (dest != null) {
                        if (exUnit.LootPrefab != null) {
                            CreateLoot(exUnit);
                        }

                        if (exUnit.GetComponent<OilBarrel>() != null) {
                            GuiController.Instance.ShowOilOnGround(exUnit);
                            GuiController.Instance.ShowOilExplosionEffect(exUnit.transform.position);
                        }
                        if (exUnit.GetComponent<AcidBarrel>() != null) {
                            GuiController.Instance.ShowAcidOnGround(exUnit.Cell);
                            GuiController.Instance.ShowAcidExplosionEffect(exUnit.transform.position);
                        }
                        if (exUnit.GetComponent<WaterBarrel>() != null) {
                            GuiController.Instance.ShowWaterOnGround(exUnit.Cell);
                            GuiController.Instance.ShowWaterExplosionEffect(exUnit.transform.position);
                        }

                        // Prevents a second explosion. For example, if the unit is neither a
                        // barrel nor an explosive soldier, exploded stays false and the explosion
                        // is triggered here.
                        if (!exploded) {
                            TriggerExplosion(dest);
                        }
                    }
                }
            }

            // Looks up the grid on each impact and lets it remove zombie units.
            var cellGrid = FindObjectOfType<CellGrid>();
            if (cellGrid != null) {
                cellGrid.KillZombieUnits();
            }

            // Trail children are detached before the projectile is destroyed, so they fade out
            // over 3 seconds instead of vanishing with it.
            foreach (var t in trailParticles) {
                var particleProcess = transform.Find(projectileParticle.name+"/"+t.name);
                var part = particleProcess.gameObject;
                part.transform.parent = null;
                Destroy(part, 3);
            }
            Destroy(projectileParticle, 3);
            Destroy(impactParticle, 5);
            Destroy(gameObject);
            
            // Other child particle systems whose names contain Trail are detached the same way
            // with 2 seconds to live; the loop starts at index 1, so the first system found is
            // left in place.
            var trailsParticles = GetComponentsInChildren<ParticleSystem>();
            for (int i = 1; i < trailsParticles.Length; i++) {
                var trail = trailsParticles[i];
                
                if (trail.gameObject.name.Contains("Trail")) {
                    trail.transform.SetParent(null);
                    Destroy(trail.gameObject, 2);
                }
            }

        }

    }
    
    
    /// <summary>
    /// True only for an attacker with a Hero component whose object name contains Wizard
    /// (case-sensitive); the Knight and Barbarian checks below follow the same rule.
    /// </summary>
    private bool IsAttackerWizard(Unit attacker) {
        if (attacker == null) {
            return false;
        }
        var heroCompo = attacker.GetComponent<Hero>();
        if (heroCompo == null) {
            return false;
        }

        if (string.IsNullOrEmpty(attacker.name)) {
            return false;
        }
        
        if (attacker.name.Contains("Wizard")) {
            return true;
        }

        return false;
    }
    
    private bool IsAttackerKnight(Unit attacker) {
        if (attacker == null) {
            return false;
        }
        var heroCompo = attacker.GetComponent<Hero>();
        if (heroCompo == null) {
            return false;
        }

        if (string.IsNullOrEmpty(attacker.name)) {
            return false;
        }
        
        if (attacker.name.Contains("Knight")) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Water, ice, acid and blood cells all count as wet for the Knight's ice effect.
    /// </summary>
    private bool IsCellWet(Cell cell) {
        if (cell == null) {
            return false;
        }
        if (cell.cellType == CellType.OnWater || cell.cellType == CellType.OnIce || cell.cellType == CellType.OnAcid ||
            cell.cellType == CellType.OnBlood) {
            return true;
        }
        return false;
    }
    
    private bool IsAttackerBarbarian(Unit attacker) {
        if (attacker == null) {
            return false;
        }
        var heroCompo = attacker.GetComponent<Hero>();
        if (heroCompo == null) {
            return false;
        }

        if (string.IsNullOrEmpty(attacker.name)) {
            return false;
        }
        
        if (attacker.name.Contains("Barbarian")) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Activates the HealthBar found above the unit's HP text object, if both exist.
    /// </summary>
    private static void ShowUnitHealthCanvas(Unit d) {
        MyUnit unit = d.GetComponent<MyUnit>();
        if (unit != null && unit.HpNumberTextObj != null) {
            var hpBar = unit.HpNumberTextObj.GetComponentInParent<HealthBar>();
            if (hpBar != null) {
                hpBar.gameObject.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Spawns the attacker's HitEffectPrefab at the defender's position and removes it after 4
    /// seconds; it does nothing if either unit or the prefab is missing.
    /// </summary>
    private void CreateNovaEffect(MyUnit attacker, MyUnit defender) {
        if (attacker == null) {
            return;
        }
        if (defender == null) {
            return;
        }

        if (attacker.HitEffectPrefab == null) {
            return;
        }

        var vfxDuration = 4f;
        GameObject nova = Instantiate(attacker.HitEffectPrefab, defender.transform.position, Quaternion.identity);
        Destroy(nova, vfxDuration);
    }

    
    private void CreateLoot(MyUnit eu) {
    }
    
    /// <summary>
    /// Applies the loot to the unit's Attacker and shrinks the object to a scale of 0.1 over
    /// lootFlyBackTime seconds with DOTween.
    /// </summary>
    private void ScaleLoot(GameObject lootObj, MyUnit eu) {
        Loot lootCompo = lootObj.GetComponent<Loot>();
        if (lootCompo != null) {
            lootCompo.Apply(eu.Attacker);
        }
        lootObj.transform.DOScale(0.1f, lootFlyBackTime);
    }
    
    
    /// <summary>
    /// Finishes a destructible with 200 damage, clears its unit's cell status, then plays the
    /// camera shake, effects, sound and close-up view; the barrel effect appears only if the
    /// Attacker field is a Wizard.
    /// </summary>
    private void TriggerExplosion(DestroyIt.Destructible explosionObj) {
        if (explosionObj == null) {
            return;    
        }

        explosionObj.ApplyDamage(200);
        
        var unit = explosionObj.GetComponent<Unit>();
        if (unit != null && unit.Cell != null) {
            unit.Cell.ClearCellStatus();
        }
        
        if (IsAttackerWizard(Attacker)) {
            GuiController.Instance.ShowBarrelExplosionEffect(explosionObj.transform.position);
        }
        VirtualCameraManager.Instance.ShakeCamera();
        GuiController.Instance.ShowDestroyObstacleEffect(explosionObj.transform.position);
        SoundManager.Instance.PlayBarrelExposionSound();
        GuiController.Instance.ApplyCloseUpView();
    }

    /// <summary>
    /// Damages destructible units on attack-blockable cells within one cell. AttackRange and
    /// AttackFactor only gate the call, since any nonzero value gives the same radius of 1.
    /// </summary>
    private void DamageObstaclesAround(ExplosionUnit explosionUnit) {
        if (explosionUnit == null) {
            return;
        }
        if (explosionUnit.Cell == null) {
            return;
        }
        if (explosionUnit.AttackRange == 0) {
            return;
        }
        if (explosionUnit.AttackFactor == 0) {
            return;
        }

        List<Cell> neighbors = explosionUnit.Cell.GetNeighbours(GuiController.Instance.CellGrid.Cells, 1);
        
        foreach (var cell in neighbors) {
            if (!cell.IsAttackBlockable) {
                continue;
            }
            if (cell.UnitOnCell == null) {
                continue;
            }
            var dest = cell.UnitOnCell.GetComponent<DestroyIt.Destructible>();
            if (dest == null) {
                continue;
            }
            // Clears the cell's status before damaging the unit on it.
            cell.ClearCellStatus();
            dest.ApplyDamage(200);
            GuiController.Instance.ShowDestroyObstacleEffect(dest.transform.position);
        }
    }
    
    /// <summary>
    /// True when the unit exploded here, so the caller doesn't explode it again.
    /// </summary>
    private bool TriggerExplosionDamage(ExplosionUnit explosionUnit) {
        // A Tower returns false with no area damage, so the caller gives it a plain
        // TriggerExplosion; every other non-null unit returns true, even one without a
        // Destructible.
        if (explosionUnit == null) {
            return false;
        }

        if (explosionUnit.GetComponent<Tower>() != null) {
            return false;
        }
        DamageObstaclesAround(explosionUnit);
        GuiController.Instance.DamageUnitAround(explosionUnit, 1);

        // With a fire prefab and a FireManager in the scene, a new FireGrid object is created and
        // ignited at the projectile's position; otherwise only the burn effect is shown around the
        // unit.
        if (explosionUnit.m_firePrefab != null && FindObjectOfType<FireManager>() != null) {
            var go = new GameObject {name = "FireGrid" };
            var fireGrid = go.AddComponent<FireGrid>();
            var gr = go.AddComponent<FireGrassRemover>();
            fireGrid.IgniterUpdate(explosionUnit.m_firePrefab, gameObject.transform.position, 2, 2);
        }
        else {
            GuiController.Instance.ShowBurnFireEffect(explosionUnit, 1);
        }

        var dest = explosionUnit.GetComponent<DestroyIt.Destructible>();
        if (dest != null) {
            TriggerExplosion(dest);
            // Frees the cell once the exploding unit has been destroyed.
            explosionUnit.Cell.IsTaken = false;
        }
        return true;
    }
}
