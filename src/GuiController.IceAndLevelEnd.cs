/*
 * Ice, water and ice-spike magic effects, the path and curve line display, the end-of-level flow
 * and a few menu actions, all on the GuiController singleton. Ice spells spawn prefabs on grid
 * cells and change the units they touch: damage, freezing animators, movement debuffs or healing.
 * The level-end coroutine saves progress, reports the battle to the difficulty manager and waits
 * through two three-second pauses. It then shows either the reward canvas or the level-complete
 * canvas. Game start applies relics to heroes and fades in. Removing magic maps a hero name and
 * magic value to a stack slot in the inventory UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DestroyIt;
using DG.Tweening;
using ELVABEX;
using MEC;
using Pixelplacement;
using Tayx.Graphy;
using Tayx.Graphy.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public partial class GuiController : Singleton<GuiController>
{
    /// <summary>
    /// Puts the ice prefab at 0.6 height under the unit. The water burst and the special ground
    /// cell use 0.65, just above the ice, and the cell effect is handed the ice clone. Nothing is
    /// spawned if the prefab is unassigned.
    /// </summary>
    void ShowIceOnGround(Vector3 unitPos)
    {
        if (IceOnGroundPrefab == null)
        {
            return;
        }
        Vector3 pos = new Vector3(unitPos.x, 0.6f, unitPos.z);
        Vector3 waterpos = new Vector3(unitPos.x, 0.65f, unitPos.z);
        GameObject clone = Instantiate(IceOnGroundPrefab, pos, Quaternion.identity);
        ShowWaterExplosionEffect(waterpos);
        ShowSpecialGroundCell(waterpos, clone);
    }

    /// <summary>
    /// Destroys whatever unit stands on the cell with 1000 damage, then spawns the spike one unit
    /// above the cell. Its collider goes to DisableCollider with a 2 second delay, and the spike
    /// object is removed after 5 seconds.
    /// </summary>
    public void ShowIceSpikeOnGround(Cell cell)
    {
        if (IceSpikeOnGroundPrefab == null)
        {
            return;
        }

        if (cell == null)
        {
            return;
        }

        Vector3 pos = cell.transform.position;
        Vector3 offset = new Vector3(0, 1.0f, 0);
        pos = pos + offset;
        Collider unitColider;

        // The damage goes through the Destructible component, so a unit object without one is left
        // untouched by the spike.
        if (cell.UnitOnCell != null)
        {
            Destructible destructible = cell.UnitOnCell.GetComponent<Destructible>();
            if (destructible != null)
            {
                destructible.ApplyDamage(1000);
            }
        }

        GameObject fx_clone = Instantiate(IceSpikeOnGroundPrefab, pos, Quaternion.identity);
        unitColider = fx_clone.GetComponent<Collider>();
        Timing.RunCoroutine(DisableCollider(unitColider, 2f));

        Destroy(fx_clone, 5.0f);
    }

    /// <summary>
    /// Visual-only overload: plays the hit effect at the cell plus the shared magic offset, tilted
    /// 270 degrees on X, with no change to any unit.
    /// </summary>
    public void ShowIcePrison(Cell cell)
    {
        Instantiate(IceHitEffectPrefab, cell.transform.position + Constant.MAGIC_EFFECT_POS_OFFSET, Quaternion.Euler(270, 0, 0));
    }

    /// <summary>
    /// Unit overload: plays the hit effect turned with the unit and parented to the animated model,
    /// so it follows the unit. It marks the unit wet and deals one point of damage.
    /// </summary>
    public void ShowIcePrison(MyUnit mu)
    {
        GameObject clone = Instantiate(IceHitEffectPrefab, mu.transform.position, mu.transform.rotation * Quaternion.Euler(270, 0, 0));
        GameObject model = mu.GetComponentInChildren<AnimationEventHandler>().gameObject;
        if (model != null)
        {
            clone.transform.parent = model.transform;
        }

        mu.IsWet = true;
        // The damage is fixed at 1, and HealthDamage is set to match before UpdateStatus refreshes
        // the unit.
        mu.CurrentHitPoints = mu.CurrentHitPoints - 1;
        mu.HealthDamage = 1;
        mu.UpdateStatus();

        // A surviving unit gets a camera shake and a red "-1". A unit at 0 or below is killed as a
        // trap kill instead.
        if (mu.CurrentHitPoints > 0)
        {
            Singleton<GuiController>.Instance.ShakeCamera();
            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0}", 1), Constant.RED_FLOATING_TEXT_COLOR, mu);
        }
        else
        {
            mu.KillByTrap();
        }

        Animator anim = mu.GetComponentInChildren<Animator>();
        // The freeze check uses the already reduced hit points minus one, so only units left with
        // at least 2 HP are frozen. Starting at 3 HP: 3 becomes 2, 2-1=1 > 0, so the unit freezes.
        // Starting at 2 HP: 2 becomes 1, and 1-1=0, so there is no freeze.
        if (mu.CurrentHitPoints - 1 > 0)
        {
            StartCoroutine(FreezeUnit(anim));
        }
    }

    /// <summary>
    /// Stops the animator for 2 seconds and then restarts it. It uses WaitForSeconds, which runs on
    /// scaled time, so it stays paused while timeScale is 0. The null checks let it run for a unit
    /// with no animator.
    /// </summary>
    IEnumerator FreezeUnit(Animator anim)
    {
        if (anim != null)
        {
            anim.enabled = false;
        }
        var freeze = 2;
        yield return new WaitForSeconds(freeze);
        if (anim != null)
        {
            anim.enabled = true;
        }
    }

    /// <summary>
    /// Spawns a freeze effect on the cell and on each neighbour, then gives every living unit
    /// around the cell a movement buff of -4. High cells are skipped entirely.
    /// </summary>
    public void ShowIceFreezeOnGround(Cell cell)
    {
        if (IceFreezeOnGroundPrefab == null)
        {
            return;
        }
        if (cell == null)
        {
            return;
        }
        if (cell.PosType == CellPosType.High)
        {
            return;
        }
        if (cell.PosType == CellPosType.High)
        {
            return;
        }
        
        Vector3 pos = cell.transform.position;
        Vector3 offset = new Vector3(0, 0f, 0);
        pos = pos + offset;
        // The centre effect sits at cell height, while neighbour effects are raised by 1 unit.
        GameObject fx_clone = Instantiate(IceFreezeOnGroundPrefab, pos, Quaternion.identity);

        var cells = cell.GetNeighbours(this.CellGrid.Cells);
        foreach (var item in cells)
        {
            pos = item.transform.position;
            offset = new Vector3(0, 1f, 0);
            pos = pos + offset;
            // Each pass first schedules the collider delay and the 5 second removal for the clone
            // made before it, then replaces fx_clone with a new one. Because of this, every clone
            // except the last is handled inside the loop.
            Timing.RunCoroutine(DisableCollider(fx_clone.GetComponent<Collider>(), 2f));
            Destroy(fx_clone, 5.0f);
            fx_clone = Instantiate(IceFreezeOnGroundPrefab, pos, Quaternion.identity);
        }

        // The last clone created, or the centre one if there are no neighbours, gets its collider
        // delay here. It is destroyed at the end of the method.
        Collider unitColider = fx_clone.GetComponent<Collider>();
        Timing.RunCoroutine(DisableCollider(unitColider, 2f));
        // The unit on the centre cell is added to the units found within radius 1. It goes through
        // GetComponent<MyUnit>, so it can be null, and the loop skips nulls.
        var units = Singleton<GuiController>.Instance.FetchUnitsAroundCell(cell, 1);
        GameObject cellUnit = cell.UnitOnCell;
        if (cellUnit != null)
        {
            var cellUnitSc = cellUnit.GetComponent<MyUnit>();
            units.Add(cellUnitSc);
        }

        foreach (var unit in units)
        {
            if (unit == null)
            {
                continue;
            }
            if (unit.IsDead)
            {
                continue;
            }

            // A new buff object is made per unit, applied at once and recorded in the unit's Buffs
            // list. The floating text shows the fixed value of 4.
            var buff = new MovementBuff(1, -4);
            buff.Apply(unit);
            unit.Buffs.Add(buff);
            Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0} Move", 4), Color.white, unit);
        }

        Destroy(fx_clone, 5.0f);
    }

    /// <summary>
    /// Plays the heal effect 2.5 units above the cell with a water burst. Each living unit found
    /// around the cell then gains 1 hit point, unless it is already at its total.
    /// </summary>
    public void ShowIceHealOnGround(Cell cell)
    {
        if (IceHealOnGroundPrefab == null)
        {
            return;
        }

        if (cell == null)
        {
            return;
        }

        Vector3 pos = cell.transform.position;
        Vector3 offset = new Vector3(0, 2.5f, 0);
        pos = pos + offset;

        GameObject clone = Instantiate(IceHealOnGroundPrefab, pos, Quaternion.identity);
        ShowWaterExplosionEffect(pos);


        var units = FetchUnitsAroundCell(cell, 1, true);
        foreach (var unit in units)
        {
            if (unit == null)
            {
                continue;
            }
            if (unit.IsDead)
            {
                continue;
            }

            // A unit whose current HP differs from its total gains exactly 1 point per cast. With
            // 3 of 5 HP it ends at 4 and shows "+1".
            if (unit.CurrentHitPoints != unit.TotalHitPoints)
            {
                unit.CurrentHitPoints++;
                ShowFloatingText("+1", Color.white, unit);
            }
        }

        Destroy(clone, 5.0f);
    }

    /// <summary>
    /// Draws the movement path on one shared Bezier line object, created on first use and reused
    /// after that. A null list or a list of fewer than two points does nothing.
    /// </summary>
    public void ShowPathLine(List<Transform> points, Color startColor, Color endColor, float duration = 1.0f)
    {
        if (points == null)
        {
            return;
        }

        if (points.Count <= 1)
        {
            return;
        }

        if (pathLine == null)
        {
            pathLine = Instantiate(PathBezierLinePrefab, new Vector3(0, 0, 0), Quaternion.identity);
        }

        var blr = pathLine.GetComponent<BezierCurveMultiplePointLineRenderer>();
        blr.lineRenderer.startColor = startColor;
        blr.lineRenderer.endColor = endColor;
        blr.points = points;
        blr.lineRenderer.gameObject.SetActive(true);

        // The move marker is placed at the first point plus the cell marker offset.
        ShowMoveEffect(points[0].position+markeCellEffectOffset);
    }

    /// <summary>
    /// MEC coroutine that shows the boundary line after 0.5 seconds. It ends early if the line
    /// object or its renderer component is missing.
    /// </summary>
    private IEnumerator<float> ShowBoundaryLineWaitFor()
    {
        if (boundaryLine == null)
        {
            yield break;
        }
        var blr = boundaryLine.GetComponent<BezierCurveMultiplePointLineRenderer>();
        if (blr == null)
        {
            yield break;
        }

        yield return Timing.WaitForSeconds(0.5f);
        blr.lineRenderer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Makes a temporary three-point curve, only while a human player has the turn. It tweens the
    /// line colours from white/white to green/black over duration, and the object destroys itself
    /// when the tween completes.
    /// </summary>
    private GameObject ShowBezierLine(Transform start, Transform mid, Transform end, float duration)
    {
        // Returns null in each early exit. Callers get the object back so they can hide it before
        // the tween finishes, using HideBezierLine, which accepts null.
        if (!(this.CellGrid.CurrentPlayer is HumanPlayer))
        {
            return null;
        }

        if (BezierLinePrefab == null)
        {
            return null;
        }

        GameObject go = Instantiate(BezierLinePrefab, new Vector3(0, 0, 0), Quaternion.identity);
        var blr = go.GetComponent<BezierCurve3PointLineRenderer>();
        if (blr == null)
        {
            return null;
        }
        
        blr.point1 = start;
        blr.point2 = mid;
        blr.point3 = end;

        blr.lineRenderer.DOColor(new Color2(Color.white, Color.white), new Color2(Color.green, Color.black), duration).SetLoops(1).OnComplete(() => { Destroy(go); });

        return go;
    }

    public void HideXRayHeroAvatar()
    {
        //try to hide them, or wont disable when dead
        if (knightAvatar != null)
        {
            knightAvatar.SetActive(false);
        }
        if (wizardAvatar != null)
        {
            wizardAvatar.SetActive(false);
        }
        if (barbarianAvatar != null)
        {
            barbarianAvatar.SetActive(false);
        }
    }

    /// <summary>
    /// The move effect is hidden before the renderer lookup, so it goes away even if the path line
    /// has no renderer component.
    /// </summary>
    public void HidePathLine()
    {
        if (pathLine == null)
        {
            return;
        }

        Singleton<GuiController>.Instance.HideMoveEffect();
        var blr = pathLine.GetComponent<BezierCurveMultiplePointLineRenderer>();
        if (blr == null)
        {
            return;
        }
        blr.lineRenderer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only deactivates the line renderer's object. Destruction is still left to the tween's
    /// completion callback set in ShowBezierLine.
    /// </summary>
    public void HideBezierLine(GameObject bezierGo)
    {
        if (bezierGo == null)
        {
            return;
        }

        var blr = bezierGo.GetComponent<BezierCurve3PointLineRenderer>();

        if (blr == null)
        {
            return;
        }

        blr.lineRenderer.gameObject.SetActive(false);
    }

    /// <summary>
    /// End-of-level sequence as a MEC coroutine. Saving and evaluation happen at once, then come a
    /// 3 second wait, music, blur and fade, another 3 second wait, and the choice of canvas.
    /// </summary>
    private IEnumerator<float> ShowLevelCompletePanel()
    {
        ES3.Save<int>("savedSceneIndex", GameManager.Instance.LevelSelectSceneIndex, "elvabex.es3");
        GameManager.Instance.AddPlayedLevel();
        // A BestRecordTurnCount of 0 is treated as "no record yet". With TurnCount 12, a best of
        // 15 or of 0 is overwritten, while a best of 10 is kept. The key includes the scene's
        // build index, so each scene has its own record.
        if (TurnCount < BestRecordTurnCount || BestRecordTurnCount == 0)
        {
            ES3.Save<int>("bestRecord" + SceneManager.GetActiveScene().buildIndex.ToString(), TurnCount, "elvabex.es3");
        }

        // 關卡結束，評估Player的表現
        if (DynamicDifficultyManager.Instance != null && Heros != null)
        {
            // 獲取被解救的卡比數量
            List<GameObject> rescuedHostagesList = null;
            // The rescued list stays null when no hostages are returned. The evaluation can
            // therefore receive null as well as a list.
            List<MyUnit> hostageUnits = FetchAllHostages(true);
            if (hostageUnits != null && hostageUnits.Count > 0)
            {
                rescuedHostagesList = new List<GameObject>();
                foreach (var hostageUnit in hostageUnits)
                {
                    if (hostageUnit != null && hostageUnit.gameObject != null)
                    {
                        rescuedHostagesList.Add(hostageUnit.gameObject);
                    }
                }
            }

            // 調用評估
            DynamicDifficultyManager.Instance.EvaluateBattlePerformance(TurnCount, Heros, BestRecordTurnCount, rescuedHostagesList);
        }

        yield return Timing.WaitForSeconds(3f);
        SoundManager.Instance.PlayMissionCompleteMusic();
        
        // Blurs the scene behind the end UI by turning the UI camera's post-processing on.
        EnableUIPostProcess(true); //Blur background
        if (FadeOutCanvas != null)
        {
            FadeOutCanvas.SetActive(true);
            FadeOutCanvas.GetComponentInChildren<Animation>().Play();
            FadeOutCanvas.Solo();
        }
        yield return Timing.WaitForSeconds(3f);

        // 根據關卡類型決定顯示哪個Canvas
        var levelType = GameManager.Instance.LevelType;
        // Combat level types stop here on the reward canvas. If RewardCanvas is not assigned, the
        // break falls through to the level-complete screen like the other types.
        switch (levelType)
        {
            case LevelType.MinorEnemy:
            case LevelType.Treasure:
            case LevelType.EliteEnemy:
            case LevelType.MiniBoss:
            case LevelType.Boss:
                // 戰鬥關卡顯示獎勵界面
                if (RewardCanvas != null)
                {
                    Debug.Log($"[GuiController] Showing RewardCanvas for {levelType} level");
                    RewardCanvas.SetActive(true);
                    RewardCanvas.Solo();
                    DisableNarrationSystem();
                    yield break; // 早期返回，等待玩家點擊繼續按鈕
                }
                break;
        }

        // 其他關卡類型直接顯示LevelComplete
        ShowLevelComplete();
    }

    // 顯示LevelComplete Canvas
    public void ShowLevelComplete()
    {
        // Does nothing without the canvas, so the victory music plays only when the level-complete
        // canvas exists.
        if (LevelCompleteCanvas != null)
        {
            LevelCompleteCanvas.SetActive(true);
            LevelCompleteCanvas.Solo();
            LevelCompleteCanvas.GetComponent<LevelComplete>().Display();
            DisableNarrationSystem();

            // 戰鬥勝利音樂 關卡完成就播
            SoundManager.Instance.PlayVictoryMusic();
        }
    }

    /// <summary>
    /// Always activates the UI camera object, even when disabling, and only toggles the
    /// post-processing component on it when that component is present.
    /// </summary>
    public void EnableUIPostProcess(bool enable)
    {
        UICamera.gameObject.SetActive(true);
        var postProcessingBehaviourUI = UICamera.GetComponent<PostProcessingBehaviour>();
        if (postProcessingBehaviourUI != null)
        {
            postProcessingBehaviourUI.enabled = enable;
        }
    }

    /// <summary>
    /// Game-start event handler. With an inventory canvas it shows the inventory and does not call
    /// StartGame here. Without one, it starts the game at once. The relic canvas is shown in both
    /// cases.
    /// </summary>
    void OnGameStarted(object sender, EventArgs e)
    {
        if (InventoryCanvas != null)
        {
            InventoryCanvas.SetActive(true);
            InventoryCanvas.Solo();
            DisableNarrationSystem();
        }
        else
        {
            StartGame();
        }

        if (RelicCanvas != null)
        {
            RelicCanvas.SetActive(true);
        }
    }

    /// <summary>
    /// Applies relic bonuses to every Hero, deactivates each hero in the action order, turns off
    /// the blur and the FPS display, and starts the fade-in.
    /// </summary>
    public void StartGame()
    {
        var heroes = Singleton<GuiController>.Instance.FetchAllHeroes();
        foreach (var hero in heroes)
        {
            if (hero == null)
            {
                continue;
            }
            // Units that are not Hero are skipped, so they get neither relic updates nor
            // deactivation.
            var h = hero as Hero;
            if (h == null)
            {
                continue;
            }

            h.UpdateByRelic();
            Singleton<HeroActionOrder>.Instance.DeactiveHero(hero);
        }

        EnableUIPostProcess(false);
        HideGraphyFps();
        Timing.RunCoroutine(ShowFadeInCanvas());
    }

    /// <summary>
    /// Turns off Graphy's FPS module when a Graphy manager instance exists.
    /// </summary>
    void HideGraphyFps()
    {
        var instance = G_Singleton<GraphyManager>.Instance;
        if (instance != null)
        {
            instance.FpsModuleState = GraphyManager.ModuleState.OFF;
        }
    }

    /// <summary>
    /// Opens a fixed external link through the platform's URL handler.
    /// </summary>
    public void OpenYoutube()
    {
        Application.OpenURL("http://www.youtube.com/c/ExampleGameChannel?sub_confirmation=1");
    }

    public void OpenDiscord()
    {
        //Discord Invite
        Application.OpenURL("https://discord.gg/exampleinvite");
    }

    /// <summary>
    /// Ignores null or empty strings and passes any other value to Application.OpenURL unchanged.
    /// </summary>
    public void OpenLink(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        Application.OpenURL(url);
    }

    /// <summary>
    /// Removes one magic item from a hero's equipment stack in the inventory UI. Any missing piece,
    /// such as an empty name, canvas, player UI or equipment, ends the call quietly.
    /// </summary>
    public void RemoveMagic(string heroName, MagicEnum magic)
    {
        if (string.IsNullOrEmpty(heroName))
        {
            return;
        }

        if (InventoryCanvas == null)
        {
            return;
        }

        var playerUI = InventoryCanvas.GetComponentInChildren<PlayerUI>();
        if (playerUI == null)
        {
            return;
        }

        StackGroup stackGroup = null;
        // Only these three names are matched, and case matters. "Barbarian" maps to the
        // GiantEquipment slot, and any other name leaves stackGroup null.
        switch (heroName)
        {
            case "Wizard":
                if (playerUI.WizardEquipment != null)
                {
                    stackGroup = playerUI.WizardEquipment.GetComponent<StackGroup>();
                }
                break;
            case "Knight":
                if (playerUI.KnightEquipment != null)
                {
                    stackGroup = playerUI.KnightEquipment.GetComponent<StackGroup>();
                }
                break;
            case "Barbarian":
                if (playerUI.GiantEquipment != null)
                {
                    stackGroup = playerUI.GiantEquipment.GetComponent<StackGroup>();
                }
                break;
        }

        if (stackGroup == null)
        {
            return;
        }

        // Every listed case passes the same value it matched, and values that are not listed fall
        // to the default and remove nothing.
        switch (magic)
        {
            case MagicEnum.FIRE_IGNITE:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.FIRE_IGNITE);
                break;
            case MagicEnum.FIRE_METEORSHOWER_LVL1:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.FIRE_METEORSHOWER_LVL1);
                break;
            case MagicEnum.FIRE_EXPLOSIVE_TRAP:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.FIRE_EXPLOSIVE_TRAP);
                break;
            case MagicEnum.FIRE_BURST:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.FIRE_BURST);
                break;
            case MagicEnum.FIRE_METEORSHOWER_LVL2:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.FIRE_METEORSHOWER_LVL2);
                break;
            case MagicEnum.FIRE_OIL_BARREL:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.FIRE_OIL_BARREL);
                break;
            case MagicEnum.ACID_BARREL:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.ACID_BARREL);
                break;
            case MagicEnum.WATER_BARREL:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.WATER_BARREL);
                break;
            case MagicEnum.WATER_RAIN:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.WATER_RAIN);
                break;
            case MagicEnum.WATER_ICE_CONE:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.WATER_ICE_CONE);
                break;
            case MagicEnum.WATER_ICE_CONE_LVL1:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.WATER_ICE_CONE_LVL1);
                break;
            case MagicEnum.WATER_ICE_FREEZE:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.WATER_ICE_FREEZE);
                break;
            case MagicEnum.WATER_ICE_HEAL:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.WATER_ICE_HEAL);
                break;
            case MagicEnum.DIRT_ROCK:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.DIRT_ROCK);
                break;
            case MagicEnum.OIL:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.OIL);
                break;
            case MagicEnum.ACID:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.ACID);
                break;
            case MagicEnum.LIGHTNING:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.LIGHTNING);
                break;
            case MagicEnum.STONE_SPIKE:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.STONE_SPIKE);
                break;
            case MagicEnum.SWAMP:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.SWAMP);
                break;
            case MagicEnum.SMOKE:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.SMOKE);
                break;
            case MagicEnum.BLADE_TRAP:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.BLADE_TRAP);
                break;
            case MagicEnum.CUTTER_TRAP:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.CUTTER_TRAP);
                break;
            case MagicEnum.MAGIC_FIRE_1:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_1);
                break;
            case MagicEnum.MAGIC_FIRE_2:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_2);
                break;
            case MagicEnum.MAGIC_FIRE_3:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_3);
                break;
            case MagicEnum.MAGIC_FIRE_4:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_4);
                break;
            case MagicEnum.MAGIC_FIRE_5:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_5);
                break;
            case MagicEnum.MAGIC_FIRE_6:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_6);
                break;
            case MagicEnum.MAGIC_FIRE_7:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_7);
                break;
            case MagicEnum.MAGIC_FIRE_8:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_8);
                break;
            case MagicEnum.MAGIC_FIRE_9:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_9);
                break;
            case MagicEnum.MAGIC_FIRE_10:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_10);
                break;
            case MagicEnum.MAGIC_FIRE_11:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_11);
                break;
            case MagicEnum.MAGIC_FIRE_12:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_FIRE_12);
                break;
            case MagicEnum.MAGIC_ICE_1:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_1);
                break;
            case MagicEnum.MAGIC_ICE_2:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_2);
                break;
            case MagicEnum.MAGIC_ICE_3:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_3);
                break;
            case MagicEnum.MAGIC_ICE_4:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_4);
                break;
            case MagicEnum.MAGIC_ICE_5:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_5);
                break;
            case MagicEnum.MAGIC_ICE_6:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_6);
                break;
            case MagicEnum.MAGIC_ICE_7:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_7);
                break;
            case MagicEnum.MAGIC_ICE_8:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_8);
                break;
            case MagicEnum.MAGIC_ICE_9:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_9);
                break;
            case MagicEnum.MAGIC_ICE_10:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_10);
                break;
            case MagicEnum.MAGIC_ICE_11:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_11);
                break;
            case MagicEnum.MAGIC_ICE_12:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_ICE_12);
                break;
            case MagicEnum.MAGIC_STORM_1:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_1);
                break;
            case MagicEnum.MAGIC_STORM_2:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_2);
                break;
            case MagicEnum.MAGIC_STORM_3:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_3);
                break;
            case MagicEnum.MAGIC_STORM_4:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_4);
                break;
            case MagicEnum.MAGIC_STORM_5:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_5);
                break;
            case MagicEnum.MAGIC_STORM_6:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_6);
                break;
            case MagicEnum.MAGIC_STORM_7:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_7);
                break;
            case MagicEnum.MAGIC_STORM_8:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_8);
                break;
            case MagicEnum.MAGIC_STORM_9:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_9);
                break;
            case MagicEnum.MAGIC_STORM_10:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.MAGIC_STORM_10);
                break;
            case MagicEnum.GRINDER_TRAP:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.GRINDER_TRAP);
                break;
            case MagicEnum.SAW_TRAP:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.SAW_TRAP);
                break;
            case MagicEnum.SPEAR_TRAP:
                RemoveMagicFromEquipment(stackGroup, MagicEnum.SPEAR_TRAP);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Leaves magic mode, then clears the magic-applied state and hides the magic panel for each
    /// living unit that has a Hero component.
    /// </summary>
    public void ResetMagicUseStatus()
    {
        Singleton<InputManager>.Instance.IsMagicMode = false;

        var heroes = GuiController.Instance.FetchAllHeroes();
        foreach (var unit in heroes)
        {
            if (unit == null)
            {
                continue;
            }
            if (unit.IsDead)
            {
                continue;
            }
            var hero = unit.GetComponent<Hero>();
            if (hero == null)
            {
                continue;
            }
            hero.ResetMagicAppliedStatus();
            GuiController.Instance.HideMagicPanel(hero.HeroName);
        }
    }

    /// <summary>
    /// Searches every StackCell under the group, including inactive ones. It removes the first cell
    /// whose item's DummyEquipment has magic1 equal to the value, so at most one item goes per
    /// call.
    /// </summary>
    private void RemoveMagicFromEquipment(StackGroup stackGroup, MagicEnum magic)
    {
        var stackCells = stackGroup.GetComponentsInChildren<StackCell>(true);
        foreach (var stackCell in stackCells)
        {
            if (stackCell == null)
            {
                continue;
            }
            var stackItem = stackCell.GetStackItem();
            if (stackItem == null)
            {
                continue;
            }
            var dummyEquipment = stackItem.GetComponent<DummyEquipment>();
            if (dummyEquipment == null)
            {
                continue;
            }

            if (dummyEquipment.magic1 == magic)
            {
                stackGroup.RemoveItem(stackCell);
                break;
            }
        }
    }

    public void ResetFieldOfView()
    {
    }

    /// <summary>
    /// Re-enables the UI camera when it exists and clears the close-up flag either way.
    /// </summary>
    private void EnableUICamera()
    {
        if (UICamera != null)
        {
            UICamera.enabled = true;
        }
        doApplyCloseUp = false;
    }

    /// <summary>
    /// Shows the pause canvas with blur and sets timeScale to 0. This stops scaled-time waits such
    /// as the freeze coroutine until something restores the time scale.
    /// </summary>
    public void ShowPauseMenu()
    {
        if (PauseMenuCanvas == null)
        {
            return;
        }

        PauseMenuCanvas.SetActive(true);
        PauseMenuCanvas.Solo();
        EnableUIPostProcess(true);
        Time.timeScale = 0;
    }
}
