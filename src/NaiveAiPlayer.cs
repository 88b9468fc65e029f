/*
 * Runs a computer-controlled side's turn on a hex grid as a timed MEC coroutine. The public Play
 * puts the grid into the AI turn state, stores it and starts the coroutine. The coroutine fires
 * existing traps and emits "AIFinish". When the turn was triggered by an InputManager, each
 * eligible unit then strikes along its hexagonal attack paths. Next, every unit of this player
 * either holds position and aims at a target already in reach, or moves toward a cell it could
 * attack from, avoiding hazards through CheckPath and cell-type filters. Units that can announce
 * an attack prepare it, and the grid's turn is ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DestroyIt;
using ELVABEX;
using MEC;
using Pixelplacement;
using UnityEngine;
using TigerForge;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using Random = System.Random;

public class NaiveAiPlayer : Player
{
    /// <summary>
    /// Assigned by the public Play just before the coroutine starts; every grid query in the
    /// coroutine reads this field rather than a parameter.
    /// </summary>
    private CellGrid _cellGrid;
    /// <summary>
    /// Shared random source used to pick targets, to pick fallback cells and to shuffle candidate
    /// attack cells.
    /// </summary>
    private Random _rnd;

    public bool IsAlly = false; //是否为我军

    public bool IsHostage = false; //是否为民众

    public NaiveAiPlayer()
    {
        _rnd = new Random();
    }

    /// <summary>
    /// Entry point for the AI's turn; it returns immediately without starting anything once the GUI
    /// reports the game is finished.
    /// </summary>
    public override void Play(CellGrid cellGrid, System.Object playTrigger = null)
    {
        // 敌军行动
        if (Singleton<GuiController>.Instance.IsGameFinished)
        {
            return;
        }

        // The grid enters the AI-turn state before the coroutine starts, and it stays there until
        // EndTurn is called at the end of the coroutine.
        cellGrid.CellGridState = new CellGridStateAiTurn(cellGrid);

        _cellGrid = cellGrid;

        // The work runs asynchronously, so Play returns before any unit has acted.
        Timing.RunCoroutine(Play(playTrigger));
    }

    /// <summary>
    /// Sequences the whole turn with waits so that animations and highlights stay visible: traps,
    /// then the attack pass, then the movement pass, then EndTurn.
    /// </summary>
    private IEnumerator<float> Play(System.Object playTrigger)
    {
        yield return Timing.WaitForSeconds(2.5f);

        Singleton<GameManager>.Instance.IsEnemyTurn = true;

        // 触发机关陷阱动画
        if (Singleton<GameManager>.Instance.Traps != null && Singleton<GameManager>.Instance.Traps.Count > 0)
        {
            foreach (var o in Singleton<GameManager>.Instance.Traps)
            {
                if (o == null) continue;

                var tempTrap = o.GetComponent<Trap>();
                if (tempTrap == null) continue;
                // A trap spawned since the last AI turn only has its flag cleared here, so it
                // first fires on the following AI turn.
                if (tempTrap.isJustSpawned)
                {
                    tempTrap.isJustSpawned = false;

                    continue;
                }

                var animationTriggers = o.GetComponentsInChildren<TrapAnimationTrigger>();
                if (animationTriggers == null || animationTriggers.Count() <= 0)
                    continue;

                foreach (var animationTrigger in animationTriggers)
                {
                    if (animationTrigger == null) continue;
                    animationTrigger.TriggerTrap(); //播放爆破动画
                    // Each trigger in a trap plays 0.5 s apart; a trap with three triggers
                    // therefore adds 1.5 s to the turn.
                    yield return Timing.WaitForSeconds(0.5f);
                }
            }
            yield return Timing.WaitForSeconds(0.5f);
        }

        // The event is emitted before any enemy unit acts, after the trap animations have
        // finished.
        EventManager.EmitEvent("AIFinish");
        Debug.Log("发出事件: NaiveAiPlayer->Play -> EVENT_AI_FINISH");

        yield return Timing.WaitForSeconds(1f);

        // Snapshot of this player's units taken for the attack pass; the movement pass re-queries
        // because attacks may have removed units.
        var enemyUnits = _cellGrid.Units.FindAll(u => u.PlayerNumber.Equals(PlayerNumber)).ToList();
        if (enemyUnits != null && enemyUnits.Count > 0)
        {
            // The attack pass runs only when the turn was started by an InputManager; for any
            // other trigger, or a null one, the units skip straight to movement.
            if ((playTrigger as InputManager) != null)
            {
                // Units spawned this turn are excluded and the rest act in SpawnOrder, so
                // earlier-spawned units attack first.
                IEnumerable<MyUnit> enumerable =
                    enemyUnits.OfType<MyUnit>().Where(u => !u.IsJustSpawned).OrderBy(u => u.SpawnOrder);


                foreach (var unit in enumerable)
                {
                    if (unit == null) continue;
                    if (unit.IsJustSpawned) // 新出生的敌人不行动
                    {
                        unit.IsJustSpawned = false;
                        continue;
                    }

                    // Dead units, units at zero hit points, units with no action points and units
                    // with a passive attack type do not strike.
                    if (unit.IsDead || unit.CurrentHitPoints <= 0 || unit.ActionPoints == 0 ||
                        unit.GetComponent<MyUnit>().attackType == AttackType.Passive)
                        continue;
                    unit.GetComponent<MyUnit>().HighlightUnit(true);
                    unit.GetComponent<MyUnit>().HideAttackDirectionIndicator();

                    unit.TriggerAnimation("AttackNoTarget");
                    yield return Timing.WaitForSeconds(0.5f);

                    var attackRange = unit.FetchAttackRangeCells();
                    var unitAttackType = unit.GetComponent<MyUnit>();

                    if (unitAttackType.attackType != AttackType.Passive)
                    {
                        Singleton<GuiController>.Instance.DisplayEnemyAttackRange(unit, attackRange);
                    }

                    //播放特效
                    if (unit.Cell is Hexagon hexagon)
                    {
                        // Each direction yields its own path of cells, and damage travels outward
                        // along it cell by cell.
                        var attackPathsByDirections =
                            hexagon.GetAttackPathsByDirections(_cellGrid.Cells, unit);

                        foreach (var attackPath in attackPathsByDirections)
                        {
                            // 根据每个方向上的攻击路径逐格产生特效和伤害
                            foreach (var efCell in attackPath)
                            {
                                if (efCell == null) continue;

                                var hit = false;
                                if (efCell.UnitOnCell != null)
                                {
                                    // A unit with a Destructible on a struck cell takes 1000
                                    // damage and its cell status is cleared; an occupant without
                                    // one still counts as a hit.
                                    var destructible = efCell.UnitOnCell.GetComponent<Destructible>();
                                    if (destructible != null)
                                    {
                                        destructible.ApplyDamage(1000);
                                        efCell.ClearCellStatus();
                                    }

                                    hit = true;
                                }

                                // The effect is drawn 1.5 units above each struck cell's position,
                                // and fire on that cell is put out, whether or not anything stands
                                // there.
                                Singleton<GuiController>.Instance.ShowUnitAttackEffect(unit.GetComponent<MyUnit>(),
                                    efCell.transform.position + new Vector3(0f, 1.5f, 0f));
                                Singleton<GuiController>.Instance.PutoffFire(efCell);

                                // The per-cell delay is divided by the path length, so one
                                // direction takes about 0.25 s in total; with 5 cells each step
                                // waits 0.05 s.
                                yield return Timing.WaitForSeconds(0.25f / attackPath.Count);

                                // 如果此次造成了伤害，那么后续攻击效果中断
                                if (hit)
                                    break;
                            }
                        }
                    }

                    yield return Timing.WaitForSeconds(1.5f); // 停顿会显示攻击范围

                    // The attack may have destroyed the attacker itself, so it is re-fetched
                    // before its range display and highlight are undone.
                    var unitAfterAttack = unit != null && unit.gameObject != null
                        ? unit.GetComponent<MyUnit>()
                        : null;
                    if (unitAfterAttack != null && unitAfterAttack.attackType != AttackType.Passive)
                    {
                        Singleton<GuiController>.Instance.DisplayEnemyAttackRange(unit, attackRange, false);
                    }

                    if (unitAfterAttack != null)
                    {
                        unitAfterAttack.HighlightUnit(false);
                    }
                }
            }

            yield return Timing.WaitForSeconds(1.5f);

            var enemyUnitList = _cellGrid.Units.FindAll(u => u.PlayerNumber.Equals(PlayerNumber)).ToList();

            // Units with the most traversable neighbouring cells move first; a unit with 4 open
            // neighbours acts before one with 2.
            IEnumerator<Unit> era = enemyUnitList.OrderByDescending(u => u.Cell.GetNeighbours(_cellGrid.Cells)
                    .FindAll(u.IsCellTraversable).Count)
                .GetEnumerator();

            while (era.MoveNext())
            {
                var unit = era.Current;
                // Units that cannot move are skipped entirely, including the buff step and the
                // targeting below.
                if (unit == null || !unit.IsMovable) continue;

                //诡影的逻辑
                var soulEnemy = unit.GetComponent<SoulEnemy>();
                if (soulEnemy != null && unit.CurrentHitPoints > 0 && !unit.IsDead)
                {
                    soulEnemy.AppplyBuff();
                }

                // Clearing the flag here means a unit spawned this turn still moves, but it takes
                // part in next turn's attack pass.
                unit.IsJustSpawned = false;
                unit.GetComponent<MyUnit>().HighlightUnit(true);
                unit.GetComponent<MyUnit>().HideAttackDirectionIndicator();
                // Candidate targets are the hostages plus the heroes, both fetched from the GUI
                // controller.
                var allHostages = Singleton<GuiController>.Instance.FetchAllHostages(false); //寻找被攻击的目标
                allHostages.AddRange(Singleton<GuiController>.Instance.FetchAllHeroes(false));
                // As an ally, targets are any with a player number other than 0 and non-zero
                // movement speed; otherwise targets must be alive, mobile and belong to another
                // player.
                if (IsAlly)
                {
                    allHostages = allHostages.FindAll(u => u.PlayerNumber != 0 && u.MovementSpeed != 0f);
                }
                else
                {
                    allHostages = allHostages.FindAll(u =>
                        u.MovementSpeed != 0f && !u.IsDead && u.CurrentHitPoints > 0 &&
                        u.PlayerNumber != PlayerNumber);
                    Debug.Log($"[AI] {unit.name} 可选目标数量: {allHostages.Count}");
                }

                //需要选择是否有单位可以攻击，优先攻击
                var canAttackHostages = new List<Unit>();
                // Collects targets attackable from the cell the unit already stands on, without
                // moving.
                foreach (var hostage in allHostages)
                {
                    if (unit.PlayerNumber != hostage.PlayerNumber &&
                        unit.IsUnitAttackable(hostage, unit.Cell, true))
                    {
                        canAttackHostages.Add(hostage);
                    }
                }

                if (canAttackHostages.Count != 0)
                {
                    // Picks one attackable target uniformly at random; _rnd.Next's upper bound is
                    // exclusive, so the index is always valid.
                    var randomSeed = _rnd.Next(0, canAttackHostages.Count);
                    if (unit == null) continue;
                    var controller = unit.GetComponent<Destructible>();
                    var tower = unit.GetComponent<Tower>();
                    // A unit that carries a Destructible but no Tower ends its turn here without
                    // moving or aiming.
                    if (controller != null && tower == null)
                    {
                        continue;
                    }

                    // If the chosen target is at least StayAwayRange away, the unit stays put. It
                    // turns toward a destructible target half of the time; otherwise, when its
                    // attack is announced, it faces the target and shows the direction indicator.
                    if (unit.Cell.GetDistance(canAttackHostages[randomSeed].Cell) >=
                        unit.StayAwayRange)
                    {
                        if (canAttackHostages[randomSeed].GetComponent<Destructible>() != null)
                        {
                            if (UnityEngine.Random.value < 0.5f)
                            {
                                unit.LookAt(canAttackHostages[randomSeed].transform);
                            }
                        }
                        else if (unit.GetComponent<MyUnit>().IsAttackNextTurn)
                        {
                            unit.LookAt(canAttackHostages[randomSeed].transform);
                            unit.GetComponent<MyUnit>().ShowAttackDirectionIndicator();
                        }

                        // The continue skips movement and the final aiming step, so the unit keeps
                        // its current cell this turn.
                        yield return Timing.WaitForSeconds(1f);
                        continue;
                    }
                }

                // Cells the unit can move onto and attack some target from; a cell can appear once
                // per target that is attackable from it.
                var attackRange = new List<Cell>();

                foreach (var hostage in allHostages)
                {
                    attackRange.AddRange(_cellGrid.Cells.FindAll(cell =>
                        unit.IsCellMovableTo(cell) && unit.IsUnitAttackable(hostage, cell)));
                }

                // Cells farther than MovementPoints by grid distance cannot be reached this turn
                // and are set aside.
                List<Cell> unMovable = attackRange.FindAll(cell =>
                    cell.GetDistance(unit.Cell) > unit.MovementPoints); // 不可移动到的格子内有敌方
                attackRange = attackRange.Except(unMovable).ToList();

                // When every attack cell is out of reach, one of them is kept at random as a
                // distant goal, so the loops below still have somewhere to head.
                if (attackRange.Count == 0 && unMovable.Count != 0)
                {
                    attackRange.Add(unMovable.ElementAt(_rnd.Next(0, unMovable.Count - 1)));
                }

                // With no attack cell at all, the unit walks toward the target with the smallest
                // grid distance instead.
                if (attackRange.Count == 0)
                {
                    Debug.Log($"[AI] {unit.name} 没有可攻击目标，尝试靠近最近目标");
                    MyUnit target = null;
                    int minDistance = int.MaxValue;
                    foreach (var h in allHostages)
                    {
                        int dist = unit.Cell.GetDistance(h.Cell);
                        if (dist < minDistance)
                        {
                            minDistance = dist;
                            target = h;
                        }
                    }

                    if (target != null)
                    {
                        var path = unit.FindPath(_cellGrid.Cells, target.Cell);
                        Debug.Log(
                            $"[AI] {unit.name} 到 {target.name} 路径: {(path != null ? path.Count.ToString() : "null")}");
                        if (path != null && path.Count > 1)
                        {
                            // The walk is cut to MovementPoints steps along the found path; with 3
                            // points and a 6-cell path, moveSteps is 3, moveTarget is path[3] and
                            // subPath holds the first 4 cells.
                            int moveSteps = Mathf.Min(unit.MovementPoints, path.Count - 1);
                            var moveTarget = path[moveSteps];
                            var subPath = path.Take(moveSteps + 1).ToList();
                            // 检查路径上是否有危险地形
                            if (CheckPath(subPath))
                            {
                                // The coroutine yields each frame until the move finishes, so
                                // units never move at the same time.
                                unit.Move(moveTarget, subPath);
                                // 等待单位移动完成
                                while (unit.isMoving)
                                {
                                    yield return 0f;
                                }

                                yield return Timing.WaitForSeconds(0.5f);
                            }

                            // The path is checked a second time only to log why the unit did not
                            // move.
                            if (!CheckPath(subPath))
                            {
                                Debug.Log($"[AI] {unit.name} 路径被危险地形阻挡，无法靠近 {target.name}");
                            }
                        }
                        else
                        {
                            Debug.Log($"[AI] {unit.name} 到 {target.name} 路径不可达或已在目标位置");
                        }
                    }
                    else
                    {
                        Debug.Log($"[AI] {unit.name} 没有找到最近目标");
                    }
                }

                // Cells with all six neighbours on the grid are preferred; only when none exist
                // are cells with fewer neighbours used.
                var aheadCell = attackRange.Where(cell => cell.GetNeighbours(_cellGrid.Cells).Count == 6).ToList();
                if (aheadCell.Count > 0)
                {
                    attackRange = aheadCell.OrderBy(h => _rnd.Next()).ToList();
                }
                else
                {
                    var edgeCells = attackRange.Where(cell => cell.GetNeighbours(_cellGrid.Cells).Count < 6).ToList();
                    attackRange = edgeCells.OrderBy(h => _rnd.Next()).ToList();
                }

                // The list is shuffled again, so the first acceptable cell in iteration order is a
                // random one.
                attackRange = attackRange.OrderBy(h => _rnd.Next()).ToList();
                List<Cell> shortestPath = null;
                foreach (Cell current in attackRange)
                {
                    if (current.IsTrap)
                    {
                        continue;
                    }
                    //不往陷阱走
                    var hexagon = current.GetComponent<MyHexagon>();
                    // Lava, swamp, spear, stone-spike and acid cells are never chosen as a place
                    // to stand.
                    if ((hexagon != null) && (hexagon.cellType == CellType.OnLava ||
                                              hexagon.cellType == CellType.OnSwamp ||
                                              hexagon.cellType == CellType.OnSpear ||
                                              hexagon.cellType == CellType.OnStoneSpike ||
                                              hexagon.cellType == CellType.OnAcid)
                       )
                    {
                        continue;
                    }

                    // The cost of a path is the sum of its cells' MovementCost values; a zero-cost
                    // path is never recorded or taken.
                    var tempPath = unit.FindPath(_cellGrid.Cells, current);
                    var tempCost = tempPath.Sum(h => h.MovementCost);
                    // The cheapest positive-cost path seen so far is remembered even when it is
                    // too long or fails CheckPath, so the fallback below has a direction to head
                    // in.
                    if (shortestPath == null
                            ? tempCost > 0
                            : tempCost < shortestPath.Sum(h => h.MovementCost) && tempCost > 0)
                    {
                        shortestPath = tempPath;
                    }

                    // 检查路径上是否有危险地形
                    if (!CheckPath(tempPath))
                        continue;
                    // A path is taken only when its total cost is positive and within
                    // MovementPoints; with 4 points, a path costing 3 is taken and one costing 5
                    // is not.
                    var pathTotalCost = tempPath.Sum(h => h.MovementCost);
                    if (pathTotalCost > 0 && pathTotalCost <= unit.MovementPoints)
                    {
                        unit.Move(current, tempPath);
                        // 等待单位移动完成
                        while (unit.isMoving)
                        {
                            yield return 0f;
                        }

                        yield return Timing.WaitForSeconds(0.5f);

                        // Targets destroyed during the move are dropped before the unit turns to
                        // face a random survivor.
                        allHostages = allHostages.Where(u => u != null && u.gameObject != null).ToList();
                        if (allHostages.Count > 0)
                        {
                            unit.LookAt(allHostages[UnityEngine.Random.Range(0, allHostages.Count)].transform);
                        }

                        // Clearing the path marks that the unit reached an attack cell, which
                        // disables the partial-move fallback.
                        shortestPath = null;
                        break;
                    }

                    // 不能移动到远处的格子
                    yield return 0f;
                }


                // Fallback when no attack cell was reachable: the unit moves as far as it can
                // along the cheapest path it found.
                if (shortestPath != null)
                {
                    // Only cells on that path that are also valid destinations this turn are
                    // considered, farthest from the unit first.
                    var destinations = shortestPath
                        .Intersect(unit.GetAvailableDestinations(_cellGrid.Cells))
                        .OrderByDescending(h => h.GetDistance(unit.Cell));

                    foreach (Cell destination in destinations)
                    {
                        if (destination.IsTrap)
                        {
                            continue;
                        }

                        var hexagon = destination.GetComponent<MyHexagon>();
                        if ((hexagon != null) && (hexagon.cellType == CellType.OnLava ||
                                                  hexagon.cellType == CellType.OnSwamp ||
                                                  hexagon.cellType == CellType.OnSpear ||
                                                  hexagon.cellType == CellType.OnStoneSpike ||
                                                  hexagon.cellType == CellType.OnAcid)
                           )
                        {
                            continue;
                        }

                        var destinationPath = unit.FindPath(_cellGrid.Cells, destination);
                        // 检查路径上是否有危险地形
                        if (!CheckPath(destinationPath))
                            continue;
                        // The same cost rule as above applies; the first hazard-free affordable
                        // cell is taken and the loop stops.
                        int pathTotalCost = destinationPath.Sum(h => h.MovementCost);
                        if (pathTotalCost > 0 && pathTotalCost <= unit.MovementPoints)
                        {
                            unit.Move(destination, destinationPath);
                            // 等待单位移动完成
                            while (unit.isMoving)
                            {
                                yield return 0f;
                            }

                            yield return Timing.WaitForSeconds(0.5f);

                            allHostages = allHostages.Where(u => u != null && u.gameObject != null).ToList();
                            if (allHostages.Count > 0)
                            {
                                unit.LookAt(allHostages[UnityEngine.Random.Range(0, allHostages.Count)].transform);
                            }

                            break;
                        }

                        yield return 0f;
                    }
                }


                // After moving, the unit looks for a target it can hit from its current cell; only
                // the first one found is handled.
                foreach (MyUnit attackTarget in allHostages)
                {
                    Cell targetCell = attackTarget.Cell;
                    if (unit.IsUnitAttackable(attackTarget, unit.Cell, true) &&
                        unit.PlayerNumber != attackTarget.PlayerNumber)
                    {
                        // A unit whose attack is not announced stops at the first attackable
                        // target without aiming at it.
                        if (unit.GetComponent<MyUnit>().IsAttackNextTurn == false)
                        {
                            break;
                        }

                        // The unit faces the target before PrepareAttack records the announced
                        // strike, and the direction indicator is then shown.
                        unit.LookAt(attackTarget.transform);
                        //当Ai 的单体攻击是预告时
                        unit.GetComponent<MyUnit>()
                            .PrepareAttack(attackTarget.GetComponent<MyUnit>());
                        unit.GetComponent<MyUnit>().ShowAttackDirectionIndicator();
                        break;
                    }
                }

                // Each unit's highlight is removed once its movement and aiming are done.
                unit.GetComponent<MyUnit>().HighlightUnit(false);
            }
        }

        yield return Timing.WaitForSeconds(1f);

        // EndTurn runs even when this player had no units, after a final one-second pause.
        _cellGrid.EndTurn(this);
    }


    /// <summary>
    /// Returns false if any cell on the path is lava, a trap cell or carries a lightning ground
    /// effect; an empty path returns true.
    /// </summary>
    private static bool CheckPath(List<Cell> path)
    {
        var flag = true;
        foreach (var t in path)
        {
            // This set of hazards differs from the cell-type filter used when choosing a
            // destination; swamp, spear, stone-spike and acid cells do not fail the path check
            // here.
            if (t.cellType == CellType.OnLava || 
                t.cellType == CellType.OnTrap ||t.groundEffectType == GroundEffectType.Lightening)
            {
                flag = false;
                break;
            }
        }

        return flag;
    }
}
