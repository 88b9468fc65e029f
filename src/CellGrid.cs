using System;
using System.Collections.Generic;
using System.Linq;
using ELVABEX;
using MEC;
using TigerForge;
using UnityEngine;

/// <summary>
/// The battle board: the cells that are its children, the units on them and the players that take
/// turns. Clicks and hovers on cells and units go to the current CellGridState.
/// </summary>
public class CellGrid : MonoBehaviour
{
    public event EventHandler GameStarted;
    public event EventHandler GameOver;
    public event EventHandler GameFailed;
    public event EventHandler GameWinned;
    /// <summary>
    /// Raised when a human player's turn begins; an AI player's turn raises NaiveAIStarted. TurnEnded
    /// closes a round: it is raised when the board comes back to the human player, just before
    /// TurnStarted, so hero buttons are reset and TurnCount goes up once a round.
    /// </summary>
    public event EventHandler TurnStarted;
    public event EventHandler TurnEnded;
    public event EventHandler NaiveAIStarted;
    public event EventHandler<UnitCreatedEventArgs> UnitAdded;

    private CellGridState _cellGridState;
    /// <summary>
    /// Setting a state exits the old one and enters the new one.
    /// </summary>
    public CellGridState CellGridState
    {
        get { return _cellGridState; }
        set
        {
            if (_cellGridState != null)
                _cellGridState.OnStateExit();
            _cellGridState = value;
            _cellGridState.OnStateEnter();
        }
    }

    public List<Cell> Cells { get; private set; }
    /// <summary>
    /// Units that take part in the turns. A destroyed unit leaves the list.
    /// </summary>
    public List<Unit> Units { get; private set; }
    public bool IsGoalComplete { get; set; }

    private List<Player> _players = new List<Player>();
    private int _currentPlayerIndex;
    private bool _isOpeningTurn = true;
    private bool _isGameEnded;

    public Player CurrentPlayer
    {
        get { return _players.Count > 0 ? _players[_currentPlayerIndex] : null; }
    }

    /// <summary>
    /// The mission experience of the level plus what the heroes gained from kills and chests.
    /// </summary>
    public int TotalExpGained
    {
        get
        {
            int heroesExp = GuiController.Instance.FetchAllHeroes(true).OfType<Hero>().Sum(h => h.GainedExp);
            return GameManager.Instance.MissionCompleteExp + heroesExp;
        }
    }

    /// <summary>
    /// Living units of the human players.
    /// </summary>
    public int TotalHumanUnit
    {
        get { return Units.Count(u => u != null && !u.IsDead && IsHumanUnit(u)); }
    }

    void Awake()
    {
        IsGoalComplete = true;
        Units = new List<Unit>();
        Cells = new List<Cell>();
        foreach (Transform child in transform)
        {
            Cell cell = child.GetComponent<Cell>();
            if (cell == null)
                continue;
            Cells.Add(cell);
            cell.CellClicked += OnCellClicked;
            cell.CellHighlighted += OnCellHighlighted;
            cell.CellDehighlighted += OnCellDehighlighted;
        }
    }

    void Start()
    {
        _players = FindObjectsOfType<Player>().OrderBy(p => p.PlayerNumber).ToList();
        // The battle opens in the turn before the first human player's. Nobody plays it: the
        // enemies are placed during it, and the first EndTurn hands the board to the human player
        // without closing a round, so TurnCount is still 0 when EnemySpawn reports them in position.
        int human = Math.Max(_players.FindIndex(p => p is HumanPlayer), 0);
        _currentPlayerIndex = _players.Count > 0 ? (human + _players.Count - 1) % _players.Count : 0;

        // Units placed in the scene stand on the cell under them.
        GameObject unitsParent = GameObject.FindGameObjectWithTag("UnitsParent");
        if (unitsParent != null)
        {
            foreach (Unit unit in unitsParent.GetComponentsInChildren<Unit>())
            {
                if (unit.Cell == null)
                    unit.Cell = Cells.OrderBy(c => SqrFlatDistance(c.transform.position, unit.transform.position)).First();
                unit.Cell.IsTaken = true;
                unit.Cell.UnitOnCell = unit.gameObject;
                unit.Initialize();
                AddUnit(unit.transform);
                Units.Add(unit);
            }
        }

        if (GameStarted != null)
            GameStarted(this, new EventArgs());
    }

    /// <summary>
    /// Hooks the unit's clicks and destruction to the grid and announces it. Callers add the unit
    /// to Units themselves.
    /// </summary>
    public void AddUnit(Transform unit)
    {
        Unit u = unit.GetComponent<Unit>();
        u.UnitClicked += OnUnitClicked;
        u.UnitDestroyed += OnUnitDestroyed;
        if (UnitAdded != null)
            UnitAdded(this, new UnitCreatedEventArgs(unit));
    }

    /// <summary>
    /// Ends the current player's turn and starts the next player's, handing it the trigger. A
    /// player can only end its own turn, so a late call from a player whose turn is over is
    /// dropped.
    /// </summary>
    public void EndTurn(object trigger)
    {
        if (_players.Count == 0)
            return;
        Player caller = trigger as Player;
        if (caller != null && caller != CurrentPlayer)
            return;

        Player ending = CurrentPlayer;
        UnitsOf(ending).ForEach(u => u.OnTurnEnd());
        _currentPlayerIndex = (_currentPlayerIndex + 1) % _players.Count;
        Player next = CurrentPlayer;

        if (next is HumanPlayer && !_isOpeningTurn && TurnEnded != null)
            TurnEnded(this, new EventArgs());
        _isOpeningTurn = false;
        UnitsOf(next).ForEach(u => u.OnTurnStart());
        if (next is HumanPlayer)
        {
            if (TurnStarted != null)
                TurnStarted(this, new EventArgs());
        }
        else if (NaiveAIStarted != null)
        {
            NaiveAIStarted(this, new EventArgs());
        }
        next.Play(this, trigger);
    }

    /// <summary>
    /// A win: raises GameWinned, and the enemies flee through a gate on a free cell before the
    /// level-complete screen opens.
    /// </summary>
    public void OnGoalComplete()
    {
        IsGoalComplete = true;
        if (_isGameEnded)
            return;
        _isGameEnded = true;
        if (GameWinned != null)
            GameWinned(this, new EventArgs());
        Timing.RunCoroutine(GuiController.Instance.ShowEnemyFleeGate(GuiController.Instance.FetchRandomCell()));
    }

    public void OnGameOver()
    {
        if (_isGameEnded)
            return;
        _isGameEnded = true;
        if (GameOver != null)
            GameOver(this, new EventArgs());
    }

    /// <summary>
    /// Units flagged dead but still on the grid are removed through the trap-kill path.
    /// </summary>
    public void KillZombieUnits()
    {
        foreach (Unit unit in Units.FindAll(u => u != null && u.IsDead))
        {
            unit.KillByTrap();
        }
    }

    private List<Unit> UnitsOf(Player player)
    {
        return Units.FindAll(u => u != null && !u.IsDead && u.PlayerNumber == player.PlayerNumber);
    }

    private bool IsHumanUnit(Unit unit)
    {
        return _players.Exists(p => p is HumanPlayer && p.PlayerNumber == unit.PlayerNumber);
    }

    private static float SqrFlatDistance(Vector3 a, Vector3 b)
    {
        return (a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z);
    }

    private void OnUnitDestroyed(object sender, AttackEventArgs e)
    {
        Unit unit = sender as Unit;
        if (!Units.Remove(unit))
            return;
        if (IsHumanUnit(unit))
        {
            // The last hero down loses the level.
            if (!Units.Exists(u => u != null && !u.IsDead && IsHumanUnit(u)) && !_isGameEnded)
            {
                _isGameEnded = true;
                if (GameFailed != null)
                    GameFailed(this, new EventArgs());
            }
        }
        else if (Units.Where(u => u != null && !u.IsDead).Select(u => u.PlayerNumber).Distinct().Count() == 1)
        {
            EventManager.EmitEvent("OnlyOnePlayerLeft");
        }
    }

    private void OnUnitClicked(object sender, EventArgs e)
    {
        if (CellGridState != null)
            CellGridState.OnUnitClicked(sender as Unit);
    }

    private void OnCellClicked(object sender, EventArgs e)
    {
        if (CellGridState != null)
            CellGridState.OnCellClicked(sender as Cell);
    }

    private void OnCellHighlighted(object sender, EventArgs e)
    {
        if (CellGridState != null)
            CellGridState.OnCellSelected(sender as Cell);
    }

    private void OnCellDehighlighted(object sender, EventArgs e)
    {
        if (CellGridState != null)
            CellGridState.OnCellDeselected(sender as Cell);
    }
}
