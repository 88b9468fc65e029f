/*
 * Holds the shared state and behaviour of a unit on the hex grid: hit points, a luck shield that
 * soaks hits first, attack and defence factors, movement and action points, and the events raised
 * when these change. Initialize must run first, because it creates Buffs and UnitState, scales
 * enemy and hostage stats by level and difficulty, and records the Total* values that OnTurnStart
 * restores each turn. Movement goes through three steps. GetGraphEdges builds a cost graph,
 * GetAvailableDestinations fills cachedPaths with a Dijkstra search from the unit's cell, and
 * FindPath reads that cache or falls back to A*. Move then updates cell occupancy at once and
 * tweens the body along the path until OnDoPathComplete clears isMoving. In combat, DealDamage
 * only validates and spends the action point; Defend applies the hit; PushAway moves targets and
 * deals collision damage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pixelplacement;
using ELVABEX;
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using MEC;
using DestroyIt;
using DG.Tweening;
using Random = UnityEngine.Random;
using Newtonsoft.Json.Linq;

/// <summary>
/// Subclasses supply the Mark* visuals. DealDamage calls MarkAsAttacking, Defend calls
/// MarkAsDefending and OnDestroyed calls MarkAsDestroyed.
/// </summary>
public abstract class Unit : MonoBehaviour {

	public event EventHandler UnitClicked;
	public event EventHandler UnitSelected;
	public event EventHandler UnitDeselected;
	public event EventHandler UnitHighlighted;
	public event EventHandler UnitDehighlighted;
	public event EventHandler<AttackEventArgs> UnitAttacked;
	public event EventHandler<AttackEventArgs> UnitGetHitByProjectile;
	public event EventHandler<AttackEventArgs> UnitDestroyed;
	public event EventHandler<MovementEventArgs> UnitMoved;

	public DarkEnergyLevel darkEnergyLevel;
	public AttackType attackType;
	public AttackRangeType attackRangeType;
	[HideInInspector]
	public string AnimationTriggerName;

	[HideInInspector]
	public UnitState UnitState { get; set; }

	[HideInInspector]
	public GameObject BezierGo;

	/// <summary>
	/// Maps each reachable destination to its path. It is rebuilt by GetAvailableDestinations and
	/// GetAvailableFarestDestinations and read by FindPath. OnTurnEnd sets it to null so paths
	/// computed before other units moved are not reused next turn.
	/// </summary>
	private Dictionary<Cell, List<Cell>> cachedPaths;
	/// <summary>
	/// Shared by every unit. It finds paths from this unit's cell to all nodes of the graph at
	/// once, which fills cachedPaths.
	/// </summary>
	static DijkstraPathfinding _pathfinder = new DijkstraPathfinding();
	/// <summary>
	/// Finds a single path, used by FindPath when the destination is not in cachedPaths.
	/// </summary>
	static IPathfinding _fallbackPathfinder = new AStarPathfinding();

	/// <summary>
	/// Created empty in Initialize. OnTurnStart applies, expires and counts down the entries, so
	/// the list stays null until Initialize runs.
	/// </summary>
	public List<Buff> Buffs { get; private set; }

	[HideInInspector]
	public bool IsJustSpawned;

	[HideInInspector]
	public bool IsDead;
	[HideInInspector]
	public bool IsBlock;

	/// <summary>
	/// Set by Defend to the value GetChanceToHit returns, then taken from LuckHitPoints.
	/// </summary>
	[HideInInspector]
	public int LuckDamage;
	/// <summary>
	/// Set by Defend to the incoming damage after defence is taken off, floored at zero.
	/// </summary>
	[HideInInspector]
	public int HealthDamage;
	public int StayAwayRange;

	[HideInInspector]
	public bool IsClimbUpLadder;
	/// <summary>
	/// Snapshot of CurrentHitPoints taken at the end of Initialize, so for enemies it already
	/// includes the level and difficulty bonus.
	/// </summary>
	public int TotalHitPoints { get; set; }
	[HideInInspector]
	public float LuckHitPercentage;
	[HideInInspector]
	public int TotalMovementPoints;
	[HideInInspector]
	public int OriginalTotalMovementPoints;
	[HideInInspector]
	public int TotalActionPoints;
	[HideInInspector]
	public int TotalAttackFactor;
	[HideInInspector]
	public int TotalDefenceFactor;
	/// <summary>
	/// Defend stores hit points and luck points here before it changes them, so the values from
	/// before the hit stay readable afterwards.
	/// </summary>
	[HideInInspector]
	public int PreviousHitPoints;
	[HideInInspector]
	public int PreviousLuckHitPoints;

	/// <summary>
	/// Set once in Initialize. Defend uses it to refill LuckHitPoints after the shield is broken.
	/// </summary>
	public int TotalLuckHitPoints { get; private set; }
	/// <summary>
	/// Initialize fills this from the local x and z, with y pinned to 2.5, the same height offset
	/// MovementAnimation adds to path points.
	/// </summary>
	private Vector3 originalLocalPos = new Vector3(0, 0, 0);

	[SerializeField]
	private int hp;


	[HideInInspector]
	public Unit Defender;

	[HideInInspector]
	public Cell AttackGroundCell;

	[HideInInspector]
	public Unit Attacker;

	public bool IsMovable = true;

	[SerializeField]
	private int luckHp;

	public int AttackRangeFrom;
	/// <summary>
	/// Enemies with a range of 2 or more gain the level's move-point bonus here, in Initialize.
	/// </summary>
	public int AttackRange;
	[HideInInspector]
	public int OriginalAttackRange;
	public int AttackFactor;
	[HideInInspector]
	public int OriginalAttackFactor;
	public int LuckAttackFactor;
	public int DefenceFactor;
	public int MovementPoints;
	/// <summary>
	/// Divisor in the path tween duration (point count / Speed). Initialize sets it to 3 and
	/// OnDoPathComplete copies MovementSpeed into it after each move.
	/// </summary>
	[HideInInspector]
	public float Speed = 3.5f;
	/// <summary>
	/// When zero, Move teleports the unit and deducts no movement points. PushAway sets it to 3 so
	/// pushes are animated.
	/// </summary>
	public float MovementSpeed;
	public int ActionPoints;
	public int PlayerNumber;
	public Material m_Material_highlighted;
	public Material m_Material_Bump;
	public Material m_Material_No_Bump;

	private float maxAmountSlowmotionTime = 1f;
	private float slowTimeScale = 0.3f;
	/// <summary>
	/// Used only for single-point pushback tweens: 1 / 1.5 gives about 0.67 s per point.
	/// </summary>
	private float pushBackSpeed = 1.5f;

	/// <summary>
	/// Every assignment first resets IsDead to false and IsBlock to true, then flips both when the
	/// value is 0 or below. Writing a positive value therefore clears IsDead again. HitPointChanged
	/// is raised with null arguments on each set, even if the value is unchanged.
	/// </summary>
	public int CurrentHitPoints {

		get { return hp; }

		set {
			hp = value;
			IsDead = false;
			IsBlock = true;
			if (hp <= 0) {
				IsDead = true;
				IsBlock = false;

			}
			if (HitPointChanged != null) {
				HitPointChanged(this, null);
			}
		}
	}
	/// <summary>
	/// Acts as a shield in Defend: health damage is applied only after a hit takes this to zero or
	/// below. Setting it raises LuckHitPointChanged with null arguments.
	/// </summary>
	public int LuckHitPoints {

		get { return luckHp; }

		set {
			luckHp = value;
			if (LuckHitPointChanged != null) {
				LuckHitPointChanged(this, null);
			}
		}
	}
	/// <summary>
	/// Move keeps this in step with the cells' IsTaken and UnitOnCell fields. It clears the old
	/// cell and claims the new one before animating.
	/// </summary>
	public Cell Cell { get; set; }
	public bool isMoving { get; set; }

	public event EventHandler HitPointChanged;
	public event EventHandler LuckHitPointChanged;

	private bool doApplyShoulderCamera = false;
	private float currentAmount = 0;
	/// <summary>
	/// Holds the last object made by DrawLine; DestroyLine removes only that one.
	/// </summary>
	private GameObject myLine;
	[HideInInspector]
	public bool isDestroyed;
	// track if dark enery is deducted for dark enery mode
	[HideInInspector]
	public bool isDarkEnergyDamageFactorDeducted;//We need reset this state for level restart
	[HideInInspector]
	public bool isReputationDamageFactorDeducted;
	protected Animator anim;
	private ShoulderCamera ShoulderCam;
	/// <summary>
	/// World positions of the path cells lifted 2.5 units, fed to the tween.
	/// </summary>
	List<Vector3> pathAfterSample;
	/// <summary>
	/// The list passed to MovementAnimation, reversed in place there.
	/// </summary>
	List<Cell> path;
	/// <summary>
	/// Selects the short eased tween in MoveByPath. OnDoPathComplete resets it.
	/// </summary>
	bool isPushBack;
	/// <summary>
	/// Set partway through DisapearBody. Once true, any later run of DisapearBody does nothing, so
	/// the blood effects and kill count are not repeated.
	/// </summary>
	private bool doDispear;

	public abstract void MarkAsDefending(Unit other);
	public abstract void MarkAsAttacking(Unit other);
	public abstract void MarkAsDestroyed();
	public abstract void MarkAsFriendly();
	public abstract void MarkAsReachableEnemy();
	public abstract void MarkAsSelected();
	public abstract void MarkAsFinished();
	public abstract void UnMark();

	void Start() {
		// SetKinematic(true) turns the colliders under the animated child off; the enemy death
		// path in TriggerAnimation turns them back on with SetKinematic(false).
		SetKinematic(true); // when the game starts, it will loop through all the units on the map, so we need to set unit' collider to be kinematic as weapon collider logic requires. We should set it to false when anim is attack
	}

	/// <summary>
	/// Must run before OnTurnStart or SetState, which use Buffs and UnitState. The Total* and
	/// Original* snapshots are taken after enemy scaling, so a turn reset restores the scaled
	/// values.
	/// </summary>
	public virtual void Initialize() {
		Buffs = new List<Buff>();
		UnitState = new UnitStateNormal(this);

		// Only objects tagged Enemy or Hostage are scaled; players keep their inspector values.
		if (gameObject.tag == "Enemy" || gameObject.tag == "Hostage") {
			// this is for adjusting enemy hp based on each level
			EnemyLevelUp enemyLevel = Singleton<GameManager>.Instance.EnemyLevel;
			int oriMaxHp = 0;
			int oriAtkFactor = 0;
			int oriMovePoint = 0;
			// Each level adds to hit points and attack factor, and from LevelUp4 a move-point
			// bonus that is later applied to range. Any other level adds nothing.
			switch (enemyLevel) {
				case EnemyLevelUp.LevelUp1:
					oriMaxHp = 1;
					oriAtkFactor = 0;
					break;
				case EnemyLevelUp.LevelUp2:
					oriMaxHp = 1;
					oriAtkFactor = 1;
					break;
				case EnemyLevelUp.LevelUp3:
					oriMaxHp = 2;
					oriAtkFactor = 1;
					break;
				case EnemyLevelUp.LevelUp4:
					oriMaxHp = 2;
					oriAtkFactor = 2;
					oriMovePoint = 1;
					break;
				case EnemyLevelUp.LevelUp5:
					oriMaxHp = 3;
					oriAtkFactor = 2;
					oriMovePoint = 1;
					break;
				case EnemyLevelUp.LevelUp6:
					oriMaxHp = 3;
					oriAtkFactor = 3;
					oriMovePoint = 2;
					break;
				case EnemyLevelUp.LevelUp7:
					oriMaxHp = 4;
					oriAtkFactor = 3;
					oriMovePoint = 2;
					break;
				case EnemyLevelUp.LevelUp8:
					oriMaxHp = 4;
					oriAtkFactor = 4;
					oriMovePoint = 3;
					break;
				case EnemyLevelUp.LevelUp9:
					oriMaxHp = 5;
					oriAtkFactor = 5;
					oriMovePoint = 3;
					break;
				default:
					break;
			}
			// if this is spirit souls
			if (GetComponent<SoulEnemy>() != null) {
				// Soul enemies get half the hit-point bonus, rounded down. For example, LevelUp5
				// gives 3 → 1 and LevelUp1 gives 1 → 0.
				oriMaxHp = Mathf.FloorToInt(oriMaxHp / 2.0f);
			}
			// add diff
			switch (Singleton<GameManager>.Instance._GameDifficulty) {
				case GameDifficulty.Easy: {
						oriMaxHp -= 1;
						break;
					}
				case GameDifficulty.Elite: {
						oriMaxHp += 1;
						oriAtkFactor += 1;
						break;
					}
			}

			// dynamically adjusting hp and atk factor

			CurrentHitPoints += oriMaxHp;
			// The bonus can be negative, so hit points are raised to at least 1. For example, a
			// soul enemy with base 1 HP at LevelUp1 on Easy gets floor(0.5) − 1 = −1, drops to 0
			// and is set back to 1.
			if (CurrentHitPoints <= 0) {
				CurrentHitPoints = 1;
			}

			AttackFactor += oriAtkFactor;

			// Only ranged units (range 2 or more) gain the bonus, and it goes to range rather than
			// movement. For example, range 3 at LevelUp6 becomes 5.
			if (AttackRange >= 2) {
				AttackRange += oriMovePoint;
			}
		}

		TotalHitPoints = CurrentHitPoints;
		TotalLuckHitPoints = LuckHitPoints;
		TotalMovementPoints = MovementPoints;
		OriginalTotalMovementPoints = MovementPoints;
		TotalActionPoints = ActionPoints;
		TotalAttackFactor = AttackFactor;
		TotalDefenceFactor = DefenceFactor;
		// Overrides any inspector value.
		Speed = 3f;
		originalLocalPos = new Vector3(transform.localPosition.x, 2.5f, transform.localPosition.z);
		OriginalAttackRange = AttackRange;
		OriginalAttackFactor = AttackFactor;
		// make badguys smaller
		var animationEven = GetComponentInChildren<AnimationEventHandler>();
		// Shrinks the animated child by 0.85 on each axis for every unit that has one, heroes
		// included. A second Initialize call shrinks it again, to 0.7225.
		if (animationEven != null) {
			animationEven.transform.localScale = new Vector3(animationEven.transform.localScale.x * 0.85f, animationEven.transform.localScale.y * 0.85f, animationEven.transform.localScale.z * 0.85f);
		}
	}

	/// <summary>
	/// Only raises the event, with zero damage; hit points are untouched here.
	/// </summary>
	public void GetHitByProjectile(MyUnit attacker) {
		if (UnitGetHitByProjectile != null) {
			UnitGetHitByProjectile(this, new AttackEventArgs(attacker, this, 0));
		}
	}

	/// <summary>
	/// Expects a MyUnit on the same object. Setting hit points to 0 marks the unit dead before its
	/// cell is cleared and UnitDestroyed is raised with null arguments.
	/// </summary>
	public void KillByTrap() {
		if (GetComponent<MyUnit>().EnableDeadExploded) {
			GetComponent<MyUnit>().TriggerDeathExplode();
		}
		Singleton<GuiController>.Instance.ShowBloodOnGround(this.Cell, 0);
		CurrentHitPoints = 0;
		this.Cell.ClearCellStatus();
		if (UnitDestroyed != null) {
			UnitDestroyed(this, null);
		}
	}

	/// <summary>
	/// Passive units and units without a cell get an empty list. Otherwise the Hexagon on the
	/// current cell computes the range, and Distinct removes repeated cells.
	/// </summary>
	public virtual List<Cell> FetchAttackRangeCells() {
		List<Cell> cells = new List<Cell>();
		if (Cell == null) {
			return cells;
		}
		if (attackType == AttackType.Passive) {
			return cells;
		}
		cells = Cell.GetComponent<Hexagon>().GetAttackcRangeCells(Singleton<GuiController>.Instance.CellGrid.Cells, this);
		return cells.Distinct().ToList();
	}

	// handle unit double click, show heroes information, if click on enemy, trigger attack
	public virtual void OnMouseDown() {
		if (EventSystem.current.IsPointerOverGameObject()) {
			// Uity bug, passby UI on mouse down, trigger 3d object down even
			return;
		}
		// The move cursor is used over any hero outside force-attack mode, and over the current
		// player's own unit in any mode.
		if ((this.GetComponent<Hero>() && !Singleton<InputManager>.Instance.ForceAttackMode) ||
		    (Singleton<GuiController>.Instance.FetchCurrentPlayerUnit() != null && this.GetComponent<Hero>() == Singleton<GuiController>.Instance.FetchCurrentPlayerUnit().GetComponent<Hero>())) {
			Singleton<CursorManager>.Instance.SetMoveCursor();
		}

		ClickOnUnit();
	}

	public void ClickOnUnit() {
		// The event goes out before the HUD is reset, so handlers run while the attack panel and
		// pushback arrow are still shown.
		if (UnitClicked != null)
			UnitClicked(this, new EventArgs());

		Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().HideAttackInfoPanel();
		Singleton<GuiController>.Instance.HidePushbackArrow();

		// The camera follows player units and dead units; clicking a live non-player only hides
		// the hero and magic panels.
		if (gameObject.tag == "Player" || IsDead) {
			Singleton<GuiController>.Instance.SetCameraTarget(gameObject);
		} else {
			Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().HideHeroInfoPanel();
			Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().HideHeroBuff();
			Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().HideMagicPanels();
		}
	}

	void UpdateBuffDispaly() {
		Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().DisplayBuffPanel(gameObject.GetComponent<Unit>());
	}

	/// <summary>
	/// Highlights the cell and raises UnitHighlighted for every unit, dead ones included. Live
	/// non-heroes then get attack previews from the selected hero, and enemies also get range
	/// previews.
	/// </summary>
	public virtual void OnMouseEnter() {
		// when not in attack mode, highlight enemy attack range
		if (!Singleton<InputManager>.Instance.ForceAttackMode) {
			if (gameObject.tag == "Enemy") {
				DisplayEnemyAttackPrediction(this);
			}
		}
		if (Cell != null) {
			var myCell = Cell.GetComponent<MyHexagon>();
			if (myCell != null) {
				myCell.MarkAsHighlighted();
			}
		}
		if (UnitHighlighted != null) {
			UnitHighlighted(this, new EventArgs());
		}
		// Dead units stop here, so they get no cursor change or damage preview.
		if (IsDead)
			return;
		if (GetComponent<Hero>() != null && !Singleton<InputManager>.Instance.ForceAttackMode ||
		    (Singleton<GuiController>.Instance.FetchCurrentPlayerUnit() != null && this.GetComponent<Hero>() == Singleton<GuiController>.Instance.FetchCurrentPlayerUnit().GetComponent<Hero>())) {
			Singleton<CursorManager>.Instance.SetMoveCursor();
		} else {
			// first loop through all hero unit to check if there is any attackable source unit.
			for (int i = 0; i < Singleton<GuiController>.Instance.Heros.Count; i++) {
				var h = Singleton<GuiController>.Instance.FetchCurrentPlayerUnit();
				if (h == null) {
					continue;
				}
				if (!(h.UnitState is UnitStateMarkedAsSelected))
					continue;
				if (h.IsUnitAttackable(this, h.Cell)) {
					// Adjacent targets get the melee cursor and others the aim cursor, both only
					// in force-attack mode. Wizards preview splash and push numbers, and other
					// attackers preview single-target damage.
					if (h.Cell.GetDistance(Cell) == 1) {
						if (Singleton<InputManager>.Instance.ForceAttackMode) {
							Singleton<CursorManager>.Instance.SetMeleeCursor();
							if (h is Wizard) {
								DisplayMageAttackPrediction(h);
							} else {
								DisplayPredictionDamage(h);
							}
						}
					} else {
						if (Singleton<InputManager>.Instance.ForceAttackMode) {
							Singleton<CursorManager>.Instance.SetAimCursor();
							if (h is Wizard) {
								DisplayMageAttackPrediction(h);
							} else {
								DisplayPredictionDamage(h);
							}
						}
					}
					Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().DisplayAttackInfoPanel(h, this);
					break;
				}
				// A selected hero that cannot reach this unit gets the aim-stop cursor.
				if (Singleton<InputManager>.Instance.ForceAttackMode) {
					Singleton<CursorManager>.Instance.SetAimStopCursor();
				}
				break;
			}

			// if it is enemy unit
			if (gameObject.GetComponent<Hero>() == null) {
				// display the attack range of enemy unit
				if (!Singleton<InputManager>.Instance.ForceAttackMode) {
					List<Cell> attackRangeCells = FetchAttackRangeCells();
					Singleton<GuiController>.Instance.DisplayEnemyAttackRange(this, attackRangeCells, true);
				}
			}
		}

	}

	public virtual void OnMouseExit() {
		if (UnitDehighlighted != null)
			UnitDehighlighted(this, new EventArgs());

		if (Cell != null) {
			var myCell = Cell.GetComponent<MyHexagon>();
			if (myCell != null) {
				myCell.UnMark();
			}
		}
		// Heroes keep their panels and cursor; only non-heroes clear the attack info, cursor image
		// and bezier line.
		if (!(this is Hero)) {
			Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().HideAttackInfoPanel();
			Singleton<CursorManager>.Instance.HideImageCursor();

			if (BezierGo != null) {
				Singleton<GuiController>.Instance.HideBezierLine(BezierGo);
			}
		}
	}

	public void SetState(UnitState state) {
		// The current state performs the change, so UnitState must already exist (set in
		// Initialize).
		UnitState.MakeTransition(state);
	}

	public virtual void OnTurnStart() {
		// Points and factors are reset from the totals first, and then each buff's Apply runs
		// against the reset values.
		this.MovementPoints = TotalMovementPoints;
		this.ActionPoints = TotalActionPoints;
		this.AttackFactor = TotalAttackFactor;
		this.DefenceFactor = TotalDefenceFactor;
		// hero has buffers
		if (Buffs != null && Buffs.Count > 0) {
			Buffs.ForEach(b => b.Apply(this));
		}

		// Buffs at Duration 0 are undone and removed after the apply pass, and the rest count
		// down. For example, a buff added with Duration 2 is applied at three turn starts (2 → 1,
		// 1 → 0, then 0) and undone at the third.
		if (Buffs != null && Buffs.Count > 0) {
			Buffs.FindAll(b => b.Duration == 0).ForEach(b => b.Undo(this));
			Buffs.RemoveAll(b => b.Duration == 0);
			Buffs.ForEach(b => b.Duration--);
		}

		SetState(new UnitStateMarkedAsFriendly(this));
	}

	public virtual void OnTurnEnd() {
		// Paths were computed from positions that change during other turns, so they are dropped
		// here.
		cachedPaths = null;
		SetState(new UnitStateNormal(this));
		if (gameObject.tag == "Enemy")
			ShowActionIntensionIndicatorNextTurn();
	}


	protected virtual void OnDestroyed() {
		MarkAsDestroyed();
	}

	public virtual void OnUnitSelected() {
		// The state changes before the event, so handlers see the new state.
		SetState(new UnitStateMarkedAsSelected(this));
		if (UnitSelected != null)
			UnitSelected(this, new EventArgs());
	}

	public virtual void OnUnitDeselected() {
		SetState(new UnitStateMarkedAsFriendly(this));
		if (UnitDeselected != null)
			UnitDeselected(this, new EventArgs());
	}

	/// <summary>
	/// The base rule is adjacency only: a distance of 0 or 1 from sourceCell counts as attackable.
	/// The AI flag is not read here.
	/// </summary>
	public virtual bool IsUnitAttackable(Unit other, Cell sourceCell, bool isNaiveAI = false) {
		var otherUnit = sourceCell.GetComponentInParent<Unit>();
		if (sourceCell.GetDistance(other.Cell) <= 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Does not change the defender's hit points. It checks the guards in order (moving, passive,
	/// no action points, dead, out of reach), then points the camera, records Defender, turns to
	/// face the target, spends one action point and ends movement.
	/// </summary>
	public virtual void DealDamage(Unit defender) {
		// do nothing when unit is moving
		if (isMoving) {
			return;
		}
		if (attackType == AttackType.Passive) {
			return;
		}
		if (ActionPoints == 0) {
			return;
		}
		if (IsDead) {
			return;
		}
		if (!IsUnitAttackable(defender, this.Cell)) {
			return;
		}
		Singleton<GuiController>.Instance.SetCameraTarget(defender.gameObject);
		this.Defender = defender;
		MarkAsAttacking(defender);
		var tmpRotation = gameObject.transform.rotation;

		Tower towerOnSelfCell = GetComponent<Tower>();
		// Towers do not turn. A tower that is also a HumaoidEnemy turns only its animated child,
		// and Slerp with t = 1 gives the target rotation directly.
		if (towerOnSelfCell == null) {
			LookAt(defender.transform);
		}else {
			HumaoidEnemy humanEnemy = GetComponent<HumaoidEnemy>();
			if (humanEnemy != null) {
				AnimationEventHandler anim = GetComponentInChildren<AnimationEventHandler>();
				if(anim != null) {
					var a = new Vector3(defender.transform.localPosition.x, (transform.localPosition.y), defender.transform.localPosition.z) - (transform.position);
					a.y = 0;
					Quaternion newRotation = Quaternion.LookRotation(a);
					anim.gameObject.transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 1f);
				}
			}
		}
		ActionPoints--;
		// FinishMove sets MovementPoints to 0, so after an attack the unit cannot move again this
		// turn.
		FinishMove();
		var destructible = defender.GetComponent<DestroyIt.Destructible>();
		if (defender != null && destructible == null) {
			// For targets without a Destructible, this repeats the finished-state marking
			// FinishMove already did when the action points reach 0.
			if (ActionPoints == 0) {
				SetState(new UnitStateMarkedAsFinished(this));
				MovementPoints = 0;
			}
		}
	}

	public virtual void PrepareAttack(MyUnit targetUnit) {
	}

	/// <summary>
	/// used by tutorial level to move targeting unit away by certain distance
	/// </summary>
	/// <param name="cell"></param>
	/// <param name="dist"></param>
	public virtual void PushAway(Cell cell, int dist = 1) {
		if (cell == null) {
			return;
		}
		// Hostage cannot be pushbacked
		if (GetComponent<Hostage>() != null) {
			return;
		}
		isPushBack = true;
		// these have to be a static value instead of destination
		Cell oriDestinationCell = null;
		Cell twoRangedestinationCell = null;
		Cell threeRangedestinationCell = null;
		Cell destinationCell = null;
		if (dist == 1) {
			destinationCell = GetPushBackDestinationCell(cell, 1);
		} else if (dist == 2) {
			oriDestinationCell = GetPushBackDestinationCell(cell, 1);
			twoRangedestinationCell = GetPushBackDestinationCell(cell, 2);
			if (oriDestinationCell.IsTaken || IsBoundaryCell(oriDestinationCell)) {
				destinationCell = oriDestinationCell;
			} else {
				destinationCell = twoRangedestinationCell;
			}
		} else if (dist == 3) {
			oriDestinationCell = GetPushBackDestinationCell(cell, 1);
			twoRangedestinationCell = GetPushBackDestinationCell(cell, 2);
			threeRangedestinationCell = GetPushBackDestinationCell(cell, 3);
			if (oriDestinationCell.IsTaken || IsBoundaryCell(oriDestinationCell)) {
				destinationCell = oriDestinationCell;
			} else if (twoRangedestinationCell.IsTaken || IsBoundaryCell(twoRangedestinationCell)) {
				destinationCell = twoRangedestinationCell;
			} else {
				destinationCell = threeRangedestinationCell;
			}
		}
		// A collision costs this unit 1 HP. A Destructible in the way takes 200 damage, and its
		// cell is cleared first if it had 200 HP or less. A unit in the way defends against 1
		// damage, which its luck points may absorb.
		if (destinationCell.IsTaken || DoBlockByHighTile(destinationCell)) {
			RunBlockAnimation();
			CurrentHitPoints -= 1;
			var unit = GetComponent<MyUnit>();
			if (unit != null) {
				unit.UpdateStatus(0);
			}
			// A push that kills runs the die animation and the trap kill, then frees both cells.
			if (IsDead) {
				TriggerAnimation("Die");
				KillByTrap();
				if (this.Cell != null) {
					this.Cell.ClearCellStatus();
					destinationCell.ClearCellStatus();
				}
			}
			if (destinationCell.UnitOnCell != null) {
				var bomb = destinationCell.UnitOnCell.GetComponent<ExplosionBarrel>();
				Destructible dest = destinationCell.UnitOnCell.GetComponent<Destructible>();
				MyUnit myUnit = destinationCell.UnitOnCell.GetComponent<MyUnit>();
				if (dest != null) {
					if (dest.currentHitPoints <= 200) {
						destinationCell.ClearCellStatus();
					}
					dest.ApplyDamage(200);
					Singleton<GuiController>.Instance.ShowDestroyObstacleEffect(dest.transform.position);
					ExplosionObstacle eo = dest.GetComponent<ExplosionObstacle>();
					if (eo != null) {
						eo.UpdateHpBar(dest.currentHitPoints, dest.totalHitPoints);
					}
				} else if (myUnit != null) {
					myUnit.Defend(this, 1);
					if (myUnit.IsDead) {
						myUnit.TriggerAnimation("Die");
						myUnit.KillByTrap();
					} else {
						myUnit.RunBlockAnimation();
					}
				}
			}
		}
		RunBlockAnimation();
		// When the chosen cell is taken, the push falls back one ring (3 → 2, 2 → 1). A ring-1
		// destination, or any destination with dist 1, stays as it is, and the move below is
		// skipped.
		if (destinationCell.IsTaken) {
			if (dist > 1) {
				if (dist == 2) {
					destinationCell = oriDestinationCell;
				} else if (dist == 3) {
					if (destinationCell == threeRangedestinationCell) {
						destinationCell = twoRangedestinationCell;
					} else if (destinationCell == twoRangedestinationCell) {
						destinationCell = oriDestinationCell;
					}
				}
			}
		}
		if (!destinationCell.IsTaken && !DoBlockByHighTile(destinationCell)) {
			// Units whose name contains Boss are not pushed onto lava. This line also expects a
			// MyUnit on the object.
			if (destinationCell.cellType == ELVABEX.CellType.OnLava && GetComponent<MyUnit>().UnitName.Contains("Boss")) {
				return;
			}
			List<Cell> shortestPath = FindPath(Singleton<GuiController>.Instance.CellGrid.Cells, destinationCell);
			// Points are topped up so Move's deduction of the path's cost does not go below zero. An
			// ExplosionBarrel is always topped up.
			if (tag.Contains("ExplosionBarrel") || MovementPoints < shortestPath.Sum(c => c.MovementCost)) {
				MovementPoints += shortestPath.Sum(c => c.MovementCost);
			}
			isPushBack = true;
			// A non-zero MovementSpeed makes Move animate and deduct the path cost.
			// OnDoPathComplete then copies this 3 into Speed.
			MovementSpeed = 3f;
			if (!destinationCell.IsTaken) {
				// The push flag lets Move relocate a unit that died in the collision.
				Move(destinationCell, shortestPath, true);
			}
		}
	}

	// handle low tile and high tile cases:
	// 1. by default, low tile will push target into high tile.
	// 2. Do block the target if target's cell is high tile.
	// 3. Normal cases, do block


	/// <summary>
	///  to do pushback blocking with Low or High tiles
	/// </summary>
	/// <param name="finalDestinationCell"></param>
	/// <returns></returns>
	private bool DoBlockByHighTile(Cell finalDestinationCell) {
		if (this.Cell == null) {
			return false;
		}
		if (finalDestinationCell == null) {
			return false;
		}

		if (this.Cell.PosType == CellPosType.Normal && finalDestinationCell.PosType == CellPosType.High) {
			return true;
		} else if (this.Cell.PosType == CellPosType.Low && finalDestinationCell.PosType == CellPosType.Normal) {
			return true;
		} else if (this.Cell.PosType == CellPosType.Low && finalDestinationCell.PosType == CellPosType.High) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// used by tutorial level to move targeting unit away by certain distance
	/// </summary>
	/// <param name="attacker"></param>
	/// <param name="dist"></param>
	public virtual void PushAway(Unit attacker, int dist = 1) {
		if (attacker == null) {
			return;
		}
		// Hostage cannot be pushbacked
		if (GetComponent<Hostage>() != null) {
			return;
		}
		isPushBack = true;
		// these have to be a static value instead of destination
		Cell oriDestinationCell = null;
		Cell twoRangedestinationCell = null;
		Cell threeRangedestinationCell = null;
		Cell destinationCell = null;
		if (dist == 1) {
			destinationCell = GetPushBackDestinationCell(attacker, 1);
		} else if (dist == 2) {
			oriDestinationCell = GetPushBackDestinationCell(attacker, 1);
			twoRangedestinationCell = GetPushBackDestinationCell(attacker, 2);
			if (oriDestinationCell.IsTaken || IsBoundaryCell(oriDestinationCell)) {
				destinationCell = oriDestinationCell;
			} else {
				destinationCell = twoRangedestinationCell;
			}
		} else if (dist == 3) {
			oriDestinationCell = GetPushBackDestinationCell(attacker, 1);
			twoRangedestinationCell = GetPushBackDestinationCell(attacker, 2);
			threeRangedestinationCell = GetPushBackDestinationCell(attacker, 3);
			if (oriDestinationCell.IsTaken || IsBoundaryCell(oriDestinationCell)) {
				destinationCell = oriDestinationCell;
			} else if (twoRangedestinationCell.IsTaken || IsBoundaryCell(twoRangedestinationCell)) {
				destinationCell = twoRangedestinationCell;
			} else {
				destinationCell = threeRangedestinationCell;
			}
		}
		var oriHp = CurrentHitPoints;
		// Records an ExplosiveSoldier killed by this push. The blast is resolved only after the
		// move, so it uses the final board.
		bool doExplode = false;
		Cell explodeCell = null;
		if (destinationCell.IsTaken || DoBlockByHighTile(destinationCell)) {
			CurrentHitPoints -= 1;
			CurrentHitPoints = Mathf.Max(0, CurrentHitPoints);
			Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0} (Push)", 1), Constant.NORMAL_FLOATING_TEXT_COLOR, this, 1.0f);
			if (CurrentHitPoints <= 0) {
				TriggerAnimation("Die");
				isDestroyed = true;
				if (UnitDestroyed != null)
					UnitDestroyed(this, new AttackEventArgs(attacker, this, 1));
				OnDestroyed();
				if (GetComponent<ExplosiveSoldier>() != null) {
					doExplode = true;
					explodeCell = destinationCell;
				}
			}
			RunBlockAnimation();
			if (destinationCell.UnitOnCell != null) {
				var bomb = destinationCell.UnitOnCell.GetComponent<ExplosionBarrel>();
				Destructible dest = destinationCell.UnitOnCell.GetComponent<Destructible>();
				MyUnit myUnit = destinationCell.UnitOnCell.GetComponent<MyUnit>();
				if (dest != null) {
					if (dest.currentHitPoints <= 200) {
						destinationCell.ClearCellStatus();
					}
					if (dest.gameObject.tag.Contains("ExplosionBarrel")) {
						Singleton<GuiController>.Instance.ShowOilOnGround(dest.GetComponent<Unit>());
					}
					dest.ApplyDamage(200);
					Singleton<GuiController>.Instance.ShowDestroyObstacleEffect(dest.transform.position);
					ExplosionObstacle eo = dest.GetComponent<ExplosionObstacle>();
					if (eo != null) {
						eo.UpdateHpBar(dest.currentHitPoints, dest.totalHitPoints);
					}
				} else if (myUnit != null) {
					myUnit.CurrentHitPoints -= 1;
					myUnit.CurrentHitPoints = Mathf.Max(0, myUnit.CurrentHitPoints);
					Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0} (Push)", 1), Constant.NORMAL_FLOATING_TEXT_COLOR, myUnit, 1.0f);
					if (myUnit.CurrentHitPoints <= 0) {
						myUnit.TriggerAnimation("Die");
						myUnit.KillByTrap();
						if (myUnit.GetComponent<ExplosiveSoldier>() != null) {
							doExplode = true;
							explodeCell = myUnit.Cell;
						}
					} else {
						myUnit.RunBlockAnimation();
					}
					if (myUnit.IsDead) {
						if (myUnit.GetComponent<ExplosiveSoldier>() != null) {
							doExplode = true;
							explodeCell = myUnit.Cell;
						}
					}
				}
			}
		}
		RunBlockAnimation();
		if (destinationCell.IsTaken) {
			if (dist > 1) {
				if (dist == 2) {
					destinationCell = oriDestinationCell;
				} else if (dist == 3) {
					if (destinationCell == threeRangedestinationCell) {
						destinationCell = twoRangedestinationCell;
					} else if (destinationCell == twoRangedestinationCell) {
						destinationCell = oriDestinationCell;
					}
				}
			}
		}
		if (!destinationCell.IsTaken && !DoBlockByHighTile(destinationCell)) {
			if (destinationCell.cellType == ELVABEX.CellType.OnLava && GetComponent<MyUnit>().UnitName.Contains("Boss")) {
				return;
			}
			List<Cell> shortestPath = FindPath(Singleton<GuiController>.Instance.CellGrid.Cells, destinationCell);
			// Unlike the cell overload, this always adds the path cost, so the deduction in Move
			// leaves MovementPoints as they were.
			MovementPoints += shortestPath.Sum(c => c.MovementCost);
			isPushBack = true;
			MovementSpeed = 3f;
			if (!destinationCell.IsTaken) {
				Move(destinationCell, shortestPath, true);
			}
		}

		// Every live unit next to the blast cell is hit through Defend with 1000 damage from this
		// unit. The luck shield still applies first, so a target whose luck points stay above zero
		// takes no health damage.
		if (doExplode && explodeCell != null) {
			var neighbours = explodeCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells);
			foreach (var c in neighbours) {
				if (c.UnitOnCell != null) {
					var u = c.UnitOnCell.GetComponent<Unit>();
					if (u != null) {
						if (!u.IsDead) {
							u.Defend(this, 1000);
						}
					}
				}
			}

		}
	}


	// calculate the cell to get the longest distance between target unit and self
	public Cell GetPushBackDestinationCell(Cell cell, int dist = 1) {
		if (cell == null) {
			return null;
		}
		if (this.Cell == null) {
			return null;
		}
		List<Cell> surroundCells = new List<Cell>();
		CellGrid cellGrid = Singleton<GuiController>.Instance.CellGrid;
		surroundCells = this.Cell.GetNeighbours(cellGrid.Cells, dist);
		Cell finalCell = this.Cell;
		float longestDist = 0;
		foreach (var c in surroundCells) {
			var d = Vector3.Distance(cell.transform.position, c.transform.position);
			if (longestDist < d) {
				longestDist = d;
				finalCell = c;
			}
		}
		return finalCell;
	}

	/// <summary>
	/// Same search measured from the attacker's cell, which must therefore be set.
	/// </summary>
	public Cell GetPushBackDestinationCell(Unit attacker, int dist = 1) {
		if (attacker == null) {
			return null;
		}
		if (this.Cell == null) {
			return null;
		}
		List<Cell> surroundCells = new List<Cell>();
		CellGrid cellGrid = Singleton<GuiController>.Instance.CellGrid;
		surroundCells = this.Cell.GetNeighbours(cellGrid.Cells, dist);
		Cell finalCell = this.Cell;
		float longestDist = 0;
		foreach (var c in surroundCells) {
			var d = Vector3.Distance(attacker.Cell.transform.position, c.transform.position);
			if (longestDist < d) {
				longestDist = d;
				finalCell = c;
			}
		}
		return finalCell;
	}

	/// <summary>
	/// calculate the cell to get the longest distance between target unit and self
	/// </summary>
	/// <param name="attacker"></param>
	/// <param name="dist"></param>
	/// <returns></returns>
	private int CaculateMaxDist(Unit attacker, int dist) {
		int finalDist = dist;
		if (attacker == null || dist == 0) {
			finalDist = 0;
		}
		List<Cell> surroundCells = new List<Cell>();
		CellGrid cellGrid = Singleton<GuiController>.Instance.CellGrid;
		if (dist == 1) {
			finalDist = 1;
		} else if (dist == 2) {
			surroundCells = this.Cell.GetNeighbours(cellGrid.Cells, 1);
			foreach (var c in surroundCells) {
				if (IsBoundaryCell(c)) {
					finalDist = 1;
					break;
				}
			}
		} else if (dist == 3) {
			bool found = false;
			surroundCells = this.Cell.GetNeighbours(cellGrid.Cells, 1);
			foreach (var c in surroundCells) {
				if (IsBoundaryCell(c)) {
					finalDist = 1;
					found = true;
					break;
				}
			}
			if (!found) {
				surroundCells = this.Cell.GetNeighbours(cellGrid.Cells, 2);
				foreach (var c in surroundCells) {
					if (IsBoundaryCell(c)) {
						finalDist = 2;
						found = true;
						break;
					}
				}
			}
		}

		return finalDist;
	}

	/// <summary>
	/// tell if a cell is boundary case,e.g. the surroundders is less than 6
	/// </summary>
	/// <param name="cell"></param>
	/// <returns></returns>
	private bool IsBoundaryCell(Cell cell) {
		if (cell == null) {
			return false;
		}
		List<Cell> neighbours = new List<Cell>();
		CellGrid cellGrid = Singleton<GuiController>.Instance.CellGrid;
		neighbours = cell.GetNeighbours(cellGrid.Cells);
		if (neighbours == null) {
			return false;
		}
		if (neighbours.Count < 6) {
			return true;
		} else {
			return false;
		}

	}
	/// <summary>
	/// Creates a standalone object with a LineRenderer 0.1 wide between the two points and keeps it
	/// in myLine until DestroyLine runs.
	/// </summary>
	private void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 10.0f) {
		myLine = new GameObject();
		myLine.transform.position = start;
		myLine.AddComponent<LineRenderer>();
		LineRenderer lr = myLine.GetComponent<LineRenderer>();
		lr.material = new Material(Shader.Find("ELVABEX/Materials/LineMaterial"));
		lr.startColor = color;
		lr.endColor = color;
		lr.startWidth = 0.1f;
		lr.endWidth = 0.1f;
		lr.SetPosition(0, start);
		lr.SetPosition(1, end);

	}

	private void DestroyLine() {
		if (myLine == null) {
			return;
		}
		GameObject.Destroy(myLine, 0.0f);
	}

	/// <summary>
	/// The direction is flattened to the horizontal plane. Slerp's t is clamped to 1, so the turn
	/// happens in a single step. The unit's range display is then refreshed from its new facing.
	/// </summary>
	public void LookAt(Transform targetTransform) {
		var a = new Vector3(targetTransform.localPosition.x, (transform.localPosition.y), targetTransform.localPosition.z) - (transform.position);
		a.y = 0;
		Quaternion newRotation = Quaternion.LookRotation(a);
		transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 2f);

		List<Cell> attackRangeCells = FetchAttackRangeCells();
		Singleton<GuiController>.Instance.DisplayEnemyAttackRange(this, attackRangeCells, true);
	}

	/// <summary>
	/// Works in two stages. Luck damage is taken from LuckHitPoints first, and while the shield
	/// stays above zero the hit is blocked with no health loss. Only when it breaks is the shield
	/// refilled and the health damage applied. For example, with luck 4 of a total of 10 and luck
	/// damage 6, luck goes to −2 and is refilled to 8. Then damage 5 against defence 2 gives 3, and
	/// a unit with 2 HP loses 2 and dies.
	/// </summary>
	public virtual void Defend(Unit attacker, int damage) {
		if (attacker == null) {
			return;
		}

		PreviousHitPoints = CurrentHitPoints;
		PreviousLuckHitPoints = LuckHitPoints;


		Attacker = attacker;
		LuckDamage = GetChanceToHit(attacker.Cell);
		LuckHitPoints -= LuckDamage;
		if (LuckHitPoints > 0) {
			IsBlock = true;
			// if it is not luck attacked, return
			return;
		} else {
			IsBlock = false;
			// The overflow carries into the refill: 10 + (−2) = 8. An adjacent hit deals 100 luck
			// damage, so the sum is often negative.
			LuckHitPoints = TotalLuckHitPoints + LuckHitPoints;
			if (LuckHitPoints < 0) {
				// A refill that is still negative falls back to the total modulo 10: 10 gives 0
				// and 13 gives 3.
				LuckHitPoints = TotalLuckHitPoints % 10;
			}
		}
		MarkAsDefending(attacker);
		HealthDamage = damage;
		Hero atk = attacker as Hero;
		// Relic focus is used up on this hit and sets this unit's DefenceFactor to 0 until
		// OnTurnStart restores it from the total.
		if (atk != null && atk.isRelicFocus) {
			atk.isRelicFocus = false;
			DefenceFactor = 0;
		}
		if (DefenceFactor >= HealthDamage) {
			HealthDamage = 0;
		} else {
			HealthDamage -= DefenceFactor;
		}
		var oldHp = CurrentHitPoints;
		// Damage is capped at the remaining hit points, so the floating text shows the HP actually
		// lost. The event still carries the raw damage.
		var realDamage = Mathf.Min(HealthDamage, CurrentHitPoints);
		CurrentHitPoints -= realDamage;
		CurrentHitPoints = Mathf.Max(0, CurrentHitPoints);
		Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0}", realDamage), Constant.NORMAL_FLOATING_TEXT_COLOR, this, 0.75f);
		if (UnitAttacked != null) {
			UnitAttacked(this, new AttackEventArgs(attacker, this, damage));
		}

		//if currentHitPoints <= 0 then the unt is dead.
		if (CurrentHitPoints <= 0) {
			// The die animation runs before UnitDestroyed and OnDestroyed, so the unit's cell is
			// already cleared when handlers run.
			TriggerAnimation("Die");
			isDestroyed = true;
			if (UnitDestroyed != null)
				UnitDestroyed(this, new AttackEventArgs(attacker, this, damage));
			OnDestroyed();
		}
	}

	/// <summary>
	/// Needs Attacker, which Defend sets. Adjacent attackers deal half damage, rounded down, and
	/// the result is at least 1: 5 becomes 2, and 1 becomes 0 and then 1.
	/// </summary>
	public int GetDamage(int damage) {
		int finalDamage = damage;
		if (Attacker.Cell.GetDistance(this.Cell) == 1) {
			finalDamage = damage / 2;
		}
		if (finalDamage <= 0) {
			finalDamage = 1;
		}
		return finalDamage;
	}

	/// <summary>
	/// An adjacent attacker always deals 100. Otherwise the attacker's LuckAttackFactor is scaled
	/// by the hit angle and rounded, so factor 6 at 0.85 gives 5.1 → 5. Math.Round here rounds
	/// halves to even, so 2.5 gives 2. The attacker is the unit on the cell, else the current
	/// player unit, else there is none and the result is 0.
	/// </summary>
	public int GetChanceToHit(Cell attackerCell) {
		if (attackerCell == null) {
			return 0;
		}
		if (attackerCell.GetDistance(this.Cell) == 1) {
			return 100;
		}
		LuckHitPercentage = GetHitPercentageByAngel(attackerCell.transform.position);
		Unit attackUnit = null;
		if (attackerCell.UnitOnCell != null) {
			attackUnit = attackerCell.UnitOnCell.GetComponent<Unit>();
		}
		if (attackUnit == null) {
			attackUnit = Singleton<GuiController>.Instance.FetchCurrentPlayerUnit();
		}
		if (attackUnit == null) {
			return 0;
		}
		return (int)Math.Round(attackUnit.LuckAttackFactor * LuckHitPercentage, 0);
	}

	float GetHitPercentageByDistance(Unit attacker) {
		return 1;
	}

	// get the degree from enemy to this unit
	float GetHitPercentageByAngel(Vector3 pos) {
		// The vector runs from the attacker to this unit. An attacker straight behind gives an
		// angle of 0 and a multiplier of 1.0, one side-on gives 90° and 0.85, and one straight in
		// front gives 180° and 0.7.
		Vector3 from = transform.position - pos;
		Vector3 pforward = transform.forward;
		var angel = Math.Abs(Vector3.SignedAngle(from, pforward, Vector3.up));
		return ((180 - angel) / 180.0f) * 0.3f + 0.7f;
	}

	public virtual void Move(Cell destinationCell, List<Cell> path, bool doPushAway = false) {
		// Unity's overloaded equality makes a destroyed component compare equal to null, so this
		// catches a unit removed mid-sequence.
		if (this == null) {
			return;
		}
		if (destinationCell == null) {
			return;
		}
		if (isMoving) {
			return;
		}
		if (IsDead && !doPushAway) {
			return;
		}
		// Occupancy moves at once, before any animation, so other code sees the unit on its new
		// cell while it is still walking. The cost is the sum of MovementCost over every cell in
		// the path.
		int totalCost = path.Sum(h => h.MovementCost);
		var sourceCell = this.Cell;
		this.Cell.IsTaken = false;
		this.Cell.UnitOnCell = null;
		destinationCell.IsTaken = true;
		destinationCell.UnitOnCell = gameObject;
		this.Cell = destinationCell;
		if (MovementSpeed > 0) {
			MovementPoints -= totalCost;
			MovementAnimation(path);
		} else {
			transform.position = this.Cell.transform.position;
		}

		// Raised right after the move starts, not when the tween ends.
		if (UnitMoved != null) {
			UnitMoved(this, new MovementEventArgs(sourceCell, destinationCell, path));
		}
	}


	/// <summary>
	/// Movement ends, but the unit is marked finished only if it also has no action points left.
	/// </summary>
	public void FinishMove() {
		MovementPoints = 0; 
		if (ActionPoints == 0) {
			SetState(new UnitStateMarkedAsFinished(this));
		}
	}

	public virtual void FinishAction() {
		// Each call spends one action point, and the finished state is set only when the count
		// reaches exactly 0.
		ActionPoints--;
		if (ActionPoints == 0) {
			SetState(new UnitStateMarkedAsFinished(this));
		}
	}

	protected virtual void MovementAnimation(List<Cell> p) {
		// Restores normal time before the move, so a slowed time scale cannot stretch the tween.
		ResetGameSpeed();
		Singleton<GuiController>.Instance.ResetFieldOfView();
		isMoving = true;
		path = p;
		// Reverse changes the caller's list itself. When FindPath returned a cached path, the
		// entry in cachedPaths is reversed too.
		path.Reverse();
		pathAfterSample = new List<Vector3>();
		Vector3 offset = new Vector3(0, 2.5f, 0);
		if (path != null && path.Count > 0) {
			foreach (var cell in path) {
				pathAfterSample.Add(cell.transform.position + offset);
			}
		}
		if (pathAfterSample != null && pathAfterSample.Count > 0) {
			Singleton<GuiController>.Instance.SetCameraTarget(gameObject);
			MoveByPath(pathAfterSample);
		}
	}
	/// <summary>
	/// Duration is the point count divided by speed, and tweens run in fixed update. A single-point
	/// pushback lasts 1 / 1.5 ≈ 0.67 s with an ease-out. Any other path is linear at Speed, so four
	/// points at Speed 3 take about 1.33 s.
	/// </summary>
	private void MoveByPath(List<Vector3> pathSample) {
		if (pathSample != null && pathSample.Count > 0) {
			PathType pathType = PathType.CatmullRom;

			if (this == null || gameObject == null) {
				return;
			}
			if (isPushBack && pathSample.Count == 1) {
				transform.DOPath(pathSample.ToArray(), 1 / pushBackSpeed * pathSample.Count, pathType, PathMode.Ignore, 10).SetLookAt(1f).SetEase(Ease.OutQuad).OnComplete(() => {
					OnDoPathComplete();
				}).SetUpdate(UpdateType.Fixed);
			} else {
				transform.DOPath(pathSample.ToArray(), 1 / Speed * pathSample.Count, pathType, PathMode.Full3D, 10).SetLookAt(0).SetEase(Ease.Linear).OnComplete(() => {
					OnDoPathComplete();
				}).SetUpdate(UpdateType.Fixed);
			}
		}
	}
	/// <summary>
	/// Runs when the tween ends. It clears the moving and pushback flags, returns a hero's grid to
	/// the unit-selected state, redraws a live enemy's range and levels pitch and roll. It also
	/// freezes ExplosionUnits for good, copies MovementSpeed into Speed and plays idle if the unit
	/// is alive.
	/// </summary>
	private void OnDoPathComplete() {
		isMoving = false;
		isPushBack = false;
		if (this is Hero) {
			Singleton<GuiController>.Instance.CellGrid.CellGridState = new CellGridStateUnitSelected(Singleton<GuiController>.Instance.CellGrid, this);
		} else {
			// display enemy attack range once enemy unit dealing hald way
			if (IsDead == false && CurrentHitPoints > 0) {
				var attackRangeCells = FetchAttackRangeCells();
				Singleton<GuiController>.Instance.DisplayEnemyAttackRange(this, attackRangeCells, true);
			}
		}
		transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
		if (GetComponent<ExplosionUnit>() != null) {
			TotalMovementPoints = 0;
			MovementSpeed = 0;
			MovementPoints = 0;
		}
		Speed = MovementSpeed;

		if (IsDead == false) {
			TriggerAnimation("Idle");
		}
		// resuresh pos if the unit is on low tile
		if (this.Cell.PosType == CellPosType.Low) {
			// Tween targets use cell positions, so units that end on low tiles are nudged by the
			// low-tile offset afterwards.
			gameObject.transform.position += ELVABEX.Constant.LOW_TILE_OFFSET;
		}
	}

	/// <summary>
	/// shows a skull that the player can see, that explains what this unit does next turn (aggro or attack)
	/// </summary>
	protected virtual void ShowActionIntensionIndicatorNextTurn() {
	}

	/// <summary>
	/// This will make sure the game will not stop when an enemy is killed
	/// </summary>
	void ResetGameSpeed() {
		Time.timeScale = 1f * 1f;
		// A time scale of 1 gives the 0.02 s physics step.
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}

	/// <summary>
	/// Measures each later cell's direction from the start against the unit's forward. The path
	/// counts as straight only if every one of these angles is within 1° of the first step's angle.
	/// Paths with fewer than two cells give false.
	/// </summary>
	bool IsStraightPath(List<Cell> path) {
		if (path == null || path.Count < 2) {
			return false;
		}

		Cell start = path[0];
		Cell firstStep = path[1];
		Vector3 from = start.transform.position - firstStep.transform.position;
		Vector3 pforward = transform.forward;
		var startAngel = Math.Abs(Vector3.SignedAngle(from, pforward, Vector3.up));

		for (int i = 2; i < path.Count; i++) {
			Vector3 from1 = start.transform.position - path[i].transform.position;
			pforward = transform.forward;
			var otherAngel = Math.Abs(Vector3.SignedAngle(from1, pforward, Vector3.up));
			if (Mathf.Abs(startAngel - otherAngel) > 1) {
				return false; // since path has been ordered, we can break out of loop early
			}
		}
		return true;
	}

	/// <summary>
	/// show slash animation after 0.5 seconds
	/// so that it won't happen when player attack, for player attack
	/// already has slash animation
	/// </summary>
	/// <returns></returns>
	IEnumerator<float> ShowSlash() {
		// Needs an AnimationEventHandler child; the slash object is only switched on if one is
		// assigned.
		yield return Timing.WaitForSeconds(0.5f);
		var slash = GetComponentInChildren<AnimationEventHandler>().SlashObj;
		if (slash != null) {
			slash.GetComponentInChildren<ParticleSystem>().Play();
			slash.SetActive(true);
		}
	}


	/// <summary>
	/// let the body disapear
	/// </summary>
	/// <returns></returns>
	IEnumerator<float> DisapearBody() {
		// Runs in stages: effects now, the kill counted after 3 s, enemy colliders off after 6 s,
		// hidden after 7 s and destroyed after 8 s. CancelWith in the callers stops it if the
		// object is destroyed first.
		if (!doDispear) {
			Singleton<GuiController>.Instance.ShowBloodAndBoneExplosionEffect(transform.position);
			if (GetComponent<SoulEnemy>() == null) {
				Singleton<GuiController>.Instance.ShowBloodOnGround(this.Cell, 0);
			}
			Singleton<GuiController>.Instance.HideAttackIndicators();
			yield return Timing.WaitForSeconds(3.0f);
			// The kill is counted only after 3 s. The cell was freed at death, so a unit that has
			// come onto it since keeps it.
			Singleton<GuiController>.Instance.NumOfKilledByHit++;
			doDispear = true;
			yield return Timing.WaitForSeconds(3.0f);
			if (gameObject.tag == "Enemy") {
				SetKinematic(true);
			}
			yield return Timing.WaitForSeconds(1.0f);
			if (gameObject != null) {
				gameObject.SetActive(false);
			}
			Destroy(gameObject, 1.0f);
		}
	}

	private void RunIdleAnimation() {
		TriggerAnimation("Idle");
	}
	private void RunGetHitAnimation() {
		TriggerAnimation("GetHit");
	}
	private void RunBlockAnimation() {
		TriggerAnimation("Block");
	}

	/// <summary>
	/// Unity has a bug that, if two gameobjects has Animator and Rigidbody,
	/// when the script try to rotate them, if they have rigidbody, compass got
	/// wrong, looks like render lag. So to bypassing this, we can disable capsule collider on
	/// enemy.
	/// </summary>
	/// <param name="newValue"></param>
	private void SetKinematic(bool newValue) {
		// True disables and false enables the capsule, sphere and box colliders under the animated
		// child. Units without that child are untouched.
		var anim = GetComponentInChildren<AnimationEventHandler>();
		if (anim != null) {
			CapsuleCollider[] c = anim.GetComponentsInChildren<CapsuleCollider>();
			SphereCollider[] s = anim.GetComponentsInChildren<SphereCollider>();
			BoxCollider[] b = anim.GetComponentsInChildren<BoxCollider>();
			if (c != null && c.Length > 0) {
				foreach (CapsuleCollider col in c) {
					col.enabled = !newValue;
				}
			}
			if (s != null && s.Length > 0) {
				foreach (SphereCollider col in s) {
					col.enabled = !newValue;
				}
			}
			if (b != null && b.Length > 0) {
				foreach (BoxCollider col in b) {
					col.enabled = !newValue;
				}
			}
		}
	}

	/// <summary>
	/// An enemy "Die" without NotHumanoidUnit fades its material to grey over 15 s and switches off
	/// the Animator, then returns before any trigger is set. Other units on "Die" also drop to 0
	/// HP, free their cell and start the body removal, then fire the trigger normally. Both die
	/// paths expect a MyUnit and a Cell.
	/// </summary>
	public virtual void TriggerAnimation(string animTriggerName) {
		if (this == null || gameObject == null) {
			return;
		}
		var slime = GetComponent<Slime>();
		var noneHumanMegaUnit = GetComponent<NotHumanoidUnit>(); // mega boss use this
		var hero = GetComponent<Hero>();
		// Attack triggers always queue the delayed slash effect, whether or not the animator has
		// that trigger.
		if (animTriggerName == "Attack01" || animTriggerName == "AttackNoTarget") {
			Timing.RunCoroutine(ShowSlash());
		}

		// this is to prevent noneHumanMegaUnit to dead
		if (noneHumanMegaUnit == null && animTriggerName == "Die" && gameObject.tag == "Enemy") {

			if (m_Material_No_Bump != null) {
				float time = 15f;
				var c = new Color(0.5f, 0.5f, 0.5f, 1f);
				GetComponentInChildren<SkinnedMeshRenderer>().material = m_Material_No_Bump;
				GetComponentInChildren<SkinnedMeshRenderer>().material.DOColor(c, "_Color", time);
				GetComponentInChildren<SkinnedMeshRenderer>().material.DOFloat(0, "_Metallic", time);
				GetComponentInChildren<SkinnedMeshRenderer>().material.DOFloat(0, "_Glossiness", time);
				
				// GetComponentInParent also looks on this object itself, so the unit's own capsule
				// collider can be the one disabled.
				var boss = GetComponentInParent<CapsuleCollider>();
				if (boss != null) {
					boss.enabled = false;
				}
			}
			CurrentHitPoints = 0;
			this.GetComponent<MyUnit>().UpdateStatus(0);
			this.GetComponent<MyUnit>().HideAttackDirectionIndicator();
			// This turns the child colliders back on, which Start had disabled.
			SetKinematic(false);
			GetComponentInChildren<Animator>().enabled = false;
			this.Cell.ClearCellStatus();
			Timing.RunCoroutine(DisapearBody().CancelWith(gameObject));
			return;
		}

		anim = GetComponentInChildren<Animator>();
		if (anim != null && !String.IsNullOrEmpty(animTriggerName)) {
			if (animTriggerName == "Die") {
				CurrentHitPoints = 0;
				this.GetComponent<MyUnit>().UpdateStatus(0);
				this.Cell.ClearCellStatus();
				Timing.RunCoroutine(DisapearBody().CancelWith(gameObject));
			}
			// Names that are not trigger parameters of the animator are ignored, and
			// AnimationTriggerName keeps the last trigger actually fired.
			if (!anim.parameters.Any(p => p.name == animTriggerName && p.type == AnimatorControllerParameterType.Trigger)) {
				return;
			}
			anim.SetTrigger(animTriggerName);
			this.AnimationTriggerName = animTriggerName;
		}
	}

	// handling hero front attack Mage attack cases
	public void DisplayMageAttackPrediction(Unit mage) {
		// handling attacked unit
		int h = mage.AttackFactor - this.DefenceFactor;
		h = Mathf.Max(0, h);
		var myUnit = GetComponent<MyUnit>();
		myUnit.ShowHpAndLuckNumber(true);
		myUnit.UpdateStatus(h);

		// handle the unit around the attached unit
		var selfNeighbours = this.Cell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells);
		foreach (var c in selfNeighbours) {
			if (c == null) {
				continue;
			}
			if (c.UnitOnCell == null) {
				continue;
			}
			var myUnitOnNeighbourCell = c.UnitOnCell.GetComponent<MyUnit>();
			if (myUnitOnNeighbourCell == null) {
				continue;
			}
			if (myUnitOnNeighbourCell.GetComponent<Hostage>() != null) {
				continue;
			}
			var pushCell = myUnitOnNeighbourCell.GetPushBackDestinationCell(this);
			MyUnit neighbourUnitInPosedPushCell = null;
			bool doShowPushUnitDamage = false;
			if (pushCell != null) {
				if (pushCell.UnitOnCell != null) {
					neighbourUnitInPosedPushCell = pushCell.UnitOnCell.GetComponent<MyUnit>();
					doShowPushUnitDamage = true;
				} else if (pushCell.IsTaken || IsBoundaryCell(pushCell)) {
					doShowPushUnitDamage = true;
				}
			}
			myUnitOnNeighbourCell.ShowHpAndLuckNumber(true);
			if (doShowPushUnitDamage) {
				myUnitOnNeighbourCell.UpdateStatus(1);
			} else {
				myUnitOnNeighbourCell.UpdateStatus(0);
			}
			if (neighbourUnitInPosedPushCell != null) {
				if (!neighbourUnitInPosedPushCell.IsDead) {
					neighbourUnitInPosedPushCell.ShowHpAndLuckNumber(true);
					neighbourUnitInPosedPushCell.UpdateStatus(1);
				}
			}
		}
	}

	public virtual List<Unit> GetAttackTargets() {
		// The base class has no targets, so DisplayEnemyAttackPrediction shows nothing unless a
		// subclass overrides this.
		return new List<Unit>();
	}

	public void DisplayEnemyAttackPrediction(Unit enemyUnit) {
		// For each live target, shows the enemy's attack minus that target's defence, floored at
		// 0.
		var units = enemyUnit.GetAttackTargets();
		if(units == null || units.Count == 0) {
			return;
		}
		foreach (var unit in units) {
			if (unit == null || unit.IsDead) {
				continue;
			}
			int h = enemyUnit.AttackFactor - unit.DefenceFactor;
			h = Mathf.Max(0, h);
			var myDef = unit.GetComponent<MyUnit>();
			if (myDef != null) {
				myDef.ShowHpAndLuckNumber(true);
				myDef.UpdateStatus(h);
			}
		}

	}

	public void DisplayPredictionDamage(Unit attacker){
		if (attacker == null) {
			return;
		}
		// Knights and BarbarianGiants add 1 push damage when the push cell holds a unit, is taken
		// or is on the edge. For example, attack 3 against defence 1 pushed into a wall shows 3,
		// and a unit in that cell shows 1.
		int atkDamage = attacker.AttackFactor - this.DefenceFactor;
		if (atkDamage < 0) {
			atkDamage = 0;
		}
		int pushDmage = 0;
		bool hasATKPush = attacker is Knight || attacker is BarbarianGiant;
		Cell pushCell = null;
		MyUnit pushNeighbourMyUnit = null;
		if (hasATKPush) {
			pushCell = GetPushBackDestinationCell(attacker);
			if (pushCell != null) {
				if (pushCell.UnitOnCell != null) {
					pushDmage += 1;
					pushNeighbourMyUnit = pushCell.UnitOnCell.GetComponent<MyUnit>();
				} else if (pushCell.IsTaken || IsBoundaryCell(pushCell)) {
					pushDmage += 1;
				}
			}
		}
		int totalDamage = atkDamage + pushDmage;
		var myUnit = this.GetComponent<MyUnit>();
		myUnit.ShowHpAndLuckNumber(true);
		myUnit.UpdateStatus(totalDamage);
		if (pushNeighbourMyUnit != null) {
			if (!pushNeighbourMyUnit.IsDead) {
				pushNeighbourMyUnit.ShowHpAndLuckNumber(true);
				pushNeighbourMyUnit.UpdateStatus(1);
			}
		}
	}

	/// <summary>
	/// For a live unit on the cell, this also sets IsTaken to true. A dead unit's cell keeps its
	/// current IsTaken value.
	/// </summary>
	public virtual bool IsCellMovableTo(Cell cell) {
		if (cell.UnitOnCell != null) {
			var unitOnCell = cell.UnitOnCell.GetComponent<Unit>();
			if (unitOnCell != null) {
				if (!unitOnCell.IsDead) {
					cell.IsTaken = true;
				}
			}
		}
		return !cell.IsTaken;
	}

	/// <summary>
	/// Sets IsTaken the same way as IsCellMovableTo. Same-player units other than ExplosionUnits
	/// can be walked through, but IsCellMovableTo still keeps them out of the destination set.
	/// </summary>
	public virtual bool IsCellTraversable(Cell cell) {
		if (cell.UnitOnCell != null) {
			var unitOnCell = cell.UnitOnCell.GetComponent<Unit>();
			if (unitOnCell != null) {
				if (!unitOnCell.IsDead) {
					cell.IsTaken = true;
				}
			}
			if (unitOnCell != null && unitOnCell.PlayerNumber == this.PlayerNumber && !(unitOnCell is ExplosionUnit)) {
				// its a friendly unit on the map, so traverse! Big explosive rolling on Cell, but it's dst cell should be still movable, so, ELVABEX.ExplosionUnit check is blocking it
				return true;
			}
		}
		return !cell.IsTaken;
	}

	/// <summary>
	/// Rebuilds cachedPaths with only free cells whose path cost fits the budget. Enemies use their
	/// full TotalMovementPoints and others use what is left. For example, with 3 points left, a
	/// path costing 1 + 1 + 2 = 4 is excluded.
	/// </summary>
	public HashSet<Cell> GetAvailableDestinations(List<Cell> cells) {
		cachedPaths = new Dictionary<Cell, List<Cell>>();
		var tPaths = cachePaths(cells);
		foreach (Cell cell in tPaths.Keys) {
			if (IsCellMovableTo(cell)) {
				List<Cell> path = tPaths[cell];
				int totalCost = path.Sum(c => c.MovementCost);
				if (gameObject.tag == "Enemy") {
					// enemy move path is tileCost + 1
					if (totalCost <= TotalMovementPoints) {
						cachedPaths.Add(cell, path);
					}
				} else {
					if (totalCost <= MovementPoints) {
						cachedPaths.Add(cell, path);
					}
				}
			}
		}
		return new HashSet<Cell>(cachedPaths.Keys);
	}

	// return cells farest from current cell
	public HashSet<Cell> GetAvailableFarestDestinations(List<Cell> cells) {
		cachedPaths = new Dictionary<Cell, List<Cell>>();
		var tPaths = cachePaths(cells);
		foreach (Cell cell in tPaths.Keys) {
			if (IsCellMovableTo(cell)) {
				List<Cell> path = tPaths[cell];
				int totalCost = path.Sum(c => c.MovementCost);
				if (totalCost == MovementPoints) {
					cachedPaths.Add(cell, path);
				}else if(totalCost < MovementPoints) {
					var neighbours = cell.GetNeighbours(cells);
					if (neighbours != null && neighbours.Count > 0 && neighbours.Count < 6) {
						cachedPaths.Add(cell, path);
					}
				}
			}
		}
		return new HashSet<Cell>(cachedPaths.Keys);
	}

	public HashSet<Cell> GetFirstMoveAvailableDestinations(List<Cell> cells) {
		return null;
	}

	private Dictionary<Cell, List<Cell>> cachePaths(List<Cell> cells) {
		// The search starts from the unit's current cell, so Cell must be set.
		Dictionary<Cell, Dictionary<Cell, int>> tGraph = GetGraphEdges(cells);
		return _pathfinder.findAllPaths(tGraph, this.Cell);
	}

	/// <summary>
	/// A null destination logs a warning and returns an empty list. A cached destination returns
	/// the cached list itself. Any other destination gets a fresh A* search over a newly built
	/// graph.
	/// </summary>
	public List<Cell> FindPath(List<Cell> cells, Cell destination) {
		if(destination == null) {
			Debug.LogWarning("[FindPath] Error: Destination cell is null. Check your pathfinding logic.");
			return new List<Cell>();
		}

		if (cachedPaths != null && cachedPaths.ContainsKey(destination)) {
			return cachedPaths[destination];
		}
		return _fallbackPathfinder.FindPath(GetGraphEdges(cells), this.Cell, destination);
	}
	/// <summary>
	/// Nodes are the traversable cells plus the unit's own occupied cell, so the search has a
	/// start. Each edge weight is the MovementCost of the cell being entered.
	/// </summary>
	protected virtual Dictionary<Cell, Dictionary<Cell, int>> GetGraphEdges(List<Cell> cells) {
		Dictionary<Cell, Dictionary<Cell, int>> tEdges = new Dictionary<Cell, Dictionary<Cell, int>>();
		foreach (Cell cell in cells) {
			if (IsCellTraversable(cell) || cell.Equals(this.Cell)) {
				// This is the heart of differentiating passible versus impassible cells.
				tEdges[cell] = new Dictionary<Cell, int>();
				var neighbours = cell.GetNeighbours(cells).FindAll(IsCellTraversable);
				foreach (Cell neighbour in neighbours) {
					tEdges[cell][neighbour] = neighbour.MovementCost;
				}
			}
		}
		return tEdges;
	}
}
