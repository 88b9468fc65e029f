/*
 * Drives one unit on a hex battle grid: its setup, turn intent, attack and hover previews,
 * animation sounds and death effects. Initialize must run first: it caches the AudioSource, places
 * the unit above its cell and subscribes the death and projectile handlers that later change the
 * dark-energy and reputation bars. Hovering a unit previews damage on other units' health bars
 * through UpdateStatus and UpdateHpBar, and leaving it resets those bars. Many methods depend on
 * the current player unit returned by GuiController and on tags ("Player", "Enemy", "Hostage") to
 * decide which branch applies. Push-back and death-explosion helpers damage or move neighbouring
 * units found through grid distance.
 */
using ELVABEX;
using PixelCrushers.DialogueSystem;
using System.Collections;
using System.Collections.Generic;
using MEC;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HighlightPlus;
using System;
using TMPro;
using Pixelplacement;

using System.Linq;

/// <summary>
/// Only one MyUnit may sit on a GameObject, so calls such as
/// cell.UnitOnCell.GetComponent&lt;MyUnit&gt;() find a single instance.
/// </summary>
[DisallowMultipleComponent]
public class MyUnit : Unit
{
    #region 无用代码

    /// <summary>
    /// Experience given to the attacking Hero in OnDestroyed when a unit not tagged "Player" is
    /// destroyed.
    /// </summary>
    [Range(0, 2000)] public int ExpAmt = 200;
    /// <summary>
    /// The Inspector value is only a starting point: Initialize overwrites it with
    /// GameManager.FetchDarkEnergy(this). The destroyed handler then subtracts it once from the HUD
    /// dark energy for Enemy-tagged units.
    /// </summary>
    [Range(0, 100)]
    public int DarkEnergyDamageFactor = 5;
    /// <summary>
    /// Subtracted once from the HUD reputation bar when a unit carrying a Hero or Hostage component
    /// is destroyed.
    /// </summary>
    [Range(0, 100)]
    public int ReputationEnergyDamageFactor = 5;

    /// <summary>
    /// Vertical lift above the cell's local position. Initialize and the end of Jerk both place the
    /// unit at cell + offset, so they must use the same value.
    /// </summary>
    private float offset = 2.45f; //unit picvot offset

    /// <summary>
    /// Scale passed to RescaleAttackRange when a player unit is marked friendly or finished.
    /// </summary>
    float defaultRuneScale = 1.5f;
    float runeScaleTime = 0.25f;

    public int SpawnOrder { get; set; }

    /// <summary>
    /// Lookup values for GetRuneScaleByAttackRange, covering attack ranges 1 through 7.
    /// </summary>
    float attackRange1Scale = 5.5f;
    float attackRange2Scale = 9f;
    float attackRange3Scale = 12.5f;
    float attackRange4Scale = 15.5f;
    float attackRange5Scale = 18.5f;
    float attackRange6Scale = 24f;
    float attackRange7Scale = 27;

    /// <summary>
    /// Setting this also calls ResetStatusImage, which hides the wet indicator. For example, IsWet
    /// = true and then IsFlamable = true leaves only the flame icon visible, while _isWet stays
    /// true.
    /// </summary>
    public bool IsFlamable 
    {
        get { return _isFlamable; }
        set 
        {
            _isFlamable = value;
            ShowFlamableImage(value);
        }
    }

    /// <summary>
    /// Like IsFlamable, setting this first hides both status icons and then shows only the wet one,
    /// so the two icons are never visible together after a set.
    /// </summary>
    public bool IsWet
    {
        get
        {
            return _isWet;
        }

        set
        {
            _isWet = value;
            ShowWetImage(value);
        }
    }

    #endregion

    #region 游戏逻辑
    /// <summary>
    /// Subscribes handlers with +=, so calling it twice on one unit registers every handler twice.
    /// Cell must already be assigned, because the position line reads Cell.transform.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        // Replaces the Inspector DarkEnergyDamageFactor before any destroyed event can spend it.
        DarkEnergyDamageFactor = Singleton<GameManager>.Instance.FetchDarkEnergy(this);

        HitPointChanged += MyUnit_HitPointChanged;
        LuckHitPointChanged += MyUnit_LuckHitPointChanged;
        UnitGetHitByProjectile += MyUnit_UnitGetHitByProjectile;
        // MyUnit_UnitDestroyed charges dark energy or reputation when this unit dies; see its
        // summary.
        UnitDestroyed += MyUnit_UnitDestroyed;

        ApplyUnitTypeVisuals();

        // Same formula Jerk uses to snap back, so a unit returns to this exact spot after a lunge.
        gameObject.transform.localPosition = Cell.transform.localPosition + new Vector3(0, offset, 0);

        if (AttackDirectionIndicator != null)
        {
            // Places the direction indicator one unit below the unit's pivot, in the unit's local
            // space.
            AttackDirectionIndicator.transform.localPosition = new Vector3(0, -1, 0);
        }

        HideAttackDirectionIndicator();

        UpdateStatus();
        UnitAttacked += Unit_UnitAttacked;

        if (AttackIndicatorImgObj != null)
        {
            AttackIndicatorImgObj.SetActive(false);
        }

        if (ThreatIndicatorImgObj != null)
        {
            ThreatIndicatorImgObj.SetActive(false);
        }

        if (FlamableIndicatorImgObj != null)
        {
            FlamableIndicatorImgObj.SetActive(false);
        }


        if (WetIndicatorImgObj != null)
        {
            WetIndicatorImgObj.SetActive(false);
        }

        if (PercentageNumTextObj != null)
        {
            PercentageNumTextObj.SetActive(false);
        }

        // These calls reset the indicators to a known state. ShowWetImage(false) also runs
        // ResetStatusImage, which hides the flame icon too.
        ShowDefenceImage(false);
        ShowAttackableImage(false);
        ShowThreatImage(false);
        ShowQuestionImage(false);
        ShowWetImage(false);
        //初始化先随机设置为进攻或者防御
        float randomValue = UnityEngine.Random.value;
        // In the attack branch, ShowAttackableImage(true) also sets ActionMode to Attack whenever
        // the attack image exists. Brute units additionally show their AttackFactor as a number.
        // The defence branch adds only 1 to DefenceFactor, while ApplyDefenseMode adds 3.
        if (randomValue < 1f)
        {
            IsAttackNextTurn = true;
            ShowAttackableImage(true);
            if (attackType == AttackType.Brute)
                ShowAttackOrDefendNum(true, AttackFactor);
        }
        else
        {
            DefenceFactor++;
            ShowDefenceImage(true);
        }

        // Cached for PlayAnimationSound. A unit without an AudioSource skips all animation sounds,
        // because that coroutine checks for null.
        audio = GetComponent<AudioSource>();
        if (audio != null)
        {
            audio.volume = 0.8f;
        }
    }

    /// <summary>
    /// Explodes only a unit that is already dead and still has EnableDeadExploded set.
    /// TriggerDeathExplode clears that flag, so later hits on the corpse do nothing.
    /// </summary>
    private void MyUnit_UnitGetHitByProjectile(object sender, AttackEventArgs e)
    {
        if (EnableDeadExploded && IsDead)
        {
            TriggerDeathExplode();
        }
    }

    /// <summary>
    /// A dead enemy drains the dark energy by its factor; a dead hero or hostage lowers the
    /// reputation bar by its factor, and the saved reputation takes the matching penalty. Each unit
    /// counts once, however often it is reported destroyed.
    /// </summary>
    private void MyUnit_UnitDestroyed(object sender, AttackEventArgs e)
    {
        if (gameObject.tag == "Enemy" && !isDarkEnergyDamageFactorDeducted)
        {
            isDarkEnergyDamageFactorDeducted = true;
            Singleton<HudManager>.Instance.ReduceDarkEnergy(DarkEnergyDamageFactor);
        }
        else if ((GetComponent<Hero>() != null || GetComponent<Hostage>() != null) && !isReputationDamageFactorDeducted)
        {
            isReputationDamageFactorDeducted = true;
            Singleton<HudManager>.Instance.ReduceReputationEnergy(ReputationEnergyDamageFactor);
            // The Hero check comes first, so a unit with both Hero and Hostage components is
            // charged as a hero death.
            if (GetComponent<Hero>() != null)
            {
                Singleton<GameManager>.Instance.LoseReputationByHeroDeath();
            }
            else
            {
                Singleton<GameManager>.Instance.LoseReputationByHostageDeath();
            }
        }
    }

    /// <summary>
    /// Does nothing once the game is finished. Otherwise it plays the explosion one unit above this
    /// cell and takes 1 HP from every live unit within one cell.
    /// </summary>
    public void TriggerDeathExplode()
    {
        if (Singleton<GuiController>.Instance.IsGameFinished) return;

        Singleton<GuiController>.Instance.ShowBarrelExplosionEffect(Cell.transform.position + new Vector3(0, 1, 0));
        // Cleared before the neighbours are damaged, so a later call through
        // MyUnit_UnitGetHitByProjectile fails its EnableDeadExploded check.
        EnableDeadExploded = false;
        // Skips null and already dead entries, so this dead unit is passed over even if the list
        // contains its own cell.
        var units = Singleton<GuiController>.Instance.FetchUnitsAroundCell(Cell, 1);
        if (units != null && units.Count > 0)
        {
            foreach (var item in units)
            {
                if (item == null || item.IsDead)
                {
                    continue;
                }
                // Lowers HP directly rather than going through Defend, then refreshes the number
                // and health bar. For example, a neighbour with 2 HP drops to 1 and plays GetHit,
                // while one with 1 HP drops to 0 and is killed by trap.
                item.CurrentHitPoints -= 1;
                item.UpdateStatus();
                Singleton<GuiController>.Instance.ShowFloatingText("-1 HP", Color.red, item);
                Singleton<GuiController>.Instance.ShowEnemyExplosionEffect(item);

                if (item.CurrentHitPoints <= 0)
                {
                    item.KillByTrap();
                }
                else
                {
                    item.TriggerAnimation("GetHit");
                }
            }
        }
    }

    private void MyUnit_LuckHitPointChanged(object sender, System.EventArgs e)
    {
    }

    private void MyUnit_HitPointChanged(object sender, System.EventArgs e)
    {
    }

    private void Unit_UnitAttacked(object sender, AttackEventArgs e)
    {
    }
    #endregion

    #region 怪物动画及发声
    /// <summary>
    /// Allows the unit to do a barking action when necessary
    /// </summary>
    public virtual void Bark()
    {
        // Only units flagged IsEliteEnemyBoss bark; for all others this does nothing.
        if (IsEliteEnemyBoss)
        {
            EliteEnmeyBark();
        }
    }

    public void EliteEnmeyBark()
    {
        // Integer Random.Range excludes its upper bound, so the roll is 1 to 6 and every case has
        // a line. The buff effect plays after whichever line was chosen.
        switch (UnityEngine.Random.Range(1, 7))
        {
            case 1:
                DialogueManager.BarkString("Don't let them go!", transform);
                break;
            case 2:
                DialogueManager.BarkString("You cannot pass me!", transform);
                break;
            case 3:
                DialogueManager.BarkString("See what I found!", transform);
                break;
            case 4:
                DialogueManager.BarkString("Are you lost? Too bad...", transform);
                break;
            case 5:
                DialogueManager.BarkString("No mercy!", transform);
                break;
            case 6:
                DialogueManager.BarkString("How can we lose?", transform);
                break;

        }
        Singleton<GuiController>.Instance.ShowEnemyBuffEffect(this);
    }
    /// <summary>
    /// Read in DealDamage: a Hero kicking an adjacent non-Player unit that has this set gets a
    /// temporary +10000 AttackFactor.
    /// </summary>
    [HideInInspector] public bool IsWithinFallOff;

    public static void BlowOffUnit(MyUnit defender)
    {
    }

    /// <summary>
    /// Returns false, rather than throwing, when either unit or its cell is missing. Otherwise it
    /// is true only at grid distance exactly 1.
    /// </summary>
    public static bool IsMeleeAttack(Unit attacker, Unit defender)
    {
        if (attacker == null || defender == null)
        {
            return false;
        }
        if (attacker.Cell == null || defender.Cell == null)
        {
            return false;
        }
        if (attacker.Cell.GetDistance(defender.Cell) == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With predictionDamage above 0, the health bar previews HP after that damage. With 0, it
    /// shows the actual HP and stops any preview pulse.
    /// </summary>
    public void UpdateStatus(int predictionDamage = 0)
    {
        UpdateHealthNumber();
        UpdateHpBar(predictionDamage);
    }
    protected override void MovementAnimation(List<Cell> path)
    {
        // Unity's overloaded == also treats a destroyed component as null, so a unit destroyed
        // mid-move stops here.
        if (this == null)
        {
            return;
        }
        anim = GetComponentInChildren<Animator>();
        if (anim != null)
        {
            TriggerAnimation("Run");
        }
        base.MovementAnimation(path);
    }

    /// <summary>
    /// Clears last turn's icons, number and IsAttackNextTurn. Only Enemy-tagged units then choose a
    /// new intent; other units are left cleared. ShowAttackableImage and ShowDefenceImage overwrite
    /// ActionMode whenever their image exists. After an icon has been shown, ActionMode holds
    /// Attack or Defense, and any value other than Random takes the attack branch.
    /// </summary>
    protected override void ShowActionIntensionIndicatorNextTurn()
    {
        //hide old action mode status
        ShowAttackableImage(false);
        ShowDefenceImage(false);
        ShowQuestionImage(false);
        IsAttackNextTurn = false;
        ShowAttackOrDefendNum(false); //hide number
        if (gameObject.tag == "Enemy")
        {
            if (ActionMode == ActionMode.Random)
            {
                float randomValue = UnityEngine.Random.value;
                if (randomValue < 1f)
                {
                    ApplyAttackMode();
                }
                else
                {
                    ApplyDefenseMode();
                }
            }
            else
            {
                AttackFactor = AttackFactor;
                ApplyAttackMode();
            }
        }

        base.ShowActionIntensionIndicatorNextTurn();
    }

    /// <summary>
    /// Adds 3 to DefenceFactor each time it is chosen. This method does not remove defence added
    /// earlier.
    /// </summary>
    private void ApplyDefenseMode()
    {
        IsAttackNextTurn = false;
        ShowDefenceImage(true);
        DefenceFactor += 3;
    }

    /// <summary>
    /// Brute units also display their AttackFactor. Other attack types show only the icon.
    /// </summary>
    private void ApplyAttackMode()
    {
        IsAttackNextTurn = true;
        ShowAttackableImage(true);
        if (attackType == AttackType.Brute)
            ShowAttackOrDefendNum(true, AttackFactor); //Show number
    }

    /// <summary>
    /// Does nothing when this unit is dead or has no action points. AttackFactor is saved before
    /// any temporary bonus and restored after base.DealDamage, so a bonus affects only this one
    /// hit.
    /// </summary>
    public override void DealDamage(Unit other)
    {
        if (IsDead) return;
        if (ActionPoints == 0) return;

        Animator anim = GetComponentInChildren<Animator>();
        anim = GetComponentInChildren<Animator>();
        var originalAttackFactor = AttackFactor;

        if (other == null)
        {
            return;
        }

        // All animation choices, and the kick bonus, sit inside this check. A hero with no
        // Animator in its children therefore never gets the +10000 bonus. A hero attacking from
        // range uses Attack01, an adjacent hero uses Kick, and a non-hero attacker uses Attack01
        // and also reveals the target's HP numbers.
        if (anim != null)
        {
            if (gameObject.GetComponent<Hero>() != null)
            {
                if (Cell.GetDistance(other.Cell) > 1)
                {
                    TriggerAnimation("Attack01");
                }
                else
                {
                    var otherUnit = other.GetComponent<MyUnit>();
                    if (otherUnit != null && otherUnit.tag != "Player" && otherUnit.IsWithinFallOff)
                    {
                        // For example, an AttackFactor of 3 becomes 10003 for base.DealDamage and
                        // is reset to 3 afterwards.
                        AttackFactor += 10000;
                    }
                    TriggerAnimation("Kick");
                }
            }
            else
            {
                TriggerAnimation("Attack01");
                var otherUnit = other.GetComponent<MyUnit>();
                if (otherUnit != null)
                {
                    otherUnit.ShowHpAndLuckNumber(true);
                }
            }
        }

        anim = GetComponentInChildren<Animator>();
        // A unit standing next to a stoppable obstacle crouches two seconds after attacking; see
        // TriggerCrouch.
        if (anim != null && IsReadyToCrouch())
        {
            Timing.RunCoroutine(TriggerCrouch());
        }
        base.DealDamage(other);
        // Must run after base.DealDamage, otherwise the kick bonus would either be lost or stay on
        // for later attacks.
        AttackFactor = originalAttackFactor;

    }
    IEnumerator<float> TriggerCrouch()
    {
        yield return Timing.WaitForSeconds(2f);
        TriggerAnimation("Crouch");

    }

    /// <summary>
    /// A dead unit accepts only the Die trigger, so late hit or run triggers cannot play on a
    /// corpse. The sound coroutine is started alongside the animation trigger.
    /// </summary>
    public override void TriggerAnimation(string animTriggerName)
    {
        if (IsDead && animTriggerName != "Die")
            return;

        Timing.RunCoroutine(PlayAnimationSound(animTriggerName));
        base.TriggerAnimation(animTriggerName);
    }

    /// <summary>
    /// Only selects a clip on the AudioSource. Playback goes through SoundManager.PlaySFX. Triggers
    /// not listed in the switch leave the clip null, so they make no sound.
    /// </summary>
    IEnumerator<float> PlayAnimationSound(string animTriggerName)
    {
        if (string.IsNullOrEmpty(animTriggerName))
            yield break;

        if (audio == null)
        {
            yield return Timing.WaitForOneFrame;
            yield break;
        }

        // Clears the previous clip so an unlisted trigger cannot replay, for example, the last
        // attack sound. Die keeps its clip so the death-sound logic can stop it.
        if (animTriggerName != "Die")
        {
            audio.clip = null;
        }

        float delayTime = 0.5f;
        float deathDelayTime = 1f;

        // Attack-type triggers wait 0.5 s before playing, so the sound follows the swing. Run
        // picks a random run clip and plays it without delay.
        switch (animTriggerName)
        {
            case "Attack01":
            case "AttackGround":
            case "AttackNoTarget":
            case "Kick":
                audio.clip = AttackClip;
                yield return Timing.WaitForSeconds(delayTime);
                break;

            case "Die":
                // hasPlayedDeathSound is set after the first play, so repeated Die triggers on
                // this instance play the death sound only once. Any clip already on the source is
                // stopped first.
                if (!hasPlayedDeathSound && DieClips != null && DieClips.Count > 0)
                {
                    audio.Stop();
                    audio.clip = GetRandomClip(DieClips);
                    Singleton<SoundManager>.Instance.PlaySFX(audio.clip);
                    hasPlayedDeathSound = true;
                    Debug.Log($"[PlayAnimationSound] {name} playing death sound: {audio.clip?.name}");
                }
                yield return Timing.WaitForSeconds(deathDelayTime);
                break;

            case "Run":
                if (RunClips != null)
                {
                    audio.clip = GetRandomClip(RunClips);
                }
                break;
        }

        // Die is excluded here because its sound was already played inside its case.
        if (animTriggerName != "Die" && audio.clip != null)
        {
            Singleton<SoundManager>.Instance.PlaySFX(audio.clip);
        }
    }

    /// <summary>
    /// Returns null for a null or empty list. Random.Range(0, Count) excludes Count, so with 3
    /// clips the index is 0, 1 or 2.
    /// </summary>
    private AudioClip GetRandomClip(List<AudioClip> clips)
    {
        if (clips == null) return null;
        if (clips.Count == 0) return null;
        return clips[UnityEngine.Random.Range(0, clips.Count)];
    }
    #endregion

    #region 鼠标触发变色
    /// <summary>
    /// Shows this unit's numbers on every hover. For units that are neither Hero nor Hostage, it
    /// also shows the selection effect and range highlight, then either a damage preview with the
    /// direction indicator, or push-back arrows when force-attack mode is on. It ends by refreshing
    /// the hit chance from the current player's cell and, in magic mode, aiming the current hero at
    /// this cell.
    /// </summary>
    public override void OnMouseEnter()
    {
        Unit currentPlayerUnit = Singleton<GuiController>.Instance.FetchCurrentPlayerUnit();
        ShowHpAndLuckNumber(true);

        if (!(this is Hero) && !GetComponent<Hostage>())
        {
            Singleton<GuiController>.Instance.ShowEnemySelectEffect(gameObject.transform.position);
            Singleton<GuiController>.Instance.ShowAttackRangeHighlighted(Cell, true);
            if (!InputManager.Instance.ForceAttackMode)
            {
                if (gameObject.tag == "Enemy")
                {
                    // The damage preview runs only while the current player unit is not a Hero,
                    // including when there is none.
                    if (!(currentPlayerUnit is Hero))
                    {
                        var attackRanges = FetchAttackRangeCells();
                        if (attackRanges != null)
                        {
                            // 按照攻击角度分组，同一方向的只高亮最近的
                            float angleThreshold = 30f; // 30度内视为同一方向
                            // Groups attack cells by direction. Each cell joins the first group
                            // whose seed direction is under 30 degrees from its own, or starts a
                            // new group. Seeds are never averaged. For example, cells at 0, 20 and
                            // 45 degrees form two groups: 20 joins 0, while 45 is 45 degrees from
                            // the 0 seed.
                            List<(Vector3 direction, List<Cell> cells)> directionGroups =
                                new List<(Vector3, List<Cell>)>();

                            foreach (Cell cell in attackRanges)
                            {
                                if (cell == null) continue;

                                Vector3 cellDirection = (cell.transform.position - transform.position).normalized;

                                bool foundGroup = false;
                                foreach (var group in directionGroups)
                                {
                                    float angle = Vector3.Angle(group.direction, cellDirection);
                                    if (angle < angleThreshold)
                                    {
                                        group.cells.Add(cell);
                                        foundGroup = true;
                                        break;
                                    }
                                }

                                if (!foundGroup)
                                {
                                    directionGroups.Add((cellDirection, new List<Cell> { cell }));
                                }
                            }

                            // 对每个方向，按距离排序，高亮最近的格子
                            foreach (var group in directionGroups)
                            {
                                // Walks each group outward by world distance. The walk stops at a
                                // blocking cell, a permanently taken cell or an explosion
                                // obstacle. Empty cells, and cells holding a dead unit or this
                                // unit, are passed over.
                                var sortedCells = group.cells.OrderBy(c =>
                                    Vector3.Distance(transform.position, c.transform.position));

                                foreach (Cell cell in sortedCells)
                                {
                                    if (cell.IsAttackBlockable) break;
                                    if (cell.isPermanantTaken) break;
                                    if (cell.UnitOnCell != null && cell.UnitOnCell.GetComponent<ExplosionObstacle>() != null) break;
                                    if (cell.UnitOnCell != null)
                                    {
                                        MyUnit unit = cell.UnitOnCell.GetComponent<MyUnit>();
                                        if (unit != null || unit != null)
                                        {
                                            if (unit != null && !unit.IsDead && unit != this)
                                            {
                                                unit.ShowHpAndLuckNumber(true);
                                                // Must follow ShowHpAndLuckNumber(true). That call
                                                // refreshes the bar with real HP, and this one then
                                                // overwrites it with the HP left after this unit's
                                                // AttackFactor. Swapping the two calls would hide
                                                // the preview.
                                                unit.UpdateStatus(AttackFactor);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            // Without force-attack mode, only the direction indicator is shown. With it, arrows
            // show where this unit would be pushed.
            if (!InputManager.Instance.ForceAttackMode)
            {
                ShowAttackDirectionIndicator();
            }
            else
            {
                var currentUnit = Singleton<GuiController>.Instance.FetchCurrentPlayerUnit();
                Wizard currentWizard = null;
                Knight currentKnight = null;
                if (currentUnit != null)
                {
                    currentWizard = currentUnit.GetComponent<Wizard>();
                    currentKnight = currentUnit.GetComponent<Knight>();
                }

                // A Wizard more than one cell away gets a wizard-specific arrow, or an in-place
                // arrow on this cell for an ExplosionUnit. In every other case the arrow points to
                // the cell one step away from the current player unit.
                if (currentWizard != null && currentWizard.Cell.GetDistance(this.Cell) > 1)
                {
                    if (GetComponent<ExplosionUnit>() != null)
                    {
                        Singleton<GuiController>.Instance.ShowPushbackArrow(Cell, Cell);
                    }
                    else
                    {
                        Singleton<GuiController>.Instance.ShowWizardPushbackArrow(Cell.transform.position);
                    }
                }
                else
                {
                    Cell pushBackCell = GetPushBackDestinationCell(Singleton<GuiController>.Instance.FetchCurrentPlayerUnit(), 1);
                    if (pushBackCell != null)
                    {
                        Singleton<GuiController>.Instance.ShowPushbackArrow(Cell, pushBackCell);
                    }
                }

                // A Knight at range also shows the in-place arrow for an ExplosionUnit, in
                // addition to the arrow drawn by the branch above.
                if (currentKnight != null)
                {
                    if (currentKnight.Cell.GetDistance(this.Cell) > 1)
                    {
                        if (GetComponent<ExplosionUnit>() != null)
                        {
                            Singleton<GuiController>.Instance.ShowPushbackArrow(Cell, Cell);
                        }
                    }
                }
            }
        }

        // Runs for every hovered unit, heroes and hostages included, and stores the hit chance in
        // LuckDamage through UpdatePercentageNumber.
        var currentPlayer = Singleton<GuiController>.Instance.FetchCurrentPlayerUnit();
        if (currentPlayer != null && currentPlayer.Cell != null)
        {
            UpdatePercentageNumber(currentPlayer.Cell);
        }

        // In magic mode the hovered cell becomes the current hero's MagicTargetCell before its
        // magic indicator is shown.
        if (InputManager.Instance.IsMagicMode)
        {
            var currentHero = currentPlayer as Hero;
            if (currentHero != null)
            {
                currentHero.MagicTargetCell = Cell;
                currentHero.ShowMagicIndicator();

            }
        }

        base.OnMouseEnter();
    }
    /// <summary>
    /// Undoes OnMouseEnter by hiding this unit's numbers and restoring its real health bar. For
    /// units that are neither Hero nor Hostage, the range highlight and push-back arrow are hidden
    /// only when a current player unit with a cell exists.
    /// </summary>
    public override void OnMouseExit()
    {
        ShowHpAndLuckNumber(false);
        UpdateStatus();
        Singleton<GuiController>.Instance.HideEnemySelectEffect();

        if (!(this is Hero) && !GetComponent<Hostage>())
        {
            var unit = Singleton<GuiController>.Instance.FetchCurrentPlayerUnit();
            if (unit != null && unit.Cell != null)
            {
                UpdatePercentageNumber(unit.Cell);
                Singleton<GuiController>.Instance.ShowAttackRangeHighlighted(Cell, false);
                Singleton<GuiController>.Instance.HidePushbackArrow();
            }
        }

        // Restores the real bars of any unit that GetAttackTargets returns.
        foreach (Unit item in GetAttackTargets())
        {
            var myUnit = item as MyUnit;
            if (myUnit != null)
            {
                myUnit.ShowHpAndLuckNumber(false);
                myUnit.UpdateStatus();
            }
        }

        // Clears the damage previews that OnMouseEnter drew while walking these same attack-range
        // cells.
        var rangeCells = FetchAttackRangeCells();
        if (rangeCells != null)
        {
            foreach (Cell cell in rangeCells)
            {
                if (cell == null || cell.UnitOnCell == null) continue;
                MyUnit rangeUnit = cell.UnitOnCell.GetComponent<MyUnit>();
                if (rangeUnit != null && rangeUnit != this)
                {
                    rangeUnit.ShowHpAndLuckNumber(false);
                    rangeUnit.UpdateStatus();
                }
            }
        }

        base.OnMouseExit();

    }

    public override void OnUnitSelected()
    {
        HighlightUnit(true);
        base.OnUnitSelected();
    }

    public override void OnUnitDeselected()
    {
        HighlightUnit(false);
        base.OnUnitDeselected();
    }
    /// <summary>
    /// Player units fade their mesh tint back to white. An Enemy shows the threat indicator if any
    /// hostage lies within TotalMovementPoints + AttackRange cells. For example, 3 movement and
    /// range 2 reach hostages up to 5 cells away.
    /// </summary>
    public override void OnTurnEnd()
    {
        if (this == null)
        {
            return;
        }
        if (GetComponentInChildren<Animator>() != null)
        {
            if (IsReadyToCrouch())
            {
                TriggerAnimation("Crouch");
            }
        }
        if (gameObject.tag == "Player")
        {
            var anim = GetComponentInChildren<AnimationEventHandler>();
            // Expects an AnimationEventHandler child with a SkinnedMeshRenderer under it. If
            // either is missing, these lines throw a NullReferenceException.
            var mat = anim.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material;
            mat.DOColor(Color.white, 0.2f);
        }

        if (gameObject.tag == "Enemy")
        {
            ShowThreatImage(false);
            var hostages = Singleton<GuiController>.Instance.FetchAllHostages();
            if (hostages != null && hostages.Count > 0)
            {
                var threatFound = false;
                foreach (var item in hostages)
                {
                    if (Cell.GetDistance(item.Cell) <= TotalMovementPoints + AttackRange)
                    {
                        threatFound = true;
                        break;
                    }
                }
                if (threatFound)
                {
                    ShowThreatImage(true);
                }
            }

        }
        base.OnTurnEnd();
    }

    /// <summary>
    /// True only when at least one stoppable obstacle is within one cell, the unit has no
    /// SkeletonInCoffin component and it is not moving.
    /// </summary>
    bool IsReadyToCrouch()
    {
        var stoppableObstacles = Singleton<GuiController>.Instance.FetchStoppableObstaclesAround(this, 1);
        if (stoppableObstacles == null || stoppableObstacles.Count == 0)
        {
            return false;
        }

        if (GetComponent<SkeletonInCoffin>() == null && !isMoving)
        {
            return true;
        }

        return false;
    }

    public override void Defend(Unit attacker, int damage)
    {
        base.Defend(attacker, damage);
    }


    #endregion

    #region 其他方法逻辑

    public void HideHpAndLuckNumber()
    {
        ShowHpAndLuckNumber(false);
    }

    /// <summary>
    /// Releases any target lock taken in PrepareAttack before moving.
    /// </summary>
    public override void Move(Cell destinationCell, List<Cell> path, bool doPushAway = false)
    {
        LockTargetUnit lockUnit = GetComponent<LockTargetUnit>();
        if (lockUnit != null)
        {
            lockUnit.UnlockMove();
        }
        base.Move(destinationCell, path, doPushAway);
    }

    /// <summary>
    /// Skips the lunge animation when MovementPoints is 0. The attack itself is not affected.
    /// </summary>
    public override void MarkAsAttacking(Unit other)
    {

        if (MovementPoints == 0)
        {
            return;
        }
        Timing.RunCoroutine(Jerk(other));
    }

    public override void MarkAsDefending(Unit other)
    {
        Timing.RunCoroutine(Glow(new Color(1f, 0.5f, 0.5f), 1f));
    }

    /// <summary>
    /// Lunges 0.5 units toward the target over 0.3 s and then back over 0.3 s. Direction uses local
    /// positions, so both transforms are measured in their own parents' frames.
    /// </summary>
    IEnumerator<float> Jerk(Unit other)
    {
        Vector3 direction = other.transform.localPosition - transform.localPosition;
        Vector3 normal = direction.normalized;
        float power = 0.5f;
        float jerkDuration = 0.30f;
        Vector3 startPos = transform.localPosition;
        Vector3 jerkTarget = startPos + normal * power;
        float elapsed = 0f;
        while (elapsed < jerkDuration)
        {
            float t = elapsed / jerkDuration;
            transform.localPosition = Vector3.Lerp(startPos, jerkTarget, t);
            elapsed += Time.deltaTime;
            yield return 0f;
        }
        transform.localPosition = jerkTarget;

        elapsed = 0f;
        while (elapsed < jerkDuration)
        {
            float t = elapsed / jerkDuration;
            transform.localPosition = Vector3.Lerp(jerkTarget, startPos, t);
            elapsed += Time.deltaTime;
            yield return 0f;
        }
        // Snaps to the cell position plus offset rather than startPos, so the unit ends on Cell
        // even if it was moved during the animation.
        transform.localPosition = Cell.transform.localPosition + new Vector3(0, offset, 0);

        yield return 0f;
    }

    /// <summary>
    /// Tints from the given color back to PlayerColor.
    /// </summary>
    IEnumerator<float> Glow(Color color, float cooloutTime)
    {
        float startTime = Time.time;
        while (startTime + cooloutTime > Time.time)
        {
            // The blend factor is the time remaining, so with cooloutTime 1 it runs from 1 down to
            // 0. For example, 0.25 s in gives 0.75, which is mostly the glow color. Color.Lerp
            // clamps the factor, so a longer cooloutTime holds the glow color until less than one
            // second remains.
            SetColor(Color.Lerp(PlayerColor, color,
                startTime + cooloutTime - Time.time));
            yield return float.NegativeInfinity;
        }
        SetColor(PlayerColor);
    }

    /// <summary>
    /// Base tint restored by UnMark and at the end of Glow. ApplyUnitTypeVisuals replaces it with a
    /// team color only when it is white, clear or has alpha under 0.1.
    /// </summary>
    public Color PlayerColor;
    public string UnitName;

    AudioSource audio;
    [Header("Audio clips")]
    public AudioClip AttackClip;
    public List<AudioClip> RunClips;
    public List<AudioClip> DieClips;
    /// <summary>
    /// Never cleared in this class, so the death sound plays at most once per instance.
    /// </summary>
    bool hasPlayedDeathSound = false;

    [Header("Indicator")]
    public GameObject AttackDirectionIndicator;

    [Header("Particle Prefabs")]
    public GameObject LootPrefab;
    public GameObject HitEffectPrefab;
    public GameObject TrailEffectPrefab;
    public GameObject AttackEffectPrefab;

    [Header("Health Canvas")]
    public GameObject HpNumberTextObj;
    public GameObject SplashTextObj;
    public GameObject LuckNumberTextObj;
    public GameObject PercentageNumTextObj;
    public GameObject WetIndicatorImgObj;
    public GameObject FlamableIndicatorImgObj;
    public GameObject AttackIndicatorImgObj;
    public GameObject ThreatIndicatorImgObj;
    public Image QuestionIndicatorImgObj;
    public Image DefenceIndicatorImgObj;
    public TMP_Text AttackOrDefenseNumObj;
    public Image AttackBuffImgObj;
    [HideInInspector] public int attackBuffNum = 0;
    public Image DefenceBuffImgObj;
    [HideInInspector] public int defenceBuffNum = 0;
    public Image ActionBuffImgObj;
    [HideInInspector] public int actionBuffNum = 0;
    /// <summary>
    /// Gates Bark: only units with this set say a line.
    /// </summary>
    [HideInInspector] public bool IsEliteEnemyBoss = false;
    [HideInInspector] public bool IsCloseToObstacle = false;
    [HideInInspector] public bool DoGetup = false;
    [HideInInspector] public bool IsAttackNextTurn;
    /// <summary>
    /// Set for the 0.5 s run of ShowBezierLineToReachableEnemey, so repeated MarkAsReachableEnemy
    /// calls do not stack coroutines.
    /// </summary>
    bool doShowBezier;
    /// <summary>
    /// 是否被击飞了
    /// </summary>
    [HideInInspector] public bool IsBlowoff = false;
    [HideInInspector] public bool IsKilledByTrap = false;
    private bool _isFlamable;

    private bool _isWet;

    [HideInInspector] public bool Is1HPAdded = false;
    [HideInInspector] public bool Is1AttackAdded = false;
    [HideInInspector] public bool Is1DefenseAdded = false;
    /// <summary>
    /// When set on a dead unit, the next projectile hit runs TriggerDeathExplode, which clears it
    /// again.
    /// </summary>
    [HideInInspector] public bool EnableDeadExploded = false;
    [HideInInspector] public bool Is1MoveAdded = false;
    [HideInInspector] public bool Is1MoveMinus = false;
    /// <summary>
    /// Read by ShowActionIntensionIndicatorNextTurn and rewritten by ShowAttackableImage and
    /// ShowDefenceImage.
    /// </summary>
    [HideInInspector] public ActionMode ActionMode = ActionMode.Random;

    GameObject hpBar;

    /// <summary>
    /// The one looping gray pulse on HealthBar_BG. UpdateHpBar reuses it while previewing and kills
    /// it and sets it to null when the preview ends.
    /// </summary>
    Tween colorChange;

    /// <summary>
    /// For any unit it hides the numbers and selection effect. Only Player-tagged units go on to
    /// reset the rune scale and fade their tint back to white.
    /// </summary>
    public override void MarkAsFriendly()
    {
        if (this == null)
        {
            return;
        }
        ShowHpAndLuckNumber(false);
        ShowPercentageText(false);
        Singleton<GuiController>.Instance.HideEnemySelectEffect();
        if (gameObject == null)
        {
            return;
        }
        if (gameObject.tag != "Player")
        {
            return;
        }
        RescaleAttackRange(defaultRuneScale);
        var eventHandler = GetComponentInChildren<AnimationEventHandler>();
        var mat = eventHandler.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material;
        mat.DOColor(Color.white, 0.2f);
    }

    public void RescaleAttackRange(float scale)
    {
    }

    /// <summary>
    /// Highlights and shows the hit chance for any unit. Units whose tag contains "Player" stop
    /// before the bezier coroutine and highlighter color are set.
    /// </summary>
    public override void MarkAsReachableEnemy()
    {
        if (this == null)
        {
            return;
        }
        HighlightUnit(true);
        ShowPercentageText(true);
        if (gameObject == null)
        {
            return;
        }
        if (gameObject.tag.Contains("Player"))
        {
            return;
        }
        if (!doShowBezier)
        {
            Timing.RunCoroutine(ShowBezierLineToReachableEnemey());
        }
        if (attackType == AttackType.Brute)
        {
            SetHighlighterColor(Color.red);
            return;
        }
        SetHighlighterColor(Color.white);
    }

    /// <summary>
    /// Keeps doShowBezier true for 0.5 s in total.
    /// </summary>
    IEnumerator<float> ShowBezierLineToReachableEnemey()
    {
        doShowBezier = true;
        yield return Timing.WaitForSeconds(0.25f);
        yield return Timing.WaitForSeconds(0.25f);
        doShowBezier = false;
    }

    /// <summary>
    /// Requires an Animation component on the image object. Showing sets ActionMode to Attack;
    /// hiding leaves ActionMode unchanged.
    /// </summary>
    private void ShowAttackableImage(bool doShow)
    {
        if (AttackIndicatorImgObj == null)
        {
            return;
        }
        AttackIndicatorImgObj.SetActive(doShow);
        AttackIndicatorImgObj.GetComponent<Animation>().enabled = doShow;
        if (doShow)
        {
            ActionMode = ActionMode.Attack;
        }
    }

    public void ShowAttackDirectionIndicator()
    {
        if (AttackDirectionIndicator != null && !Singleton<GuiController>.Instance.IsGameFinished)
        {
            AttackDirectionIndicator.gameObject.SetActive(true);
        }
    }

    public void ShowThreatIndicator(bool doShow)
    {
        ShowThreatImage(doShow);
    }

    private void ShowThreatImage(bool doShow)
    {
    }

    /// <summary>
    /// ResetStatusImage runs first, so the wet icon is hidden whatever doShow is.
    /// </summary>
    private void ShowFlamableImage(bool doShow)
    {
        ResetStatusImage();
        if (FlamableIndicatorImgObj == null)
        {
            return;
        }
        FlamableIndicatorImgObj.SetActive(doShow);
    }

    private void ShowWetImage(bool doShow)
    {
        ResetStatusImage();
        if (WetIndicatorImgObj == null)
        {
            return;
        }
        WetIndicatorImgObj.SetActive(doShow);
    }

    /// <summary>
    /// Returns early when the flame object is missing, which leaves the wet icon as it was.
    /// </summary>
    private void ResetStatusImage()
    {
        if (FlamableIndicatorImgObj == null)
        {
            return;
        }
        FlamableIndicatorImgObj.SetActive(false);
        if (WetIndicatorImgObj == null)
        {
            return;
        }
        WetIndicatorImgObj.SetActive(false);
    }

    /// <summary>
    /// Showing sets ActionMode to Defense. Hiding leaves ActionMode unchanged.
    /// </summary>
    private void ShowDefenceImage(bool doShow)
    {
        if (DefenceIndicatorImgObj == null)
        {
            return;
        }
        DefenceIndicatorImgObj.gameObject.SetActive(doShow);
        DefenceIndicatorImgObj.GetComponent<Animation>().enabled = doShow;
        if (doShow)
        {
            ActionMode = ActionMode.Defense;
        }
    }

    private void ShowQuestionImage(bool doShow)
    {
    }

    /// <summary>
    /// Hiding also empties the text, so a later show always writes a fresh number.
    /// </summary>
    public void ShowAttackOrDefendNum(bool doShow, int number = 0)
    {
        if (AttackOrDefenseNumObj == null)
        {
            return;
        }
        if (!doShow)
        {
            AttackOrDefenseNumObj.gameObject.SetActive(false);
            AttackOrDefenseNumObj.text = string.Empty;
            return;
        }
        AttackOrDefenseNumObj.gameObject.SetActive(true);
        AttackOrDefenseNumObj.text = number.ToString();
    }

    /// <summary>
    /// Returns at most one target: the nearest live unit other than this one within AttackRange
    /// cells, inside a 30-degree cone around transform.forward, that passes IsUnitAttackable. A
    /// unit with a SoulEnemy component has no targets.
    /// </summary>
    public override List<Unit> GetAttackTargets()
    {
        if (GetComponent<SoulEnemy>() != null)
        {
            return new List<Unit>();
        }
        List<Unit> targets = new List<Unit>();
        float angleThreshold = 30f;
        float closestDistance = float.MaxValue;
        Unit closestUnit = null;
        // Candidates come from heroes, hostages and enemies alike, so tags do not limit who can be
        // chosen here.
        List<MyUnit> candidates = Singleton<GuiController>.Instance.FetchAllHeroes();
        candidates.AddRange(Singleton<GuiController>.Instance.FetchAllHostages());
        candidates.AddRange(Singleton<GuiController>.Instance.FetchAllEnemeies());
        foreach (var candidate in candidates)
        {
            if (candidate == null || candidate.IsDead || candidate == this) continue;
            if (Cell.GetDistance(candidate.Cell) > AttackRange) continue;

            Vector3 direction = (candidate.transform.position - transform.position).normalized;
            // Uses a strict test, so a unit exactly 30 degrees off forward is excluded.
            if (Vector3.Angle(transform.forward, direction) >= angleThreshold) continue;
            if (!IsUnitAttackable(candidate, Cell, false)) continue;

            float distance = Vector3.Distance(transform.position, candidate.transform.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestUnit = candidate;
            }
        }
        if (closestUnit != null)
        {
            targets.Add(closestUnit);
        }
        return targets;
    }

    private void ShowPercentageText(bool doShow)
    {
    }

    public void ShowHpAndLuckNumber(bool doShow)
    {
        if (HpNumberTextObj != null)
        {
            HpNumberTextObj.SetActive(doShow);
        }
        if (SplashTextObj != null)
        {
            SplashTextObj.SetActive(doShow);
        }
        if (LuckNumberTextObj != null)
        {
            LuckNumberTextObj.SetActive(doShow);
        }
        if (PercentageNumTextObj != null)
        {
            PercentageNumTextObj.SetActive(doShow);
        }
        // Showing always refreshes with real HP. Any damage preview has to be drawn after this
        // call.
        if (doShow)
        {
            UpdateStatus();
        }
    }

    /// <summary>
    /// Showing adds the outline and, for non-Player units, marks their hex as attackable. Hiding
    /// removes the outline only when global highlighting is off and the unit is alive with HP above
    /// 0, but unmarks the cell in every case.
    /// </summary>
    public void HighlightUnit(bool doShow)
    {
        if (this == null || gameObject == null)
        {
            return;
        }
        HighlightEffect effect = GetComponent<HighlightEffect>();
        if (effect == null)
        {
            return;
        }
        if (doShow)
        {
            effect.highlighted = true;
            effect.outline = 0.5f;
            effect.UpdateMaterialProperties(false);
            if (Cell != null && tag != "Player")
            {
                Cell.GetComponent<MyHexagon>().MarkAsAttackableEnemy();
            }
        }
        else
        {
            // A dead unit, or one with 0 HP, keeps its outline.
            if (!InputManager.Instance.DoHighlight && !IsDead && CurrentHitPoints > 0)
            {
                effect.highlighted = false;
                effect.UpdateMaterialProperties(false);
            }
            if (Cell != null)
            {
                Cell.UnMark();
            }
        }
    }

    /// <summary>
    /// Any unit shows its numbers. Only Player-tagged units with action points highlight their
    /// action button, show their relic and rescale the rune.
    /// </summary>
    public override void MarkAsSelected()
    {
        ShowHpAndLuckNumber(true);
        ShowPercentageText(true);
        if (gameObject.tag.Contains("Player") && ActionPoints > 0)
        {
            HeroActionOrder actionOrder = FindObjectOfType<HeroActionOrder>();
            if (actionOrder != null)
            {
                actionOrder.HighlightActionButton(this);
            }
            Singleton<GuiController>.Instance.ShowRelic(this);
            float runeScale = GetRuneScaleByAttackRange(AttackRange);
            RescaleAttackRange(runeScale);
            Hero hero = GetComponent<Hero>();
            // The floating text appears only when the unit becomes the newly selected one. It
            // reads "Ready To Move" while MovementPoints is above 0 and the hero's name otherwise.
            if (hero != null && Singleton<GuiController>.Instance.CurrentSelectedUnit != this)
            {
                string message = "";
                if (MovementPoints > 0)
                {
                    message = "Ready To Move";
                }
                else
                {
                    message = hero.HeroName;
                }
                Singleton<GuiController>.Instance.ShowFloatingText(message, Color.white, hero);
                Singleton<GuiController>.Instance.CurrentSelectedUnit = this;
            }
        }
    }

    /// <summary>
    /// Ranges 1 to 7 map to their fields. Any other value, such as 0 or 8, returns 5.5, the same as
    /// range 1. For example, range 3 gives 12.5.
    /// </summary>
    public float GetRuneScaleByAttackRange(int attackRange)
    {
        switch (attackRange)
        {
            case 1:
                return attackRange1Scale;
            case 2:
                return attackRange2Scale;
            case 3:
                return attackRange3Scale;
            case 4:
                return attackRange4Scale;
            case 5:
                return attackRange5Scale;
            case 6:
                return attackRange6Scale;
            case 7:
                return attackRange7Scale;
            default:
                return 5.5f;
        }
    }

    /// <summary>
    /// A unit with LockTargetUnit plays Boost and locks onto the target. Any other unit plays a
    /// taunt. base.PrepareAttack runs in both cases.
    /// </summary>
    public override void PrepareAttack(MyUnit targetUnit)
    {
        LockTargetUnit lockUnit = GetComponent<LockTargetUnit>();
        if (lockUnit != null)
        {
            TriggerAnimation("Boost");
            lockUnit.Lock(targetUnit);
        }
        else
        {
            RunTauntAnimation();
        }
        base.PrepareAttack(targetUnit);
    }

    public void RunTauntAnimation()
    {
        // Integer Random.Range excludes its upper bound, so the roll is 1 or 2.
        switch (UnityEngine.Random.Range(1, 3))
        {
            case 1:
                TriggerAnimation("Taunt1");
                break;
            case 2:
                TriggerAnimation("Taunt2");
                break;
            case 3:
                TriggerAnimation("Taunt3");
                break;
            default:
                TriggerAnimation("Taunt1");
                break;
        }
    }

    public override void OnTurnStart()
    {
        SetHighlighterColor(Color.white);
        base.OnTurnStart();
    }

    /// <summary>
    /// Any unit turns gray and loses its highlight. Player-tagged units also tint their mesh gray
    /// and leave the action order. MarkAsDestroyed calls this as well.
    /// </summary>
    public override void MarkAsFinished()
    {
        SetColor(Color.gray);
        SetHighlighterColor(Color.gray);
        ShowHpAndLuckNumber(false);
        HighlightUnit(false);
        ShowPercentageText(false);
        Singleton<GuiController>.Instance.HideEnemySelectEffect();
        if (gameObject.tag != "Player")
        {
            return;
        }
        RescaleAttackRange(defaultRuneScale);
        var eventHandler = GetComponentInChildren<AnimationEventHandler>();
        var mat = eventHandler.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material;
        mat.DOColor(Color.grey, 0.2f);
        Singleton<GuiController>.Instance.HideBoundaryLine();
        HeroActionOrder actionOrder = FindObjectOfType<HeroActionOrder>();
        if (actionOrder != null)
        {
            actionOrder.DeactiveHero(this);
        }
        // The CurrentHitPoints check stops a dead hero from flashing the next-turn button. The
        // flash comes 1.5 s later.
        if (DoAllPlayerFinishAction() && CurrentHitPoints > 0)
        {
            Timing.RunCoroutine(ActionFinishedEndTurn());
        }
    }

    public void HideAttackDirectionIndicator()
    {
        if (AttackDirectionIndicator != null)
        {
            AttackDirectionIndicator.gameObject.SetActive(false);
        }
    }

    void HideIndicator(Image indicatorImg)
    {
        indicatorImg.gameObject.SetActive(false);
    }

    IEnumerator<float> SwitchHero()
    {
        yield return Timing.WaitForSeconds(1);

        if (!InputManager.Instance.DoSwitchHeroMannually)
            InputManager.Instance.SwitchPlayerByAuto();

        InputManager.Instance.DoSwitchHeroMannually = false;

    }

    IEnumerator<float> ActionFinishedEndTurn()
    {
        yield return Timing.WaitForSeconds(1.5f);

        Singleton<GuiController>.Instance.FlashNextTurnButton();
    }

    /// <summary>
    /// Returns false at the first hero that still has action points, and true for an empty hero
    /// list. Each listed object must carry a Unit component.
    /// </summary>
    bool DoAllPlayerFinishAction()
    {
        var heros = Singleton<GuiController>.Instance.FetchAllHeroes();
        foreach (var item in heros)
        {
            var hero = item.GetComponent<Unit>();
            if (hero.ActionPoints > 0)
            {
                return false;
            }
        }
        return true;
    }

    void EnableIndicatorAnimation(Image indicator, bool enable)
    {
        if (AttackIndicatorImgObj == null)
        {
            return;
        }

        AttackIndicatorImgObj.GetComponent<Animation>().enabled = enable;
    }

    #endregion
    public override void UnMark()
    {
        SetColor(PlayerColor);
        ShowHpAndLuckNumber(false);
        HighlightUnit(false);
        ShowPercentageText(false);
    }

    /// <summary>
    /// Finds the bar by the Image name "LuckBar". A negative LuckHitPoints is written back as 0
    /// before scaling. For example, 3 of 6 scales the bar to 0.5 over 0.5 s.
    /// </summary>
    public void UpdateLuckBar()
    {
        Image[] images = GetComponentsInChildren<Image>();
        foreach (var img in images)
        {
            if (img.name == "LuckBar")
            {
                if (LuckHitPoints < 0)
                {
                    LuckHitPoints = 0;
                }
                img.transform.DOScaleX((float)LuckHitPoints / TotalLuckHitPoints, 0.5f);
            }
        }
    }

    void SetIndicatorAnimation(bool enable)
    {
        AttackIndicatorImgObj.GetComponent<Animation>().enabled = enable;
    }

    void UpdateLuckNumber()
    {
        if (LuckNumberTextObj == null)
        {
            return;
        }
        var text = LuckNumberTextObj.GetComponent<TMP_Text>();
        if (text == null)
        {
            return;
        }
        text.text = LuckHitPoints.ToString();
    }

    /// <summary>
    /// LuckDamage is updated even when the text object has no TMP_Text.
    /// </summary>
    public void UpdatePercentageNumber(Cell attackerCell)
    {
        if (PercentageNumTextObj == null)
        {
            return;

        }
        LuckDamage = GetChanceToHit(attackerCell);
        var text = PercentageNumTextObj.GetComponent<TMP_Text>();
        if (text == null)
        {
            return;
        }
        // A value outside 0 to 100 leaves the previous text on screen.
        if (LuckDamage >= 0 && LuckDamage <= 100)
        {
            text.text = string.Format("{0}%", LuckDamage.ToString());
        }
    }

    /// <summary>
    /// Finds the bars by the Image names "HealthBar" and "HealthBar_BG", so renaming either breaks
    /// this method. For example, 5 of 10 HP with a preview of 3 shrinks HealthBar to 0.2 over 0.5
    /// s, while the background stays at 0.5 and pulses gray. A preview of 7 clamps HP to 0.
    /// </summary>
    public void UpdateHpBar(int predictionDamage)
    {
        Image[] images = GetComponentsInChildren<Image>();
        foreach (var img in images)
        {
            if (img.name == "HealthBar" || img.name == "HealthBar_BG")
            {
                int hp = CurrentHitPoints - predictionDamage;

                if (hp < 0)
                {
                    hp = 0;
                }

                // Returns before any division when TotalHitPoints is 0, so no bar is scaled.
                if (TotalHitPoints == 0)
                {
                    return;
                }

                if (img.name == "HealthBar")
                {
                    if (predictionDamage > 0)
                    {
                        img.transform.DOScaleX((float)hp / TotalHitPoints, 0.5f);
                    }
                    else
                    {
                        img.transform.DOScaleX((float)hp / TotalHitPoints, 0f);
                    }
                }

                if (img.name == "HealthBar_BG")
                {
                    // A pulse already running is reused rather than stacked with a new tween.
                    if (predictionDamage > 0)
                    {
                        if (colorChange == null)
                        {
                            colorChange = img.DOColor(new Color(0.5f, 0.5f, 0.5f), 0.5f);
                            colorChange.SetLoops(-1, LoopType.Yoyo);
                        }
                        else
                        {
                            colorChange.SetLoops(-1, LoopType.Yoyo);
                        }
                        img.transform.DOScaleX((float)CurrentHitPoints / TotalHitPoints, 0.5f);
                    }
                    else
                    {
                        // With no preview, the pulse is stopped, completed, killed and set to null
                        // so the next preview starts a fresh tween. The background fades back to
                        // white and both bars snap to the real HP.
                        if (colorChange != null)
                        {
                            colorChange.SetLoops(0);
                            colorChange.Complete();
                            colorChange.Kill(false);
                            colorChange = null;
                        }
                        img.DOColor(new Color(1f, 1f, 1f), 0.5f);
                        img.transform.DOScaleX((float)hp / TotalHitPoints, 0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when the HP text object or its TMP_Text is missing.
    /// </summary>
    void UpdateHealthNumber()
    {
        if (HpNumberTextObj == null)
        {
            return;
        }
        var text = HpNumberTextObj.GetComponent<TMP_Text>();
        if (text == null)
        {
            return;
        }
        text.text = CurrentHitPoints.ToString();
    }

    void SetColor(Color color)
    {
        if (this == null)
        {
            return;
        }
        if (gameObject == null)
        {
            return;
        }
        // Needs a Renderer on this GameObject. Reading .material gives this renderer its own
        // material instance, so the tint does not affect other units.
        GetComponent<Renderer>().material.color = color;
    }

    void SetHighlighterColor(Color color)
    {
    }
    /// <summary>
    /// 根据Tag类型应用不同的视觉效果
    /// </summary>
    private void ApplyUnitTypeVisuals()
    {
        // Player, Hostage and Enemy tags get a blue, green or red default tint and an outline
        // whose width differs by tag. Any other tag only applies PlayerColor, with no outline.
        if (gameObject.CompareTag("Player"))
        {
            // 玩家角色 - 蓝色系
            if (PlayerColor == Color.white || PlayerColor == Color.clear || PlayerColor.a < 0.1f)
            {
                PlayerColor = new Color(0.5f, 0.7f, 1f, 1f); // 浅蓝色
            }
            SetColor(PlayerColor);
            // 应用更精细的发光效果
            ApplyOutlineEffect(new Color(0.3f, 0.6f, 1f, 0.9f), 0.15f); // 较细的发光
        }
        else if (gameObject.CompareTag("Hostage"))
        {
            // 人质 - 绿色系
            if (PlayerColor == Color.white || PlayerColor == Color.clear || PlayerColor.a < 0.1f)
            {
                PlayerColor = new Color(0.5f, 0.9f, 0.5f, 1f); // 浅绿色
            }
            SetColor(PlayerColor);
            // 应用中等粗细的发光效果
            ApplyOutlineEffect(new Color(0.3f, 0.8f, 0.3f, 0.9f), 0.12f); // 中等粗细发光
        }
        else if (gameObject.CompareTag("Enemy"))
        {
            // 敌人 - 红色系
            if (PlayerColor == Color.white || PlayerColor == Color.clear || PlayerColor.a < 0.1f)
            {
                PlayerColor = new Color(1f, 0.5f, 0.5f, 1f); // 浅红色
            }
            SetColor(PlayerColor);
            // 应用稍粗的发光效果，使敌人更容易识别
            ApplyOutlineEffect(new Color(1f, 0.3f, 0.3f, 0.9f), 0.18f); // 稍粗发光
        }
        else
        {
            // 默认颜色
            SetColor(PlayerColor);
        }
    }

    /// <summary>
    /// 应用发光效果
    /// </summary>
    private void ApplyOutlineEffect(Color outlineColor, float outlineWidth)
    {
        // 添加HighlightEffect组件（如果没有）
        HighlightPlus.HighlightEffect effect = GetComponent<HighlightPlus.HighlightEffect>();
        // Adds a HighlightEffect when none exists, so the outline settings below always have a
        // component to write to.
        if (effect == null)
        {
            effect = gameObject.AddComponent<HighlightPlus.HighlightEffect>();
        }

        if (effect != null)
        {
            // 设置发光颜色和宽度
            effect.outlineColor = outlineColor;
            effect.outlineWidth = outlineWidth;

            // 设置发光开关
            effect.outline = 0.5f;

            // 边缘发光
            effect.glow = 0.15f;
            effect.glowHQColor = outlineColor;
            // The glow is 15% of the outline width. For example, an enemy's 0.18 gives 0.027.
            effect.glowWidth = outlineWidth * 0.15f;

            // 启用高亮
            effect.highlighted = true;
            effect.enabled = true;
        }
    }

    /// <summary>
    /// 处理英雄的push back效果
    /// 根据英雄类型和是否相邻触发不同的push back逻辑
    /// </summary>
    /// <param name="defender">被攻击的敌人</param>
    /// <param name="attacker">攻击者（英雄）</param>
    public static void TriggerHeroPushBack(MyUnit defender, MyUnit attacker)
    {
        // Returns without effect for a missing unit or a non-Hero attacker. An adjacent Wizard, a
        // Knight or a BarbarianGiant pushes the defender one cell away from the attacker. A Wizard
        // at range instead pushes every live unit within one cell of the defender away from the
        // defender.
        if (defender == null) return;
        if (attacker == null) return;

        // 检查攻击者是否是英雄
        if (attacker.GetComponent<Hero>() == null)
        {
            return;
        }

        // 检查是英雄，获取英雄类型
        Wizard wizard = attacker.GetComponent<Wizard>();
        Knight knight = attacker.GetComponent<Knight>();
        BarbarianGiant barbarian = attacker.GetComponent<BarbarianGiant>();

        if (wizard != null)
        {
            // Wizard逻辑：1vN兼容
            if (wizard.Cell.GetDistance(defender.Cell) == 1)
            {
                // 单体攻击：相邻时正常触发push back
                defender.PushAway(attacker, 1);
            }
            else
            {
                // AOE攻击：非相邻时，对所有相邻小怪触发push back
                List<MyUnit> surroundingUnits = FetchUnitsAround(defender, 1);
                // Returning here also skips the camera shake. Every other Hero path shakes the
                // camera, including a hero that is none of the three types.
                if (surroundingUnits == null || surroundingUnits.Count == 0)
                    return;

                foreach (var item in surroundingUnits)
                {
                    if (item != null)
                    {
                        item.PushAway(defender, 1);
                    }
                }
            }
        }
        else if (knight != null)
        {
            // Knight只有近战攻击，所以始终触发push back
            defender.PushAway(attacker, 1);
        }
        else if (barbarian != null)
        {
            // Barbarian只有近战攻击，所以始终触发push back
            defender.PushAway(attacker, 1);
        }

        Singleton<GuiController>.Instance.ShakeCamera();
    }

    /// <summary>
    /// 获取目标单位周围1格内的小怪
    /// </summary>
    private static List<MyUnit> FetchUnitsAround(MyUnit targetUnit, int distance)
    {
        // Returns null for a missing unit, a missing cell or no neighbours. Otherwise it returns
        // the live MyUnits standing on neighbouring cells, which can be an empty list.
        if (targetUnit == null) return null;

        List<MyUnit> surroundingUnits = new List<MyUnit>();
        if (targetUnit.Cell == null) return null;

        var neighbours = targetUnit.Cell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, distance);
        if (neighbours == null || neighbours.Count == 0) return null;

        foreach (var item in neighbours)
        {
            if (item == null || item.UnitOnCell == null) continue;

            var unit = item.UnitOnCell.GetComponent<MyUnit>();
            if (unit == null || unit.IsDead) continue;

            surroundingUnits.Add(unit);
        }

        return surroundingUnits;
    }

    public override void MarkAsDestroyed()
    {
        MarkAsFinished();
    }

    protected override void OnDestroyed()
    {
        if (gameObject.tag == "Player")
        {
            Singleton<HudManager>.Instance.HideActionButtonByHero(gameObject);
        }
        else
        {
            // A unit not tagged "Player" and killed by a Hero adds ExpAmt to that hero's
            // GainedExp. Other attackers, or none, give no experience.
            if (Attacker != null)
            {
                var hero = Attacker as Hero;
                if (hero != null)
                {
                    hero.GainedExp += ExpAmt;
                }
            }
        }

        base.OnDestroyed();
    }
}
