using System.Collections.Generic;
using DG.Tweening;
using ELVABEX;
using Pixelplacement;
using UnityEngine;

/// <summary>
/// GUI controller: numbered magics, hero traps, ground effects, markers and cell picks.
/// </summary>

#region Fire, Ice, Storm, Light

#region Known Magics

public partial class GuiController
{
    /// <summary>
    /// Spawns a spell's particles 1.2 units above the cell and destroys them after one particle
    /// cycle, or after 3 seconds without a root ParticleSystem, as ShowMagic_Light_3 does. Returns
    /// false when the prefab is unassigned, so the spell adds no ground effect either.
    /// </summary>
    bool ShowMagicParticles(GameObject prefab, Cell cell)
    {
        if (prefab == null || cell == null) return false;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.2f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(prefab, pos, Quaternion.identity);

        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
        return true;
    }

    // Fire spells add no ground effect here: their callers burn the target area themselves.
    public void ShowMagic_Fire_1(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_1_Prefab, cell);
    }

    public void ShowMagic_Fire_2(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_2_Prefab, cell);
    }

    public void ShowMagic_Fire_3(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_3_Prefab, cell);
    }

    public void ShowMagic_Fire_4(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_4_Prefab, cell);
    }

    public void ShowMagic_Fire_5(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_5_Prefab, cell);
    }

    public void ShowMagic_Fire_6(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_6_Prefab, cell);
    }

    public void ShowMagic_Fire_7(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_7_Prefab, cell);
    }

    public void ShowMagic_Fire_8(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_8_Prefab, cell);
    }

    public void ShowMagic_Fire_9(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_9_Prefab, cell);
    }

    public void ShowMagic_Fire_10(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_10_Prefab, cell);
    }

    public void ShowMagic_Fire_11(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_11_Prefab, cell);
    }

    public void ShowMagic_Fire_12(Cell cell)
    {
        ShowMagicParticles(Magic_Fire_12_Prefab, cell);
    }

    // Ice spells freeze the target cell, which also puts out a fire on it.
    public void ShowMagic_Ice_1(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_1_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_2(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_2_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_3(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_3_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_4(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_4_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_5(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_5_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_6(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_6_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_7(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_7_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_8(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_8_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_9(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_9_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_10(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_10_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_11(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_11_Prefab, cell)) ShowIceOnGround(cell);
    }

    public void ShowMagic_Ice_12(Cell cell)
    {
        if (ShowMagicParticles(Magic_Ice_12_Prefab, cell)) ShowIceOnGround(cell);
    }

    // Storm spells leave lightning on the target cell for one turn.
    public void ShowMagic_Storm_1(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_1_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Storm_2(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_2_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Storm_3(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_3_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Storm_4(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_4_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Storm_5(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_5_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Storm_6(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_6_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Storm_7(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_7_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Storm_8(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_8_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Storm_9(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_9_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Storm_10(Cell cell)
    {
        if (ShowMagicParticles(Magic_Storm_10_Prefab, cell)) ShowGroundByPos(LightningOnGroundPrefab, cell, 0, 1);
    }

    public void ShowMagic_Light_1(Cell cell)
    {
        if (ShowMagicParticles(Magic_Light_1_Prefab, cell)) ShowLightGroundByPos(cell, 0, 3);
    }

    public void ShowMagic_Light_2(Cell cell)
    {
        if (ShowMagicParticles(Magic_Light_2_Prefab, cell)) ShowLightGroundByPos(cell, 0, 3);
    }
}
#endregion
#endregion

#region Traps

public partial class GuiController
{
    /// <summary>
    /// Places a hero's trap on the cell the way GroundEffectSpawn places a spawned one: it joins
    /// GameManager.Traps, so the enemy turn runs its animation, and ShowGroundEffect raises it and
    /// marks the cell OnTrap from the "Trap" in its name.
    /// </summary>
    void ShowTrapOnCell(GameObject trapPrefab, Cell cell)
    {
        if (cell == null || trapPrefab == null) return;
        GameObject trap = GameObject.Instantiate(trapPrefab, cell.transform.position, Quaternion.identity);
        if (Singleton<GameManager>.Instance != null)
        {
            Singleton<GameManager>.Instance.Traps.Add(trap);
        }
        ShowGroundEffect(trap, cell);
    }

    public void ShowSawTrap(Cell cell)
    {
        ShowTrapOnCell(SawTrapPrefab, cell);
    }

    public void ShowSpearTrap(Cell cell)
    {
        ShowTrapOnCell(SpearTrapPrefab, cell);
    }

    public void ShowGrinderTrap(Cell cell)
    {
        ShowTrapOnCell(GrinderTrapPrefab, cell);
    }

    public void ShowBladeTrap(Cell cell)
    {
        ShowTrapOnCell(BladeTrapPrefab, cell);
    }

    public void ShowCutterTrap(Cell cell)
    {
        ShowTrapOnCell(CutterTrapPrefab, cell);
    }
}
#endregion

#region Ground Effects

public partial class GuiController
{
    /// <summary>
    /// Raises a new ground effect to pos over half a second and links it to the cell under pos, so
    /// the effect can clear that cell when it runs out. The cell's type is left to the caller.
    /// </summary>
    void ShowSpecialGroundCell(Vector3 pos, GameObject groundEffect)
    {
        if (groundEffect == null) return;
        groundEffect.transform.DOMove(pos, 0.5f);

        GroundEffect groundEffectScript = groundEffect.GetComponent<GroundEffect>();
        if (groundEffectScript == null || CellGrid == null) return;
        Cell cell = CellGrid.Cells.Find(c => Mathf.Abs(c.transform.position.x - pos.x) < 0.01f
                                          && Mathf.Abs(c.transform.position.z - pos.z) < 0.01f);
        if (cell != null)
        {
            groundEffectScript.Cell = cell;
        }
    }

    /// <summary>
    /// As ShowAcidOnGround: only plain ground that is not high takes the effect, and the cell gets
    /// its type before the prefab check. The effect rises from the floor to 0.7. Returns the new
    /// object, or null when nothing was spawned.
    /// </summary>
    GameObject ShowGroundOnCell(Cell cell, GameObject prefab, CellType cellType)
    {
        if (cell == null) return null;
        if (cell.cellType != CellType.None) return null;
        if (cell.PosType == CellPosType.High) return null;
        cell.cellType = cellType;
        if (prefab == null) return null;

        Vector3 pos = cell.transform.position;
        GameObject groundEffect = GameObject.Instantiate(prefab, new Vector3(pos.x, 0, pos.z), Quaternion.identity);
        ShowSpecialGroundCell(new Vector3(pos.x, 0.7f, pos.z), groundEffect);
        return groundEffect;
    }

    /// <summary>
    /// The cell first, then every other cell within dist of it.
    /// </summary>
    List<Cell> CellsWithin(Cell cell, int dist)
    {
        List<Cell> cells = new List<Cell>();
        if (cell == null) return cells;
        cells.Add(cell);
        if (dist > 0)
        {
            cells.AddRange(cell.GetNeighbours(CellGrid.Cells, dist, false).FindAll(c => c != cell));
        }
        return cells;
    }

    /// <summary>
    /// Lays the effect on the cell and the cells within dist of it; each copy lasts duration turns.
    /// Light, nature and lightning have no CellType, so the cells keep theirs.
    /// </summary>
    void ShowGroundByPos(GameObject prefab, Cell cell, int dist, int duration)
    {
        foreach (Cell c in CellsWithin(cell, dist))
        {
            GameObject groundEffect = ShowGroundOnCell(c, prefab, CellType.None);
            if (groundEffect == null) continue;
            GroundEffect groundEffectScript = groundEffect.GetComponent<GroundEffect>();
            if (groundEffectScript != null)
            {
                groundEffectScript.Duraton = duration;
            }
        }
    }

    public void ShowLightGroundByPos(Cell cell, int dist, int duration)
    {
        ShowGroundByPos(LightOnGroundPrefab, cell, dist, duration);
    }

    public void ShowNatureGroundByPos(Cell cell, int dist, int duration)
    {
        ShowGroundByPos(NatureOnGroundPrefab, cell, dist, duration);
    }

    public void ShowStoneSpikeGroundByPos(Cell cell)
    {
        ShowGroundOnCell(cell, StoneSpikeOnGroundPrefab, CellType.OnStoneSpike);
    }

    /// <summary>
    /// Oil spills on the unit's cell; the patch keeps that cell so it can burn it later.
    /// </summary>
    public void ShowOilOnGround(Unit unit)
    {
        if (unit == null) return;
        GameObject groundEffect = ShowGroundOnCell(unit.Cell, OilOnGroundPrefab, CellType.OnOil);
        if (groundEffect == null) return;
        OilGround oilGround = groundEffect.GetComponent<OilGround>();
        if (oilGround != null)
        {
            oilGround.OilGroundCell = unit.Cell;
        }
    }

    public void ShowBloodOnGround(Cell cell, int dist = 0)
    {
        // A trap kill on spears bloodies them too (Trap.TriggerDieEffect): blood takes that cell.
        if (cell != null && cell.cellType == CellType.OnSpear && cell.PosType != CellPosType.High) cell.cellType = CellType.None;
        foreach (Cell c in CellsWithin(cell, dist))
        {
            ShowGroundOnCell(c, BloodOnGroundPrefab, CellType.OnBlood);
        }
    }
}
#endregion

#region Markers

public partial class GuiController
{
    /// <summary>
    /// The arrow is created once and reused, as the wizard's is, and points from the unit's cell
    /// towards the cell it would be pushed to. With both cells the same it keeps its direction.
    /// </summary>
    public void ShowPushbackArrow(Cell fromCell, Cell toCell)
    {
        if (fromCell == null || toCell == null) return;
        if (Fx_PushbackArrow == null) return;
        if (pushbackArrow == null)
        {
            pushbackArrow = Instantiate(Fx_PushbackArrow, fromCell.transform.position, Quaternion.identity);
        }
        pushbackArrow.SetActive(true);
        pushbackArrow.transform.position = fromCell.transform.position + pushbackArrowEffectOffset;
        if (toCell != fromCell)
        {
            pushbackArrow.transform.LookAt(toCell.transform.position + pushbackArrowEffectOffset);
        }
    }

    /// <summary>
    /// Hides the wizard's arrow too; nothing else hides it.
    /// </summary>
    public void HidePushbackArrow()
    {
        if (pushbackArrow != null)
        {
            pushbackArrow.SetActive(false);
        }
        if (pushbackArrow_Wizard != null)
        {
            pushbackArrow_Wizard.SetActive(false);
        }
    }

    /// <summary>
    /// A new marker on every call; the caller keeps and destroys it. Only the latest one is kept
    /// here for HideMagicRangeIndicator.
    /// </summary>
    public GameObject ShowMagicRangeIndicator(Vector3 pos)
    {
        if (Fx_MagicRangeIndicator == null) return null;
        magicRangeIndicator = Instantiate(Fx_MagicRangeIndicator, pos + markeCellEffectOffset, Quaternion.identity);
        return magicRangeIndicator;
    }

    public void HideMagicRangeIndicator()
    {
        if (magicRangeIndicator == null) return;
        Destroy(magicRangeIndicator);
        magicRangeIndicator = null;
    }

    public void HideAttackRangeArrow()
    {
        if (attackRangeArrows == null) return;
        foreach (GameObject arrow in attackRangeArrows)
        {
            if (arrow != null)
            {
                Destroy(arrow);
            }
        }
        attackRangeArrows.Clear();
    }

    public void ShowMagicInfo(bool doShow)
    {
        if (MagicInfoPanel != null)
        {
            MagicInfoPanel.SetActive(doShow);
        }
    }
}
#endregion

#region Units And Cells

public partial class GuiController
{
    /// <summary>
    /// As SpawnGolemBoss, with SlimePrefab: the new slime takes the parent's HP scaled down by
    /// rebornFactor, half its dark energy from the caller, and carries rebornFactor on to its own
    /// split. It does nothing if the game is finished or no living hero remains.
    /// </summary>
    public void SpawnSplitSlime(Cell spawnCell, int parentSlimeHP, int rebornFactor, int darkEnergy)
    {
        if (SlimePrefab == null) return;
        if (spawnCell == null) return;
        if (IsGameFinished) return;

        List<MyUnit> playerUnits = FetchUnitsByTag("Player");
        if (playerUnits == null || playerUnits.Count == 0) return;
        // A random living hero is chosen only so the new slime can face it after spawning.
        Unit attackTargetUnit = playerUnits[_rnd.Next(playerUnits.Count)];

        var obj = GameObject.Instantiate(SlimePrefab);
        obj.transform.position = spawnCell.transform.position;
        MyUnit unit = obj.GetComponent<MyUnit>();
        unit.PlayerNumber = 1;
        unit.Cell = spawnCell;
        // Initialize runs first, so the values below override what it assigns.
        unit.Initialize();

        // rebornFactor 1 halves the stats and 0 quarters them, never below 1.
        int divisor = 2 * (2 - rebornFactor);
        unit.TotalHitPoints = Mathf.Max(1, parentSlimeHP / divisor);
        unit.CurrentHitPoints = unit.TotalHitPoints;
        unit.AttackFactor = Mathf.Max(1, unit.AttackFactor / divisor);
        unit.TotalAttackFactor = Mathf.Max(1, unit.TotalAttackFactor / divisor);
        // The number is shown as MyUnit shows it for its attack mode.
        if (unit.attackType == AttackType.Brute)
        {
            unit.ShowAttackOrDefendNum(true, unit.AttackFactor);
        }
        unit.UpdateStatus();
        unit.UnitName = "Slime";

        // The model shrinks with each split: rebornFactor 1 gives 2.0 and 0 gives 1.5.
        float scaleFactor = 1.5f + 0.5f * rebornFactor;
        var model = unit.GetComponentInChildren<AnimationEventHandler>();
        if (model != null)
        {
            model.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
        }

        unit.DarkEnergyDamageFactor = darkEnergy;
        var splitSlime = unit.GetComponent<SplitSlime>();
        if (splitSlime != null)
        {
            splitSlime.RebornFactor = rebornFactor;
        }

        Animator animator = obj.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("ClimbOutGround");
        }

        CellGrid.AddUnit(obj.transform);
        CellGrid.Units.Add(unit);
        Enemies.Add(obj);
        obj.transform.parent = UnitsParent;

        spawnCell.IsTaken = true;
        spawnCell.UnitOnCell = obj;
        spawnCell.IsAboutToSpawn = false;

        unit.transform.LookAt(attackTargetUnit.transform);
        ShowSkeletonSpawnEffect(unit.transform.position);
    }

    /// <summary>
    /// Free as Hero.FindRandomCell counts it: no unit, trap, goal target or pending spawn.
    /// </summary>
    bool IsCellFree(Cell c)
    {
        return !c.IsTaken && !c.IsTrap && !c.IsTakenByGoalTarget && !c.IsAboutToSpawn;
    }

    /// <summary>
    /// A random free cell anywhere on the grid, or null when there is none.
    /// </summary>
    public Cell FetchRandomCell()
    {
        if (CellGrid == null) return null;
        List<Cell> cells = CellGrid.Cells.FindAll(IsCellFree);
        return cells.Count == 0 ? null : cells[_rnd.Next(cells.Count)];
    }

    /// <summary>
    /// A random free cell of plain ground, away from enemy spawns, for a hero to run to at the
    /// start of a battle; null when there is none. No unit stands on it: the heroes still on their
    /// spawn cell keep it though the first one to leave has cleared it.
    /// </summary>
    public Cell FetchRandomHeroStartCell(Hero hero)
    {
        if (hero == null || CellGrid == null) return null;
        List<Cell> cells = CellGrid.Cells.FindAll(c => IsCellFree(c) && c.cellType == CellType.None && !c.IsUnitSpawn && !CellGrid.Units.Exists(u => u.Cell == c));
        return cells.Count == 0 ? null : cells[_rnd.Next(cells.Count)];
    }
}
#endregion
