/*
 * Drives the battle screen's unit visuals and queries for the GuiController singleton. It spawns
 * one-off effects, marks hex cells for hero and enemy attack ranges, runs the enemy retreat
 * sequence that ends a level, and spawns a reborn golem. Most queries go through FetchUnitsByTag,
 * which reads units under UnitsParent and filters them by tag, death and movement speed. The
 * FetchAll* helpers and several display methods build on it. Attack target indicators are pooled:
 * DisplayAttackTargetIndicators takes markers from attackTargetPool and HideAttackIndicators
 * returns them.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using System.Timers;
using Random = UnityEngine.Random;
using ELVABEX;
using TigerForge;
using TMPro;
using DG.Tweening;
using MEC;

public partial class GuiController : Pixelplacement.Singleton<GuiController>
{
	public void ShowEnemyExplosionEffect(Vector3 pos)
	{
		if (BarrelExplosionEffectPrefab == null)
		{
			return;
		}

		// The spawned effect is not parented, so it stays where it was placed and is destroyed
		// five seconds later.
		var effectObj = GameObject.Instantiate(BarrelExplosionEffectPrefab, pos, Quaternion.identity) as GameObject;

		Destroy(effectObj, 5.0f);
	}

	public IEnumerator<float> ShowEnemyFleeGate(Cell cell)
	{
		if (EnemyFleeGatePrefab == null)
		{
			yield break;
		}
		if (cell == null)
		{
			yield break;
		}
		// Waits one frame while the game is still running; once the game has finished, the
		// sequence starts at once.
		if (!IsGameFinished)
		{
			yield return Timing.WaitForOneFrame;
		}

		GuiController.Instance.HideNextTurnButton();

		// The gate sits two units above the target cell. It grows from zero scale to full size
		// over one second.
		Vector3 _pos = cell.transform.position + new Vector3(0, 2, 0);
		var gate = GameObject.Instantiate(EnemyFleeGatePrefab, _pos, Quaternion.identity) as GameObject;
		gate.gameObject.transform.localScale = new Vector3(0, 0, 0);
		gate.gameObject.transform.DOScale(new Vector3(1, 1, 1), 1.0f);

		SoundManager.Instance.PlayEnemyFleePotalSound();
		// The two-second pause after the portal sound lets the gate finish growing before any
		// enemy moves.
		yield return Timing.WaitForSeconds(2.0f);

		List<MyUnit> EnemyUnits = FetchAllEnemeies();

		foreach (MyUnit _enemy in EnemyUnits)
		{
			if (_enemy == null)
			{
				continue;
			}
			// A factor above 50 from the 0 to 99 range is 49 of 100 values, so a bit under half of
			// enemies bark a line and add two seconds of delay.
			int randomFactor = GuiController.Instance.FetchRandomFactor();
			if (randomFactor > 50)
			{
				switch (UnityEngine.Random.Range(1, 9))
				{
					case 1:
						DialogueManager.BarkString("We will be back", _enemy.transform, null);
						break;
					case 2:
						DialogueManager.BarkString("They are too strong", _enemy.transform, null);
						break;
					case 3:
						DialogueManager.BarkString("We lose!", _enemy.transform, null);
						break;

					case 4:
						DialogueManager.BarkString("We cannot win", _enemy.transform, null);
						break;
					case 5:
						DialogueManager.BarkString("So close", _enemy.transform, null);
						break;

					case 6:
						DialogueManager.BarkString("How can we lose?", _enemy.transform, null);
						break;

					case 7:
						DialogueManager.BarkString("You won't be so lucky next time!", _enemy.transform, null);
						break;

					case 8:
						DialogueManager.BarkString("We will payback!", _enemy.transform, null);
						break;

					case 9:
						DialogueManager.BarkString("I need a new weapon!", _enemy.transform, null);
						break;
				}

				yield return Timing.WaitForSeconds(2.0f);
			}

			// Each enemy paths to the gate cell in turn. An enemy with no path just ends its move
			// and action, while the others get 100 movement points so any distance is covered.
			List<Cell> _path = _enemy.FindPath(CellGrid.Cells, cell);
			if (_path == null || _path.Count == 0)
			{
				_enemy.FinishMove();
				_enemy.FinishAction();
			}
			else
			{
				_enemy.MovementPoints = 100;
				_enemy.HideAttackDirectionIndicator();

				_enemy.Move(cell, _path, false);
			}

			// Every enemy adds at least two seconds. With three enemies and no barks, the retreat
			// takes about 2 + 3 × 2 = 8 seconds before hostages react.
			yield return Timing.WaitForSeconds(2.0f);
		}

		List<MyUnit> _Hostages = FetchAllHostages();
		foreach (MyUnit _hostage in _Hostages)
		{
			if (_hostage == null)
			{
				continue;
			}

			// Hostages cheer when the factor is above 30, about 69 in 100. Each cheer starts 0.25
			// s after the previous one, and the cheers run as separate coroutines, so this loop
			// does not wait for them.
			int randomFactor = GuiController.Instance.FetchRandomFactor();
			if (randomFactor > 30)
			{
				yield return Timing.WaitForSeconds(0.25f);
				Timing.RunCoroutine(_hostage.GetComponent<Hostage>().Cheer());
			}
		}

		// The level complete panel opens only after all enemies and hostages have been processed.
		ShowLevelCompleteUI();
	}

	IEnumerator<float> ShowEnemyExplosion(MyUnit mu)
	{
		// The one-second delay comes before the prefab check, so a missing prefab only ends the
		// coroutine after the wait.
		yield return Timing.WaitForSeconds(1.0f);

		if (BarrelExplosionEffectPrefab == null)
		{
			yield break;
		}

		var effectObj = GameObject.Instantiate(BarrelExplosionEffectPrefab, mu.transform.position, Quaternion.identity) as GameObject;

		Destroy(effectObj, 5.0f);
	}

	public void ShowEnemyHealEffect(MyUnit enemy)
	{
		if (enemy == null)
		{
			return;
		}

		var effectObj = GameObject.Instantiate(HealEnemeyEffectPrefab, enemy.transform.position, Quaternion.identity) as GameObject;
		// Parenting the heal effect to the enemy keeps it following the unit during its short
		// one-second life.
		effectObj.transform.parent = enemy.transform;

		Destroy(effectObj, 1.0f);
	}

	public void ShowAttackRangeHighlighted(Cell cell, bool doShow)
	{
		Unit heroUnit = FetchCurrentPlayerUnit();
		if (heroUnit == null)
		{
			return;
		}
		// Nothing is highlighted for a dead hero, a hero with negative hit points, or a unit with
		// zero movement speed. Zero speed is how FetchUnitsByTag also filters out static units.
		if (heroUnit.IsDead || heroUnit.CurrentHitPoints < 0 || heroUnit.MovementSpeed == 0.0f)
		{
			return;
		}

		if (cell == null)
		{
			return;
		}

		List<Cell> _cells = new List<Cell>();
		CellGrid cellGrid = GuiController.Instance.CellGrid;

		// The highlight depends on the hero's name. For Wizard, Knight and Barbarian, the
		// distance-1 neighbours of the given cell are marked or unmarked for push-away depending
		// on doShow. Any other name leaves the cells unchanged.
		if (!string.IsNullOrEmpty(heroUnit.name))
		{
			if (heroUnit.name.Contains("Wizard"))
			{
				List<Cell> cells = cell.GetNeighbours(cellGrid.Cells, 1, false);
				foreach (Cell _cell in cells)
				{
					_cell.MarkAsPushAwayHighlighted(doShow);
				}
			}
			else if (heroUnit.name.Contains("Knight"))
			{
				List<Cell> cells = cell.GetNeighbours(cellGrid.Cells, 1, false);
				foreach (Cell _cell in cells)
				{
					_cell.MarkAsPushAwayHighlighted(doShow);
				}
			}
			else if (heroUnit.name.Contains("Barbarian"))
			{
				List<Cell> cells = cell.GetNeighbours(cellGrid.Cells, 1, false);
				foreach (Cell _cell in cells)
				{
					_cell.MarkAsPushAwayHighlighted(doShow);
				}
			}
		}
	}

	public Unit FetchCurrentPlayerUnit()
	{
		if (Heros == null)
		{
			return null;
		}

		// Returns the first hero, in Heros order, whose unit state is marked as selected. If none
		// is selected it returns null.
		for (int i = 0; i < Heros.Count; i++)
		{
			if (Heros[i] == null)
			{
				continue;
			}

			Unit _unit = Heros[i].GetComponent<Unit>();
			if (_unit == null)
			{
				continue;
			}

			if (_unit.UnitState is UnitStateMarkedAsSelected)
			{
				return _unit;
			}
		}//End of for
		return null;
	}

	public List<MyUnit> FetchAlivePlayers()
	{
		return FetchAllHeroes();
	}

	public CellType FetchRandomCellType()
	{
		if (GameManager.Instance == null)
		{
			return CellType.None;
		}

		LevelTheme _theme = GameManager.Instance.Theme;

		// BottomLand picks one of three hazard types with equal odds, since Range(0, 3) yields 0,
		// 1 or 2. Every other theme gets a fixed type, and unlisted themes fall back to spear
		// cells.
		if (_theme == LevelTheme.BottomLand)
		{
			int random = UnityEngine.Random.Range(0, 3);
			switch (random)
			{
				case 0:
					return CellType.OnAcid;
				case 1:
					return CellType.OnLava;
				case 2:
					return CellType.OnSpear;
			}
		}
		else if (_theme == LevelTheme.GrassLand)
		{
			return CellType.OnWater;
		}
		else if (_theme == LevelTheme.Forest)
		{
			return CellType.OnWater;
		}
		else if (_theme == LevelTheme.Graveyard)
		{
			return CellType.OnGrave;
		}
		else if(_theme == LevelTheme.InsideMonster)
		{
			return CellType.OnSpear;
		}
		
		return CellType.OnSpear;
	}

	public List<MyUnit> FetchAllEnemeies(bool includeDeadUnit = false)
	{
		return GuiController.Instance.FetchUnitsByTag("Enemy", includeDeadUnit);
	}

	public List<MyUnit> FetchAllHeroes(bool includeDeadHero = false)
	{
		return GuiController.Instance.FetchUnitsByTag("Player", includeDeadHero);
	}

	public List<MyUnit> FetchAllHostages(bool includedDeadHostage = false)
	{
		return GuiController.Instance.FetchUnitsByTag("Hostage", includedDeadHostage);
	}

	/// <summary>
	/// Returns null when either argument is null, but returns an empty list when nothing is in
	/// range. Callers need to handle both results.
	/// </summary>
	public List<MyUnit> FetchReachableEnemies(Unit heroUnit, Cell heroCell)
	{
		if (heroCell == null)
		{
			return null;
		}
		if (heroUnit == null)
		{
			return null;
		}

		List<MyUnit> enemies = new List<MyUnit>();
		List<MyUnit> totalEnemies = GuiController.Instance.FetchUnitsByTag("Enemy");

		// Live explosion barrels count as reachable targets. They are added to the enemy list
		// before the distance check.
		List<MyUnit> explosionBarrels = GuiController.Instance.FetchUnitsByTag("ExplosionBarrel");

		if (explosionBarrels != null && explosionBarrels.Count > 0)
		{
			totalEnemies.AddRange(explosionBarrels);
		}
		for (int i = 0; i < totalEnemies.Count; i++)
		{
			MyUnit _totalUnit = totalEnemies[i].GetComponent<MyUnit>();
			if (_totalUnit == null)
			{
				continue;
			}

			// A target is reachable when its cell distance from heroCell is at most AttackRange.
			// For example, with range 2, a unit three cells away is excluded.
			if (!_totalUnit.IsDead && heroCell.GetDistance(_totalUnit.Cell) <= heroUnit.AttackRange)
			{
				enemies.Add(_totalUnit);
			}
		} //End of For
		return enemies;
	}

	public MyUnit FetchRandomEnemyUnit()
	{
		List<MyUnit> LivingEnemyUnits = FetchAllEnemeies();
		// Dead units are removed before the random pick, so the result is a living enemy. Callers
		// need at least one to exist, because Range(0, 0) would index an empty list.
		LivingEnemyUnits.RemoveAll(u => u.IsDead);
		return LivingEnemyUnits[Random.Range(0, LivingEnemyUnits.Count)];
	}

	public int FetchRandomFactor()
	{
		// The generator is reseeded from the current clock ticks on every call before drawing a
		// value from 0 to 99. This also changes the state used by later UnityEngine.Random calls.
		UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
		return UnityEngine.Random.Range(0, 100);
	}

	public List<StoppableObstacle> FetchStoppableObstaclesAround(MyUnit targetUnit, int dist)
	{
		List<StoppableObstacle> _units = new List<StoppableObstacle>();
		if (targetUnit == null)
		{
			return _units;
		}

		// A distance of zero returns an empty list without looking at any neighbours.
		if (dist == 0)
		{
			return _units;
		}

		List<Cell> adjCells = targetUnit.Cell.GetNeighbours(CellGrid.Cells, dist);
		foreach (Cell _cell in adjCells)
		{
			if (_cell == null)
			{
				continue;
			}

			if (_cell.UnitOnCell == null)
			{
				continue;
			}

			// Only units on neighbouring cells that carry a StoppableObstacle component are
			// collected. The target's own cell is not checked.
			StoppableObstacle stopObs = _cell.UnitOnCell.GetComponent<StoppableObstacle>();
			if (stopObs == null)
			{
				continue;
			}

			_units.Add(stopObs);
		}//End of for each
		return _units;
	}

	public List<MyUnit> FetchUnitsByTag(string unitTag, bool includeDeadUnit = false)
	{
		List<MyUnit> units = new List<MyUnit>();
		if (string.IsNullOrEmpty(unitTag))
		{
			return units;
		}
		// These guards look at CellGrid.Units, but the units actually returned come from the
		// children of UnitsParent. An empty CellGrid list therefore yields nothing even if
		// UnitsParent has children.
		if (CellGrid == null)
		{
			return units;
		}
		if (CellGrid.Units == null)
		{
			return units;
		}
		if (CellGrid.Units.Count == 0)
		{
			return units;
		}

		var allMyUnits = UnitsParent.GetComponentsInChildren<MyUnit>();
		foreach (MyUnit myUnit in allMyUnits)
		{
			if (myUnit == null)
			{
				continue;
			}

			if (myUnit.tag != unitTag)
			{
				continue;
			}
			var uc = myUnit.GetComponent<MyUnit>();
			// For Enemy, Player and Hostage, units with zero movement speed are always excluded.
			// includeDeadUnit only decides whether dead units are kept.
			if (unitTag == "Enemy" ||
				unitTag == "Player" ||
				unitTag == "Hostage")
			{
				if (includeDeadUnit)
				{
					if (uc != null && uc.MovementSpeed != 0)
					{
						units.Add(myUnit);
					}
				}
				else
				{
					if (uc != null && !uc.IsDead && uc.MovementSpeed != 0)
					{
						units.Add(myUnit);
					}
				}
			}
			else if (unitTag == "ExplosionBarrel")
			{
				if (uc != null && !uc.IsDead)
				{
					units.Add(myUnit);
				}
			}
		}
		//End of foreach
		return units;
	}

	public List<MyUnit> FetchUnitsAroundCell(Cell cell, int dist, bool includSelectedCell = false)
	{
		List<MyUnit> units = new List<MyUnit>();
		if (cell == null)
		{
			return units;
		}
		List<Cell> AdjacentCells = cell.GetNeighbours(CellGrid.Cells, dist);
		// If the cell has no neighbours, the method returns before the centre unit is considered,
		// even when includSelectedCell is true.
		if (AdjacentCells == null || AdjacentCells.Count == 0)
		{
			return units;
		}

		// When requested, the centre cell's unit is put first in the list, ahead of the
		// neighbours.
		if (includSelectedCell && cell.UnitOnCell != null && cell.UnitOnCell.GetComponent<MyUnit>() != null)
		{
			units.Add(cell.UnitOnCell.GetComponent<MyUnit>());
		}

		foreach (Cell _cell in AdjacentCells)
		{
			if (_cell == null)
			{
				continue;
			}

			if (_cell.UnitOnCell == null)
			{
				continue;
			}

			MyUnit adjUnit = _cell.UnitOnCell.GetComponent<MyUnit>();
			if (adjUnit != null)
			{
				units.Add(adjUnit);
			}
		}
		//End of foreach
		return units;
	}

	public void DisableNarrationSystem()
	{
		if (NarrationSystem == null)
		{
			return;
		}

		NarrationSystem.SetActive(false);
	}

	public void DisplayHeroAttackRange()
	{
		Hero heroUnit = HudManager.Instance.HeroUnit;
		if (heroUnit == null)
		{
			return;
		}

		List<Cell> cells = new List<Cell>();
		cells = heroUnit.FetchAttackRangeCells();
		if (cells == null)
		{
			return;
		}
		// All cell marks are cleared and attack mode is forced before new marks are applied. This
		// keeps older highlights from mixing with the hero's range.
		GuiController.Instance.UnMarkAllCells();

		InputManager.Instance.ForceAttackMode = true;
		if (InputManager.Instance.ForceAttackMode)
		{
			EventManager.EmitEvent("PrepareAttack");
		}
		HideAttackRangeArrow();
		// The arrow list is replaced with a fresh empty list right after the old arrows are
		// hidden.
		attackRangeArrows = new List<GameObject>();

		foreach (Cell _cell in cells)
		{
			MyHexagon myhex = _cell.GetComponent<MyHexagon>();
			if (myhex != null)
			{
				myhex.MarkAsHeroAttack();
			}
		}

		foreach (Unit unit in GuiController.Instance.CellGrid.Units)
		{
			// Player and ally units are treated as one side, so neither is marked as a target of
			// the other. Any other unit with a different player number is marked as a reachable
			// enemy when IsUnitAttackable passes from the hero's current cell.
			if (unit.PlayerNumber == Constant.PLAYER_NUMBER && heroUnit.PlayerNumber == Constant.ALLY_PLAYER_NUMBER)
			{
				continue;
			}
			else if (unit.PlayerNumber == Constant.ALLY_PLAYER_NUMBER && heroUnit.PlayerNumber == Constant.PLAYER_NUMBER)
			{
				continue;
			}

			if (!unit.PlayerNumber.Equals(heroUnit.PlayerNumber))
			{
				if (heroUnit.IsUnitAttackable(unit, heroUnit.Cell))
				{
					unit.SetState(new UnitStateMarkedAsReachableEnemy(unit));
				}
			}
		}
	}

	public void DisplayReadyToAttack(Hero hero)
	{
		if (hero == null)
		{
			return;
		}
		var _text = "";
		_text = "Ready To Attack";
		GuiController.Instance.ShowFloatingText(_text, Color.white, hero, 0.0f);
	}

	public void DisplayAttackTargetIndicators(Cell cell)
	{
		if (cell == null)
		{
			return;
		}
		// No indicators are placed after the game has finished. Each marker floats one unit above
		// its cell.
		if (IsGameFinished)
		{
			return;
		}
		var _pos = cell.transform.position + new Vector3(0, 1, 0);
		GameObject obj = GetAttackTargetIndicator();
		obj.transform.position = _pos;

		// Every indicator placed here is tracked so HideAttackIndicators can return it to the pool
		// later.
		attackTargetIndicators.Add(obj);
	}

	public void HighlightAllUnits(bool doHighlight)
	{
		var all_Heroes = GuiController.Instance.FetchAllHeroes();
		var all_Enemies = GuiController.Instance.FetchAllEnemeies();

		if (all_Heroes != null)
		{
			foreach (MyUnit hero in all_Heroes)
			{
				hero.HighlightUnit(doHighlight);
			}
		}

		if (all_Enemies != null)
		{
			foreach (MyUnit enemy in all_Enemies)
			{
				enemy.HighlightUnit(doHighlight);
			}
		}
	}

	public void DeHighlightAllUnits()
	{
		var all_Heroes = GuiController.Instance.FetchAllHeroes();
		var all_Enemies = GuiController.Instance.FetchAllEnemeies();

		if (all_Heroes != null)
		{
			foreach (MyUnit hero in all_Heroes)
			{
				hero.HighlightUnit(false);
			}
		}

		if (all_Enemies != null)
		{
			foreach (MyUnit enemy in all_Enemies)
			{
				enemy.HighlightUnit(false);
			}
		}
	}
	public void HideAttackIndicators()
	{
		if (attackTargetIndicators == null)
		{
			return;
		}

		foreach (GameObject obj in attackTargetIndicators)
		{
			ReturnAttackTargetIndicator(obj);
		}

		// Clearing the list after returning each marker keeps a marker from being enqueued twice
		// by a later hide.
		attackTargetIndicators.Clear();
	}

	GameObject GetAttackTargetIndicator()
	{
		// Reuses a pooled marker when one is free. Otherwise a new one is instantiated from
		// AttackTargetPrefab, so the pool grows as more markers are needed at once.
		if (attackTargetPool.Count > 0)
		{
			GameObject obj = attackTargetPool.Dequeue();
			obj.SetActive(true);
			return obj;
		}
		else
		{
			return Instantiate(AttackTargetPrefab);
		}
	}

	void ReturnAttackTargetIndicator(GameObject obj)
	{
		obj.SetActive(false);
		attackTargetPool.Enqueue(obj);
	}

	public void DisplayEnemyAttackRange(Unit attacker, List<Cell> cells, bool doDisplay = true)
	{
		if (cells == null)
		{
			return;
		}
		if (cells.Count == 0)
		{
			return;
		}
		// Player-tagged, dead, or zero-health attackers show no range. Any existing target
		// indicators are cleared before the cells are marked.
		if (attacker == null || attacker.IsDead || attacker.CurrentHitPoints <= 0 || attacker.tag == "Player")
		{
			return;
		}
		HideAttackIndicators();
		MyUnit myUnit = attacker.GetComponent<MyUnit>();
		foreach (Cell _cell in cells)
		{
			var _myhex = _cell.GetComponent<MyHexagon>();
			if (_myhex != null)
			{
				// For every attack range type, doDisplay marks occupied cells with true and empty
				// cells with false. When doDisplay is false, the cells are unmarked instead.
				switch (myUnit.attackRangeType)
				{
					case AttackRangeType.Area:
						if (doDisplay)
						{
							if (_cell.UnitOnCell != null)
								_myhex.MarkAsEnemyAttack(true);
							else
								_myhex.MarkAsEnemyAttack(false);
						}
						else
						{
							_myhex.UnMarkAttackCell();
						}
						break;
					default:
						if (doDisplay)
						{
							if (_cell.UnitOnCell != null)
								_myhex.MarkAsEnemyAttack(true);
							else
								_myhex.MarkAsEnemyAttack(false);
						}
						else
						{
							_myhex.UnMarkAttackCell();
						}
						break;
				}
			}
		}
	}

	private void CellGrid_GameWinned(object sender, System.EventArgs e)
	{
		// The IsGameFinished flag ensures the map is saved only on the first win event.
		if (IsGameFinished == false)
		{
			IsGameFinished = true;
			LevelSelectionManager.Instance.MapManagerObj.SaveMap();
		}
	}

	public void ShowLevelCompleteUI()
	{
		Timing.RunCoroutine(ShowLevelCompletePanel());
	}

	public void EnableNarrationSystem()
	{
		if (NarrationSystem == null)
		{
			return;
		}

		NarrationSystem.SetActive(true);
	}

	public void CompleteGoal()
	{
		CellGrid.OnGoalComplete();
	}

	public void StartSlowMotion()
	{
	}

	public void EndSlowMotion()
	{
	}

	public void ApplyCloseUpView()
	{
	}

	public void ShowClickPatrolEffect(Vector3 pos)
	{
		// The click effect appears only on a human player's turn. The latest instance is kept in
		// clickPatrolObj.
		if (!(CellGrid.CurrentPlayer is HumanPlayer))
		{
			return;
		}

		if (ClickPatrolPrefab == null)
		{
			return;
		}

		clickPatrolObj = GameObject.Instantiate(ClickPatrolPrefab, pos, Quaternion.identity);
	}

	public void HideBoundaryLine()
	{
		if (boundaryLine == null)
		{
			return;
		}

		var lineController = boundaryLine.GetComponent<BezierCurveMultiplePointLineRenderer>();
		if (lineController == null)
		{
			return;
		}
		// Only the line renderer's GameObject is deactivated; boundaryLine itself stays active.
		lineController.lineRenderer.gameObject.SetActive(false);
	}

	public void ShowBoundaryLine(List<Transform> points, float duration = 60f)
	{
	}

	public void ShowXRayHeroAvatar(Unit heroUnit, Cell posCell)
	{
		if (heroUnit == null)
		{
			return;
		}
		if (posCell == null)
		{
			return;
		}

		Vector3 posOffset = new Vector3(0, 1, 0);
		// One avatar per hero type is created on first use and reused afterwards by reactivating
		// and moving it. It sits one unit above posCell, keeps its own pitch and roll, and takes
		// only the hero's yaw.
		if (heroUnit.name.Contains("Knight"))
		{
			if (knightAvatar == null)
			{
				if (KnightXRayAvatar != null)
				{
					knightAvatar = GameObject.Instantiate(KnightXRayAvatar, posCell.transform.position + posOffset, Quaternion.identity);
				}
			}
			else
			{
				knightAvatar.SetActive(true);
				knightAvatar.transform.position = posCell.transform.position + posOffset;
			}
			Vector3 rot = new Vector3(knightAvatar.transform.eulerAngles.x, heroUnit.transform.eulerAngles.y, knightAvatar.transform.eulerAngles.z);
			knightAvatar.transform.rotation = Quaternion.Euler(rot);
		}
		else if (heroUnit.name.Contains("Wizard"))
		{
			if (wizardAvatar == null)
			{
				if (WizardXRayAvatar != null)
				{
					wizardAvatar = GameObject.Instantiate(WizardXRayAvatar, posCell.transform.position + posOffset, Quaternion.identity);
				}
			}
			else
			{
				wizardAvatar.SetActive(true);
				wizardAvatar.transform.position = posCell.transform.position + posOffset;
			}
			Vector3 rot = new Vector3(wizardAvatar.transform.eulerAngles.x, heroUnit.transform.eulerAngles.y, wizardAvatar.transform.eulerAngles.z);
			wizardAvatar.transform.rotation = Quaternion.Euler(rot);
		}
		else if (heroUnit.name.Contains("Barbarian"))
		{
			if (barbarianAvatar == null)
			{
				if (BarbarianXRayAvatar != null)
				{
					barbarianAvatar = GameObject.Instantiate(BarbarianXRayAvatar, posCell.transform.position + posOffset, Quaternion.identity);
				}
			}
			else
			{
				barbarianAvatar.SetActive(true);
				barbarianAvatar.transform.position = posCell.transform.position + posOffset;
			}
			Vector3 rot = new Vector3(barbarianAvatar.transform.eulerAngles.x, heroUnit.transform.eulerAngles.y, barbarianAvatar.transform.eulerAngles.z);
			barbarianAvatar.transform.rotation = Quaternion.Euler(rot);
		}
	}

	public void ShowPathLine(Unit unit, List<Transform> points)
	{
		// Path lines are drawn only on a human turn and always in red, by delegating to the colour
		// overload.
		if (!(CellGrid.CurrentPlayer is HumanPlayer))
		{
			return;
		}

		if (unit == null)
		{
			return;
		}

		ShowPathLine(points, Color.red, Color.red);
	}

	public void ShowWizardPushbackArrow(Vector3 pos)
	{
		// A single pushback arrow is created on first use and reused afterwards. After creation it
		// is moved to pos plus pushbackArrowEffectOffset.
		if (pushbackArrow_Wizard == null)
		{
			pushbackArrow_Wizard = Instantiate(Fx_PushbackArrow_Wizard, pos, Quaternion.identity);
		}
		pushbackArrow_Wizard.SetActive(true);
		pushbackArrow_Wizard.transform.position = pos + pushbackArrowEffectOffset;
	}

	public void SpawnGolemBoss(Cell spawnCell, int parentGolemHP, int reburnFactor)
	{
		if (GolemBossPrefab == null)
		{
			return;
		}
		if (spawnCell == null)
		{
			return;
		}
		if (GuiController.Instance.IsGameFinished == true)
		{
			return;
		}

		int playerIndex = 1;

		Transform _unitsParent;
		Unit attackTargetUnit = null;

		CellGrid cells;
		cells = GuiController.Instance.CellGrid;
		_unitsParent = GuiController.Instance.UnitsParent;

		List<MyUnit> playerUnits = GuiController.Instance.FetchUnitsByTag("Player");
		if (playerUnits == null || playerUnits.Count == 0)
		{
			return;
		}
		// A random living player is chosen only so the new golem can face it. With no living
		// players, nothing is spawned.
		attackTargetUnit = playerUnits[_rnd.Next(playerUnits.Count)];

		var obj = GameObject.Instantiate(GolemBossPrefab);
		obj.transform.position = spawnCell.transform.position + new Vector3(0, 0, 0);
		MyUnit unit = obj.GetComponent<MyUnit>();
		unit.PlayerNumber = playerIndex;
		unit.Cell = spawnCell.GetComponent<Cell>();
		unit.Initialize();

		unit.CurrentHitPoints = parentGolemHP;
		unit.TotalHitPoints = parentGolemHP;
		// The parent's stats are divided by 2 × (2 − reburnFactor). For example, parent HP 40 with
		// factor 0 gives 40 / 4 = 10, and with factor 1 gives 40 / 2 = 20. Integer division can
		// reach zero, so the clamps below raise each stat to at least 1.
		unit.CurrentHitPoints /= (2 * (2 - reburnFactor));
		unit.TotalHitPoints /= (2 * (2 - reburnFactor));

		unit.AttackFactor /= (2 * (2 - reburnFactor));
		unit.TotalAttackFactor /= (2 * (2 - reburnFactor));

		if (unit.CurrentHitPoints <= 0)
			unit.CurrentHitPoints = 1;

		if (unit.TotalHitPoints <= 0)
			unit.TotalHitPoints = 1;

		if (unit.AttackFactor <= 0)
			unit.AttackFactor = 1;

		if (unit.TotalAttackFactor <= 0)
			unit.TotalAttackFactor = 1;

		if (unit.attackType == AttackType.Brute)
		{
			unit.ShowAttackOrDefendNum(true, unit.AttackFactor);
		}
		unit.UpdateStatus();

		unit.UnitName = "Golem";

		// The model grows with each rebirth: factor 0 gives scale 1.5 and factor 1 gives scale
		// 2.0.
		float scaleFactor = 1.5f + 0.5f * reburnFactor;
		Vector3 scale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		unit.GetComponentInChildren<AnimationEventHandler>().gameObject.transform.localScale = scale;

		unit.DarkEnergyDamageFactor = GameManager.Instance.FetchDarkEnergy(unit);

		unit.GetComponent<GolemBoss>().RebornFactor = reburnFactor;

		Animator animator = obj.GetComponentInChildren<Animator>();
		if (animator != null)
		{
			animator.SetTrigger("ClimbOutGround");
		}

		// The golem is registered with the grid, the grid's unit list and Enemies. It is then
		// parented under UnitsParent so FetchUnitsByTag can find it.
		cells.AddUnit(obj.transform);
		cells.Units.Add(obj.GetComponent<Unit>());

		Enemies.Add(obj);

		obj.transform.parent = _unitsParent;

		// The spawn cell is marked as taken and holding the golem, and its pending spawn flag is
		// cleared so no other unit is placed there.
		spawnCell.IsTaken = true;
		spawnCell.UnitOnCell = obj;
		spawnCell.IsAboutToSpawn = false;

		if (attackTargetUnit != null)
			unit.transform.LookAt(attackTargetUnit.transform);

		ShowSkeletonSpawnEffect(unit.transform.position);
	}
}
