/*
 * Spawns and places the battle's visual feedback (particle effects, markers, floating text) and
 * resolves blast damage around a unit, as part of the GuiController singleton. Most one-shot
 * effects are instantiated from an inspector-assigned prefab, offset, and scheduled for
 * destruction after a fixed time or their particle system's main duration. Move, shield and
 * hero-select markers are created once, kept in fields and reused by reactivating or moving them.
 * Blast helpers read a cell's neighbours from the CellGrid to break obstacles, detonate explosion
 * units, kill or damage units and push bodies outward, and delayed work runs as MEC coroutines
 * through Timing.
 */
using MEC;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using ELVABEX;
using DestroyIt;
using Pixelplacement;
using static StatusIndicatorForDestructible;
using Spine;
using Spine.Unity;
using UnityEngine.EventSystems;

public partial class GuiController : Singleton<GuiController>
{
    [HideInInspector] public ELVABEX.CellType RandomCellType = ELVABEX.CellType.OnSpear;

    private System.Random _rnd = new System.Random();

    /// <summary>
    /// Both offsets lift their effects 1.2 units above the target position.
    /// </summary>
    private Vector3 pushbackArrowEffectOffset = new Vector3(0.0f, 1.2f, 0.0f);
    private Vector3 attackRangeEffectOffset = new Vector3(0.0f, 1.2f, 0.0f);

    private List<GameObject> attackTargetIndicators = new List<GameObject>();
    /// <summary>
    /// Puts the hero selection ring one unit below the given position; the hostage-saved effect
    /// uses the same offset.
    /// </summary>
    private Vector3 unitSelectEffectOffset = new Vector3(0.0f, -1f, 0.0f);
    private Vector3 floatingTextOffset = new Vector3(0.0f, 0.5f, 0.0f);

    private float slowMotionFactor = 0.4f;
    /// <summary>
    /// Seconds before the obstacle-destroy and hit-obstacle effects are destroyed.
    /// </summary>
    private float effectLastTime = 3f;
    private Vector3 markeCellEffectOffset = new Vector3(0.0f, 1.5f, 0.0f);
    /// <summary>
    /// Lifts obstacle hit and destroy effects 1.5 units above the given position.
    /// </summary>
    private Vector3 hitObEffectOffset = new Vector3(0.0f, 1.5f, 0.0f);
    private Vector3 deathEffectOffset = new Vector3(0.0f, 1.5f, 0.0f);
    private float fadeInWaitTime = 3.0f;
    private float turnInfoFadeInWaitTime = 2.0f;
    private int mainCamOrthoSize = 10;

    /// <summary>
    /// Spawns a 4x-scaled destruction effect, plays the crate sound and destroys the effect after
    /// effectLastTime (3 seconds). The instance is stored in a field, so only the latest one stays
    /// referenced.
    /// </summary>
    public void ShowDestroyObstacleEffect(Vector3 pos)
    {
        if (DestroyObstacleEffectPrefab == null)
            return;

        destroyObstacleEffect = Instantiate(DestroyObstacleEffectPrefab, pos, Quaternion.identity);
        destroyObstacleEffect.transform.localScale = new Vector3(4f, 4f, 4f);
        SoundManager.Instance.PlayCrateDestroySound();
        // The spawn position is overwritten here, so the effect actually appears at pos + (0, 1.5,
        // 0).
        Vector3 displayPos= pos + hitObEffectOffset;
        destroyObstacleEffect.transform.position = displayPos;
        Destroy(destroyObstacleEffect, effectLastTime);
    }

    public void ShowDescription(Image itemImg, string title,string descriptioin)
    {
        HudManager.Instance.DisplayItemDescription(title, descriptioin);
    }

    /// <summary>
    /// Hides both the item and the unit panel because either one may be open.
    /// </summary>
    public void HideDescription()
    {
        HudManager.Instance.HideItemDescription();
        HudManager.Instance.HideUnitDescription();
    }

    /// <summary>
    /// Spawns SkeletonSpawnEffectPrefab raised by hitObEffectOffset and destroys it after
    /// effectLastTime.
    /// </summary>
    public void ShowHitObstacleEffect(Vector3 pos)
    {
        if (SkeletonSpawnEffectPrefab == null)
            return;

        skeletonSpawnEffect = Instantiate(SkeletonSpawnEffectPrefab, pos, Quaternion.identity);
        Vector3 displayPos = pos + hitObEffectOffset;
        skeletonSpawnEffect.transform.position = displayPos;
        Destroy(skeletonSpawnEffect, effectLastTime);
    }


    /// <summary>
    /// Shown only during a human player's turn. The marker is created once at 3x scale; later calls
    /// just reactivate and move that same object.
    /// </summary>
    public void ShowMoveEffect(Vector3 pos)
    {
        if (!(CellGrid.CurrentPlayer is HumanPlayer))
            return;

        if (MoveEffectPrefab == null)
            return;

        if (moveEffectObj == null)
        {
            moveEffectObj = Instantiate(MoveEffectPrefab, pos, Quaternion.identity);
            moveEffectObj.transform.localScale = new Vector3(3f, 3f, 3f);
        }

        moveEffectObj.SetActive(true);
        moveEffectObj.transform.position = pos;
    }

    public void ShowShieldEffect(Vector3 pos)
    {
        if (!(CellGrid.CurrentPlayer is HumanPlayer))
            return;

        // Runs before the prefab check, so the move marker is cleared even when no shield prefab
        // is assigned.
        HideMoveEffect();

        if (ShieldEffectPrefab == null)
            return;

        if (shieldEffectObj == null)
        {
            shieldEffectObj = Instantiate(ShieldEffectPrefab, pos, Quaternion.identity);
            shieldEffectObj.transform.localScale = new Vector3(2f, 2f, 2f);
        }

        shieldEffectObj.SetActive(true);
        shieldEffectObj.transform.position = pos;
    }

    /// <summary>
    /// Cached like the move marker but with no player-turn check; it is placed one unit below pos.
    /// </summary>
    public void ShowHeroSelectEffect(Vector3 pos)
    {
        if (HeroSelectEffectPrefab == null)
            return;

        if (heroSelectEffectObj == null)
        {
            heroSelectEffectObj = Instantiate(HeroSelectEffectPrefab, pos, Quaternion.identity);
        }

        heroSelectEffectObj.SetActive(true);
        heroSelectEffectObj.transform.position = pos + unitSelectEffectOffset;
    }

    /// <summary>
    /// Each call adds another child named LockHeroEffect, rotated 90 degrees about X relative to
    /// the unit. Because it is parented, it follows the unit and is destroyed together with it.
    /// </summary>
    public void ShowLockUnitEffect(MyUnit targetUnit)
    {
        if (targetUnit == null)
            return;

        if (HeroLockEffectPrefab == null)
            return;

        var lockHeroEffect = Instantiate(HeroLockEffectPrefab, targetUnit.transform.position, targetUnit.transform.rotation * Quaternion.Euler(90, 0, 0));
        lockHeroEffect.name = "LockHeroEffect";
        lockHeroEffect.transform.parent = targetUnit.transform;
    }
    /// <summary>
    /// Spawns the prefab at pos and destroys it after the main duration of a ParticleSystem on the
    /// root object, or after 3 seconds when the root has none. Particle systems on child objects do
    /// not affect the timing.
    /// </summary>
    public void ShowMeteorshower(Vector3 pos)
    {
        if (MeteorShowerPrefab == null)
        {
            return;
        }

        var effect = Instantiate(MeteorShowerPrefab);
        effect.transform.position = pos;
        float displayTime = 3f;
        var ps = effect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            displayTime = ps.main.duration;
        }

        Destroy(effect, displayTime);
    }

    /// <summary>
    /// Same spawn-and-timed-destroy pattern as ShowMeteorshower, using MeteorShowerPrefab2.
    /// </summary>
    public void ShowMeteorshower2(Vector3 pos)
    {
        if (MeteorShowerPrefab2 == null)
        {
            return;
        }

        var effect = Instantiate(MeteorShowerPrefab2);
        effect.transform.position = pos;
        float displayTime = 3f;
        var ps = effect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            displayTime = ps.main.duration;
        }

        Destroy(effect, displayTime);
    }

    /// <summary>
    /// Same timed pattern as ShowMeteorshower, using AcidShowerPrefab.
    /// </summary>
    public void ShowAcidshower(Vector3 pos)
    {
        if (AcidShowerPrefab == null)
        {
            return;
        }

        var effect = Instantiate(AcidShowerPrefab);
        effect.transform.position = pos;
        float displayTime = 3f;
        var ps = effect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            displayTime = ps.main.duration;
        }

        Destroy(effect, displayTime);
    }
       

    /// <summary>
    /// Same timed pattern as ShowMeteorshower, using IceShowerPrefab.
    /// </summary>
    public void ShowIceshower(Vector3 pos)
    {
        if (IceShowerPrefab == null)
        {
            return;
        }

        var effect = Instantiate(IceShowerPrefab);
        effect.transform.position = pos;
        float displayTime = 3f;
        var ps = effect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            displayTime = ps.main.duration;
        }

        Destroy(effect, displayTime);
    }
    
    /// <summary>
    /// Same timed pattern as ShowMeteorshower, using OilShowerPrefab.
    /// </summary>
    public void ShowOilshower(Vector3 pos)
    {
        if (OilShowerPrefab == null)
        {
            return;
        }

        var effect = Instantiate(OilShowerPrefab);
        effect.transform.position = pos;
        float displayTime = 3f;
        var ps = effect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            displayTime = ps.main.duration;
        }

        Destroy(effect, displayTime);
    }

    /// <summary>
    /// Same timed pattern as ShowMeteorshower, using SmokeShowerPrefab.
    /// </summary>
    public void ShowSmokeshower(Vector3 pos)
    {
        if (SmokeShowerPrefab == null)
        {
            return;
        }

        var effect = Instantiate(SmokeShowerPrefab);
        effect.transform.position = pos;
        float displayTime = 3f;
        var ps = effect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            displayTime = ps.main.duration;
        }

        Destroy(effect, displayTime);
    }

    public void ShowKniveshower(Vector3 cellPos)
    {
        if (KnivesPrefab == null)
        {
            return;
        }

        var effect = Instantiate(KnivesPrefab);
        // Spawns the knives 10 units above the cell position rather than at it.
        effect.transform.position = cellPos + new Vector3(0, 10, 0);
        float displayTime = 3f;
        var ps = effect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            displayTime = ps.main.duration;
        }

        Destroy(effect, displayTime);
    }
    /// <summary>
    /// Same timed pattern as ShowMeteorshower, using LightningStrikePrefab.
    /// </summary>
    public void ShowLightningstrike(Vector3 pos)
    {
        if (LightningStrikePrefab == null)
        {
            return;
        }

        var effect = Instantiate(LightningStrikePrefab);
        effect.transform.position = pos;
        float displayTime = 3f;
        var ps = effect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            displayTime = ps.main.duration;
        }

        Destroy(effect, displayTime);
    }
    /// <summary>
    /// Same timed pattern as ShowMeteorshower, using FlowerSlashePrefab.
    /// </summary>
    public void ShowFlowerSlashe(Vector3 pos)
    {
        if (FlowerSlashePrefab == null)
        {
            return;
        }

        var effect = Instantiate(FlowerSlashePrefab);
        effect.transform.position = pos;
        float displayTime = 3f;
        var ps = effect.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            displayTime = ps.main.duration;
        }

        Destroy(effect, displayTime);
    }



    /// <summary>
    /// Deactivates the ring instead of destroying it, so ShowHeroSelectEffect can reuse the cached
    /// object.
    /// </summary>
    public void HideHeroSelectEffect()
    {
        if (heroSelectEffectObj == null)
            return;

        heroSelectEffectObj.SetActive(false);
    }

    public void HideEnemySelectEffect()
    {
        if (enemySelectEffectObj == null)
            return;

        enemySelectEffectObj.SetActive(false);
    }


    /// <summary>
    /// Creates the effect once, rotated 90 degrees about X at 2x scale, then destroys it after 3
    /// seconds. After Unity destroys it, the field compares equal to null, so a later call builds a
    /// fresh one.
    /// </summary>
    public void ShowHostageSaveEffect(Vector3 pos)
    {
        if (HostageSavedEffectPrefab == null)
            return;

        if (hostageSavedEffectObj == null)
        {
            hostageSavedEffectObj = Instantiate(HostageSavedEffectPrefab, pos, Quaternion.Euler(90, 0, 0));
            hostageSavedEffectObj.transform.localScale = new Vector3(2f, 2f, 2f);

        }

        hostageSavedEffectObj.transform.position = pos + unitSelectEffectOffset;
        Destroy(hostageSavedEffectObj, 3f);
    }

    public void ShowEnemySelectEffect(Vector3 pos)
    {

    }

    public void SetCameraTarget(GameObject target)
    {
    }

    /// <summary>
    /// Returns early when no shield marker exists, and in that case the description panels are left
    /// open.
    /// </summary>
    public void HideShieldEffect()
    {
        if (shieldEffectObj == null)
            return;

        shieldEffectObj.SetActive(false);
        HudManager.Instance.HideItemDescription();
        HudManager.Instance.HideUnitDescription();
    }

    /// <summary>
    /// Only "Wizard", "Knight" and "Barbarian" map to a panel; any other name, or a null or empty
    /// one, does nothing. A hidden panel has all its buttons made interactable again, so it is
    /// usable the next time it is shown.
    /// </summary>
    public void HideMagicPanel(string heroName)
    {
        if (string.IsNullOrEmpty(heroName))
            return;

        if (HudCanvas == null)
            return;


        HudManager hudManager = HudCanvas.GetComponent<HudManager>();

        if (hudManager == null)
            return;


        switch (heroName)
        {
            case "Wizard":
                if (hudManager.WizardMagicPanel != null)
                {
                    hudManager.WizardMagicPanel.SetActive(false);
                    ResetMagicButton(hudManager.WizardMagicPanel);
                }
                    
                break;

            case "Knight":
                if (hudManager.KnightMagicPanel != null)
                {
                    hudManager.KnightMagicPanel.SetActive(false);
                    ResetMagicButton(hudManager.KnightMagicPanel);
                }
                break;

            case "Barbarian":
                if (hudManager.BarbarianMagicPanel != null)
                {
                    hudManager.BarbarianMagicPanel.SetActive(false);
                    ResetMagicButton(hudManager.BarbarianMagicPanel);
                }
                break;

        }
    }

    private static void ResetMagicButton(GameObject switchButtonPanel)
    {
        // Does nothing when the panel has no SwitchButtonsPanelScript.
        var switchPanel = switchButtonPanel.GetComponent<SwitchButtonsPanelScript>();
        if (switchPanel != null)
        {
            switchPanel.SetAllButtonsInteractable();
        }
    }

    public void HideMoveEffect()
    {
        if (moveEffectObj == null)
            return;

        // Moves the marker to y = -100, out of view, instead of deactivating it; ShowMoveEffect
        // later reactivates and repositions it.
        moveEffectObj.transform.position = new Vector3(0, -100, 0);

    }


    Queue<GameObject> attackTargetPool = new Queue<GameObject>();
    /// <summary>
    /// Inactive number objects kept for reuse. InitNumPool fills the queue, GetNumFromPool takes
    /// from it and ReturnNumToPool puts objects back.
    /// </summary>
    Queue<GameObject> numPool = new Queue<GameObject>();

    /// <summary>
    /// Pre-creates count inactive copies of prefab; a count of zero or less adds nothing.
    /// </summary>
    private void InitNumPool(GameObject prefab, int count)
    {
        if (prefab == null)
            return;

        for (int i = 0; i < count; i++)
        {
            GameObject numObj = Instantiate(prefab);
            numObj.SetActive(false);
            numPool.Enqueue(numObj);
        }
    }

    /// <summary>
    /// Hands out an activated pooled object. When the pool is empty it instantiates Num1 directly,
    /// and that object enters the pool only if the caller later returns it.
    /// </summary>
    private GameObject GetNumFromPool()
    {
        if (numPool.Count > 0)
        {
            GameObject numObj = numPool.Dequeue();
            numObj.SetActive(true);
            return numObj;
        }
        else
        {
            return Instantiate(Num1);
        }
    }

    /// <summary>
    /// The queue does not check for duplicates, so each object must be returned only once or it
    /// will be handed out twice.
    /// </summary>
    private void ReturnNumToPool(GameObject obj)
    {
        obj.SetActive(false);
        numPool.Enqueue(obj);
    }

    /// <summary>
    /// Returns early for a unit with no cell, a zero range or a zero factor. It checks only the
    /// neighbours at distance 1, and each attack-blockable one holding a Destructible has its cell
    /// cleared, takes 200 damage and shows the destroy effect.
    /// </summary>
    public void DamageObstaclesAround(ExplosionUnit explosionUnit)
    {
        if (explosionUnit == null)
            return;

        if (explosionUnit.Cell == null)
            return;

        if (explosionUnit.AttackRange == 0)
            return;

        if (explosionUnit.AttackFactor == 0)
            return;

        var hitObstacles = explosionUnit.Cell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, false);
        foreach (var cell in hitObstacles)
        {
            if (cell.IsAttackBlockable)
            {
                if (cell.UnitOnCell == null)
                    continue;

                Destructible hitDestructible = cell.UnitOnCell.GetComponent<Destructible>();
                if (hitDestructible == null)
                    continue;
                cell.ClearCellStatus();
                hitDestructible.ApplyDamage(200);//any damage can destroy obstacles
                Singleton<GuiController>.Instance.ShowDestroyObstacleEffect(hitDestructible.transform.position);
            }
        }
    }

    public bool DoGainExtraPotion()
    {
        // Returns true as soon as any non-null hero has isRelicRecover set, and false when no hero
        // has it or the list is empty. Each hero is expected to carry a Hero component.
        List<MyUnit> allHeroes = FetchAllHeroes(false);
        foreach (var hero in allHeroes)
        {
            if (hero == null)
                continue;
            if (hero.GetComponent<Hero>().isRelicRecover == true)
            {
                return true;
            }
        }

        return false;
        
    }

    /// <summary>
    /// Works in two passes over the cells within dist. The first pass detonates explosion units and
    /// kills units hit by an explosion barrel. The second pass then throws every non-player,
    /// non-hostage unit's rigidbodies, including units killed in the first pass.
    /// </summary>
    public void DamageUnitAround(Unit hitUnit, int dist)
    {
        if (hitUnit == null)
            return;

        if (dist == 0)//ignore 0
            return;

        if (hitUnit.Cell == null)
            return;

        if (Singleton<GuiController>.Instance.IsGameFinished)
            return;

        // A dist of 1 takes the adjacent cells, and larger values widen the ring of cells that get
        // hit.
        var hitNeighbours = hitUnit.Cell.GetNeighbours(CellGrid.Cells, dist, false);
        if (hitNeighbours == null || hitNeighbours.Count==0)
            return;

        foreach (var cell in hitNeighbours)
        {
            if (cell == null)
                continue;
            if (cell.UnitOnCell == null)
                continue;

            var ediUnit= cell.UnitOnCell.GetComponent<ExplosionUnit>();
            var MyUnit= cell.UnitOnCell.GetComponent<MyUnit>();

            if (ediUnit != null)
            {
                Destructible hitDestructible = ediUnit.GetComponent<Destructible>();

                // IsExploded is set before ApplyDamage, so a chained blast that reaches this unit
                // again does not damage it a second time.
                if (hitDestructible != null && !ediUnit.IsExploded)
                {
                    ediUnit.IsExploded = true;
                    hitDestructible.ApplyDamage(1000);
                }

                //trigger fire spread
                if (ediUnit.IsFlamable == true)
                {
                    // Flammable units start a fire spread whether or not they had already
                    // exploded.
                    ShowBurnFireEffect(ediUnit,1 ,true,true,true);
                }

            }
            else if (MyUnit != null)
            {
                // Only a blast whose source is tagged ExplosionBarrel harms units; other sources
                // leave them untouched in this pass.
                if (hitUnit.tag == "ExplosionBarrel")
                {
                    if (MyUnit.IsDead == false)
                    {
                        // A unit whose name contains "Boss" loses 4 hit points instead of dying
                        // outright. For example, 10 HP drops to 6 and its status refreshes, while
                        // 4 HP or less falls through to the kill path.
                        if (MyUnit.UnitName.Contains("Boss"))
                        {
                            MyUnit.CurrentHitPoints -= 4;
                            if (MyUnit.CurrentHitPoints > 0)
                            {
                                MyUnit.UpdateStatus(0);
                                continue;
                            }
                        }

                        // The kill sequence plays the die animation, frees the cell, ends the
                        // unit's move and action, then calls KillByTrap.
                        MyUnit.TriggerAnimation("Die");
                        MyUnit.Cell.ClearCellStatus();
                        MyUnit.FinishMove();
                        MyUnit.FinishAction();
                        MyUnit.KillByTrap();

                    }
                }
            }
        }

        foreach (var cell in hitNeighbours)
        {
            if (cell == null)
                continue;
            if (cell.UnitOnCell == null)
                continue;
            var ediUnit = cell.UnitOnCell.GetComponent<ExplosionUnit>();
            var myUnit = cell.UnitOnCell.GetComponent<MyUnit>();

            if(myUnit!=null && myUnit.gameObject.tag != "Player" && myUnit.gameObject.tag != "Hostage")
            {
                // GetComponentsInChildren also returns a Rigidbody on the unit's own object, and
                // each one is made non-kinematic so physics can move it.
                var chidRigidbodies = myUnit.gameObject.GetComponentsInChildren<Rigidbody>();

                foreach (var childRigidbody in chidRigidbodies)
                {
                    childRigidbody.isKinematic = false;
                    // The centre is flattened to y = 0, so the push comes from ground level below
                    // the blast source.
                    Vector3 explosionCenter = new Vector3(hitUnit.gameObject.transform.position.x, 0, 
                        hitUnit.gameObject.transform.position.z);
                    // The force scales with frame time: at 60 fps, 800 * 0.0167 * 100 is about
                    // 1333, applied within a radius of 10.
                    childRigidbody.AddExplosionForce(800* Time.deltaTime*100, explosionCenter, 10f);
                }

            }
        }
    }

    /// <summary>
    /// Waits one frame when the collider is null, then waits delayTime seconds, and disables the
    /// collider only if it still exists.
    /// </summary>
    private IEnumerator<float> DisableCollider(Collider collider, float delayTime)
    {
        if (collider == null)
            yield return Timing.WaitForOneFrame;

        yield return Timing.WaitForSeconds(delayTime);

        if (collider != null)
        {
            collider.enabled = false;
        }
    }

      /// <summary>
      /// The color argument is always replaced by NORMAL_FLOATING_TEXT_COLOR. A zero delay shows
      /// the text at once; any other delay hands off to ShowDelayFloatingText. The text is jittered
      /// by 0 to 0.5 on each axis and destroyed after 5 seconds.
      /// </summary>
      public void ShowFloatingText(string displayText, Color color, Unit u, float delayTime = 0f)
    {
        if (FloatingTextPrefab == null)//shoud be assigned in editor
            return;

        if (u == null)
            return;

        color = Constant.NORMAL_FLOATING_TEXT_COLOR;

        if (delayTime == 0)
        {
            Vector3 randomPos = new Vector3(UnityEngine.Random.Range(0.0f, 0.5f), UnityEngine.Random.Range(0.0f, 0.5f), UnityEngine.Random.Range(0.0f, 0.5f));
            GameObject popup = Instantiate(FloatingTextPrefab, u.transform.position + randomPos, Quaternion.identity);
            popup.GetComponentInChildren<TextMeshPro>().text = displayText;
            popup.GetComponentInChildren<TextMeshPro>().color = color;
            Destroy(popup, 5f);
            return;
        }

        Timing.RunCoroutine(ShowDelayFloatingText(displayText, color, u, delayTime));
    }

    public void UnMarkAllCells()
    {
        // Does nothing when the grid or its cell list is missing; otherwise it unmarks every cell.
        CellGrid cellGrid = Singleton<GuiController>.Instance.CellGrid;
        if (cellGrid != null && cellGrid.Cells != null)
        {
            foreach (var cell in cellGrid.Cells)
            {
                cell.UnMark();
            }
        }
    }

    /// <summary>
    /// Delayed counterpart of the immediate path in ShowFloatingText; it reads the unit's position
    /// after the wait, so the text appears where the unit is at that moment.
    /// </summary>
    private IEnumerator<float> ShowDelayFloatingText(string displayText, Color color, Unit u, float delayTime)
    {
        yield return Timing.WaitForSeconds(delayTime);//pop up text after [delayTime] 
        Vector3 randomPos = new Vector3(UnityEngine.Random.Range(0.0f, 0.5f), UnityEngine.Random.Range(0.0f, 0.5f), UnityEngine.Random.Range(0.0f, 0.5f));
        GameObject popup = Instantiate(FloatingTextPrefab, u.transform.position + randomPos, Quaternion.identity);
        popup.GetComponentInChildren<TextMeshPro>().text = displayText;
        popup.GetComponentInChildren<TextMeshPro>().color = color;
        Destroy(popup, 5f);
    }


}
