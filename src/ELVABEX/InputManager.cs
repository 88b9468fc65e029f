/*
 * Turns player input into battle actions and tracks turn and pause state. Start subscribes to the
 * TurnStarted and TurnEnded events of CellGrid; LateUpdate then polls keys every frame for debug
 * cheats, Tab hero cycling, the highlight and attack-order toggles, forced attack, pause and the
 * right-mouse reset. FinishTurn starts SkipTurn, which clears IsTurnEnded and ends the grid turn;
 * OnTurnEnded sets it back and clears the spawn and manual-switch flags. Pause and Resume set
 * Time.timeScale to 0 and 1, so scaled waits such as the one in SkipTurn stall while paused.
 */
using System.Collections;
using System.Linq;
using Pixelplacement;
using System;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using MEC;
using UnityEngine;

namespace ELVABEX
{
    public class InputManager : Singleton<InputManager>
    {
        [HideInInspector] public bool DoShowRelicPanel = true;
        [HideInInspector] public bool ForceAttackMode;
        [HideInInspector] public bool IsMagicMode;
        public bool DoEnemySpawn = false;
        public bool IsGamePaused = false;
        /// <summary>
        /// Set to false by SkipTurn for the enemy turn and to true again by OnTurnEnded.
        /// </summary>
        public bool IsTurnEnded = true;
        public bool IsTestMode = false;
        [HideInInspector] public bool DoZoom;
        [HideInInspector] public bool DoHighlight;

        private int zoomInLevel = 2;
        private float zoomInLevel1 = 14f;
        private float zoomInLevel2 = 16f;
        private float zoomInLevel3 = 18f;
        /// <summary>
        /// Index into the Tab-filtered hero list. It survives between presses and wraps to 0 when
        /// it reaches the list length.
        /// </summary>
        private int tabPlayerOrder = 0;
        private List<MyUnit> players;
        private bool doShowInventory;

        [HideInInspector] public bool DoSwitchHeroMannually;

        [HideInInspector] public event EventHandler HeroActionFinished;

        [HideInInspector] public event EventHandler CoinGetChanged;

        [HideInInspector] public event EventHandler ReputationGetChanged;

        void Start()
        {
            // Without GuiController or its CellGrid, nothing is subscribed, DoHighlight stays
            // false and HighlightAllUnits is not called.
            if (GuiController.Instance == null || GuiController.Instance.CellGrid == null)
                return;
            GuiController.Instance.CellGrid.TurnEnded += OnTurnEnded;
            GuiController.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            DoHighlight = true;
            GuiController.Instance.HighlightAllUnits(DoHighlight);
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {
            SwitchPlayerEndTurn();
            if (GuiController.Instance.MainCamera != null)
            {
                GuiController.Instance.MainCamera.GetComponent<RTSCamera>().enabled = true;
            }
        }

        private void LateUpdate()
        {
            // Cheat keys, read only when TestManager is present and isSuperTest is set; they act
            // on key release.
            if (TestManager.Instance != null && TestManager.Instance.isSuperTest)
            {
                if (UnityEngine.Input.GetKeyUp(KeyCode.Alpha0))
                {
                    GameManager.Instance.CompleteGame();
                }

                // upgrade all heroes
                if (UnityEngine.Input.GetKeyUp(KeyCode.Alpha1))
                {
                    var alivePlayers = GuiController.Instance.FetchAlivePlayers();
                    if (alivePlayers != null && alivePlayers.Count > 0)
                    {
                        foreach (var player in alivePlayers)
                        {
                            var hero = player as Hero;
                            if (hero != null)
                            {
                                hero.Level += 1;
                            }
                        }
                    }
                }

                // heal all heroes
                if (UnityEngine.Input.GetKeyUp(KeyCode.Alpha2))
                {
                    GameManager.Instance.RecoverAllHeroHP();
                }

                // kill all enemies
                if (UnityEngine.Input.GetKeyUp(KeyCode.Alpha3))
                {
                    Timing.RunCoroutine(GameManager.Instance.KillAllEnemies());
                }

                // get reputation
                if (UnityEngine.Input.GetKeyUp(KeyCode.Alpha8))
                {
                    // Reads from elvabex.es3 with a default when the key is missing, then writes
                    // back. Example: with no saved value, Reputation loads 50 and is saved as 150,
                    // and Coins below loads 0 and is saved as 1000. Listeners are told through
                    // ReputationGetChanged or CoinGetChanged.
                    var num = ES3.Load("Reputation", "elvabex.es3", 50);
                    num += 100;
                    ES3.Save("Reputation", num, "elvabex.es3");
                    ReputationGetChanged?.Invoke(this, null);
                }

                // get coins
                if (UnityEngine.Input.GetKeyUp(KeyCode.Alpha9))
                {
                    var num = ES3.Load("Coins", "elvabex.es3", 0);
                    num += 1000;
                    ES3.Save("Coins", num, "elvabex.es3");
                    CoinGetChanged?.Invoke(this, null);
                }
            }

            if (UnityEngine.Input.GetKeyUp(KeyCode.Tab))
            {
                SwitchPlayerByTab();
            }

            if (UnityEngine.Input.GetKeyUp(KeyCode.H))
            {
                DoHighlight = !DoHighlight;
                GuiController.Instance.HighlightAllUnits(DoHighlight);
            }

            // On press the order numbers are cleared and drawn again; on release they are cleared,
            // so they show only while O is held.
            if (UnityEngine.Input.GetKeyDown(KeyCode.O))
            {
                GuiController.Instance.HideAttackOrderNumber();
                GuiController.Instance.ShowAttackOrderNumber();
            }
            else if (UnityEngine.Input.GetKeyUp(KeyCode.O))
            {
                GuiController.Instance.HideAttackOrderNumber();
            }

            // Alpha1 press, outside test mode too: the first living hero with action points that
            // is in the selected state switches to forced attack. PrepareAttack is emitted once
            // because of the break. In super test mode, release of the same key also levels all
            // heroes.
            if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha1))
            {
                var alivePlayers = GuiController.Instance.FetchAlivePlayers();
                if (alivePlayers != null && alivePlayers.Count > 0)
                {
                    foreach (var player in alivePlayers)
                    {
                        var unit = player.GetComponent<Unit>();
                        if (unit != null && !unit.IsDead && unit.ActionPoints > 0 &&
                            unit.UnitState is UnitStateMarkedAsSelected)
                        {
                            GuiController.Instance.UnMarkAllCells();
                            ForceAttackMode = true;
                            TigerForge.EventManager.EmitEvent("PrepareAttack");
                            break;
                        }
                    }
                }
            }

            if (UnityEngine.Input.GetKeyUp(KeyCode.F))
            {
                GuiController.Instance.ShowNextTurnButton();
            }

            if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
            {
                // Escape is ignored while a level result, hero ability or fade canvas is active.
                if (GuiController.Instance.LevelCompleteCanvas.gameObject.activeInHierarchy ||
                    GuiController.Instance.LevelFailedCanvas.gameObject.activeInHierarchy ||
                    GuiController.Instance.HeroAbilityCanvas.gameObject.activeInHierarchy ||
                    GuiController.Instance.FadeInCanvas.gameObject.activeInHierarchy ||
                    GuiController.Instance.FadeOutCanvas.gameObject.activeInHierarchy)
                    return;

                GuiController.Instance.ShowPauseMenu();
                Pause();
            }

            // GetMouseButton is true on every frame the right button is held, so the reset repeats
            // for as long as it stays down.
            if (UnityEngine.Input.GetMouseButton(1))
            {
                ResetForInput();
            }
        }

        /// <summary>
        /// Finds the camera's follow component by its type name string and disables it, returning
        /// quietly when the camera or the component is absent.
        /// </summary>
        private void DisableSmoothFollow()
        {
            if (GuiController.Instance.MainCamera == null)
                return;
            if (GuiController.Instance.MainCamera.GetComponent("ELVABEX.SmoothFollow") == null)
                return;
            (GuiController.Instance.MainCamera.GetComponent("ELVABEX.SmoothFollow") as MonoBehaviour).enabled =
                false;
        }

        /// <summary>
        /// Counterpart of Pause: restores time scale 1, clears IsGamePaused and re-enables
        /// narration.
        /// </summary>
        public void Resume()
        {
            Time.timeScale = 1;
            IsGamePaused = false;
            GuiController.Instance.EnableNarrationSystem();

            // set ui overlays to normal
            GuiController.Instance.EnableUIPostProcess(false);
        }

        private void Pause()
        {
            Debug.Log("Pausing...");

            Time.timeScale = 0;
            IsGamePaused = true;
            GuiController.Instance.DisableNarrationSystem();
        }

        /// <summary>
        /// Rebuilds the list on each press from living heroes with both action and movement points
        /// above zero, so a hero that has spent either is skipped. The press also counts as a
        /// manual switch.
        /// </summary>
        public void SwitchPlayerByTab()
        {
            DoSwitchHeroMannually = true;
            players = GuiController.Instance
                .FetchAlivePlayers()
                .Where(u => u.ActionPoints > 0 && u.MovementPoints > 0)
                .ToList();
            SoundManager.Instance.PlayHeroActionButtonSound();
            SwitchPlayer(players);
        }

        public void SwitchPlayerByAuto()
        {
        }

        [Obsolete("use GuiController: FetchAlivePlayers instead")]
        public List<MyUnit> GetActivePlayers()
        {
            return GuiController.Instance.FetchAlivePlayers();
        }

        private void SwitchPlayerEndTurn()
        {
        }

        public List<MyUnit> GetAlivePlayers()
        {
            return GuiController.Instance.FetchAlivePlayers();
        }

        /// <summary>
        /// Keeps non-null enemies whose MyUnit has more than 0 hit points; the result is a new
        /// list.
        /// </summary>
        public List<GameObject> GetAliveEnemies()
        {
            return new List<GameObject>(GuiController.Instance.Enemies
                .Where(u => u != null && u.GetComponent<MyUnit>().CurrentHitPoints > 0));
        }

        private void SwitchPlayer(List<MyUnit> players)
        {
            // if == true, means is doing enemy spawn, so no user input
            if (InputManager.Instance.DoEnemySpawn)
                return;

            // An empty list changes nothing, including tabPlayerOrder.
            if (players == null || players.Count == 0)
                return;

            GuiController.Instance.ShowHudCanvas();

            // Wraps because the list may shrink between presses. Example: with three eligible
            // heroes and tabPlayerOrder at 2, players[2] is selected and 3 is stored; if only two
            // remain on the next press, 3 is reset to 0 and players[0] is chosen.
            if (tabPlayerOrder >= players.Count)
            {
                tabPlayerOrder = 0;
            }

            var hero = players[tabPlayerOrder];

            HeroActionOrder.Instance.ClickHeroActionButton(hero);
            tabPlayerOrder++;
        }

        /// <summary>
        /// Unity WaitForSeconds uses scaled time, so the one-second wait stalls while paused. After
        /// it, FogOfWarScript on the main camera is enabled if present.
        /// </summary>
        private IEnumerator EnableFogOfWarScript()
        {
            yield return new WaitForSeconds(1f);
            if (GuiController.Instance.MainCamera != null)
            {
                FogOfWarScript fows = GuiController.Instance.MainCamera.GetComponent<FogOfWarScript>();
                if (fows != null)
                {
                    fows.enabled = true;
                }
            }
        }

        /// <summary>
        /// Handler for CellGrid.TurnEnded, subscribed in Start; it pairs with SkipTurn, which
        /// cleared IsTurnEnded.
        /// </summary>
        private void OnTurnEnded(object sender, EventArgs e)
        {
            HeroActionOrder.Instance.ResetActionButton();
            IsTurnEnded = true;
            // reset spawn enemy flag, so user can switch unit        
            DoEnemySpawn = false;
            DoSwitchHeroMannually = false;
        }

        /// <summary>
        /// Cancels any half-finished action: hides the path, range, boundary and effect overlays,
        /// closes the HudManager info, buff and magic panels on the HUD canvas, and puts the grid
        /// back into waiting for input.
        /// </summary>
        public void ResetForInput()
        {
            // The camera zoom-out applies only when a forced attack was in progress.
            if (ForceAttackMode)
            {
                VirtualCameraManager.Instance.ZoomOut();
            }

            IsMagicMode = false;
            GuiController.Instance.HidePathLine();
            GuiController.Instance.HideMagicRangeIndicator();
            GuiController.Instance.HideXRayHeroAvatar();
            GuiController.Instance.HideBoundaryLine();
            GuiController.Instance.HideShieldEffect();
            GuiController.Instance.HidePushbackArrow();
            GuiController.Instance.HideAttackRangeArrow();
            GuiController.Instance.HudCanvas.GetComponent<HudManager>().HideHeroInfoPanel();
            GuiController.Instance.HudCanvas.GetComponent<HudManager>().HideHeroBuff();
            GuiController.Instance.HudCanvas.GetComponent<HudManager>().HideMagicPanels();

            DoSwitchHeroMannually = false;

            // reset cell grid state
            var cellGrid = GuiController.Instance.CellGrid;
            cellGrid.CellGridState = new CellGridStateWaitingForInput(cellGrid);

            // reset magic use status
            GuiController.Instance.ResetMagicUseStatus();
        }

        public void ResetHeroColor()
        {
            players = GetAlivePlayers();
            foreach (var player in players)
            {
                // Tweens the skinned mesh material under each hero's AnimationEventHandler child
                // back to white over 0.2 seconds with DOTween.
                player.GetComponent<MyUnit>().gameObject.GetComponentInChildren<AnimationEventHandler>().gameObject
                    .GetComponentInChildren<SkinnedMeshRenderer>().material.DOColor(Color.white, 0.2f);
            }
        }

        public void FinishTurn()
        {
            // Started by name, so SkipTurn runs as a Unity coroutine on this component and stops
            // if its GameObject is deactivated or destroyed.
            StartCoroutine("SkipTurn");
        }
        
        public void EnableFogOfWar()
        {
        }

        private IEnumerator SkipTurn()
        {
            // HeroActionFinished is raised after the 1.5-second scaled wait and before
            // CellGrid.EndTurn, so listeners run before the grid ends the turn.
            IsTurnEnded = false;
            var transLateStr = LocalizationManager.GetTranslation("Enemy Turn");
            GuiController.Instance.ShowTurnInfoFadeCanvas(transLateStr, false);
            yield return new WaitForSeconds(1.5f);
            HeroActionFinished?.Invoke(this, new EventArgs());
            GuiController.Instance.CellGrid.EndTurn(this);

            // Heroes are deactivated after EndTurn has been called; TurnEnded, raised when the
            // board comes back after the enemy turn, activates their buttons again.
            var heros = GetAlivePlayers();
            foreach (var hero in heros)
            {
                if (hero == null) continue;
                HeroActionOrder.Instance.DeactiveHero(hero);
            }
        }
    }
}
