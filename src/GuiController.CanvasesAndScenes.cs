/*
 * Drives the battle scene's canvases, timed sequences, visual effects and scene changes. Canvases
 * are switched on with SetActive and usually Solo, and timed steps run as MEC coroutines through
 * Timing.RunCoroutine. The battle intro starts in ShowFadeInCanvas, which disables the UI camera
 * and zooms the main camera in. HideMovieEffect then zooms back out, restores the HUD, the relic
 * panel and the UI camera, and has units bark in turn. IsGameFinished stops the HUD and turn-info
 * methods once a loss is handled. Ground fire marks a Cell as OnFire and stores its effect in
 * BurnEffectGO so that PutoffFire can undo both.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DestroyIt;
using MEC;
using Newtonsoft.Json;
using Pixelplacement;
using UnityEngine;
using UnityEngine.SceneManagement;
using ELVABEX;


    public partial class GuiController : Singleton<GuiController>
    {

        /// <summary>
        /// The hero argument only gates the call (null or dead returns early). The equipment shown
        /// depends on every living hero returned by FetchAllHeroes. For example, with a live Wizard
        /// and a dead Knight, only WizardEquipment is activated. Equipment for hero types that are
        /// absent is left in whatever state it already had.
        /// </summary>
        public void ShowRelic(MyUnit hero)
        {
            // Bails out for a missing or dead hero, a missing canvas, or when InputManager says
            // the relic panel should not be shown.
            if (hero == null || hero.IsDead)
            {
                return;
            }
            if (RelicCanvas == null)
            {
                return;
            }
            if (!InputManager.Instance.DoShowRelicPanel)
            {
                return;
            }

            // The canvas is activated before the component lookup, so it stays active even when
            // the early return below is taken.
            RelicCanvas.SetActive(true);
            var relicCanvasController = RelicCanvas.GetComponent<RelicCanvas>();

            if (relicCanvasController == null)
            {
                return;
            }

            // Fetch all heroes directly from the game
            var allHeroes = FetchAllHeroes(false);

            // Enable all hero equipment that exists
            bool hasWizard = false;
            bool hasKnight = false;
            bool hasBarbarian = false;
            bool hasDwarf = false;

            // The else-if chain records each unit under the first of the four hero classes it
            // matches. Dead or null entries never set a flag.
            foreach (var h in allHeroes)
            {
                if (h == null || h.IsDead)
                {
                    continue;
                }

                if (h is Wizard)
                {
                    hasWizard = true;
                }
                else if (h is Knight)
                {
                    hasKnight = true;
                }
                else if (h is BarbarianGiant)
                {
                    hasBarbarian = true;
                }
                else if (h is Dwarf)
                {
                    hasDwarf = true;
                }
            }

            // Activate equipment for all existing heroes
            if (hasWizard && relicCanvasController.WizardEquipment != null)
            {
                // Each present hero type gets the same three steps: make its equipment visible,
                // then pass the same object to HidePriceItem and DisableDadItem on the relic
                // canvas.
                relicCanvasController.WizardEquipment.SetActive(true);
                relicCanvasController.HidePriceItem(relicCanvasController.WizardEquipment);
                relicCanvasController.DisableDadItem(relicCanvasController.WizardEquipment);
            }
            if (hasKnight && relicCanvasController.KnightEquipment != null)
            {
                relicCanvasController.KnightEquipment.SetActive(true);
                relicCanvasController.HidePriceItem(relicCanvasController.KnightEquipment);
                relicCanvasController.DisableDadItem(relicCanvasController.KnightEquipment);
            }
            if (hasBarbarian && relicCanvasController.GiantEquipment != null)
            {
                relicCanvasController.GiantEquipment.SetActive(true);
                relicCanvasController.HidePriceItem(relicCanvasController.GiantEquipment);
                relicCanvasController.DisableDadItem(relicCanvasController.GiantEquipment);
            }
            if (hasDwarf && relicCanvasController.DwarfEquipment != null)
            {
                relicCanvasController.DwarfEquipment.SetActive(true);
                relicCanvasController.HidePriceItem(relicCanvasController.DwarfEquipment);
                relicCanvasController.DisableDadItem(relicCanvasController.DwarfEquipment);
            }

            Debug.Log($"[GuiController.ShowRelic] Showing relics for all heroes - Wizard: {hasWizard}, Knight: {hasKnight}, Barbarian: {hasBarbarian}, Dwarf: {hasDwarf}");
        }

        /// <summary>
        /// This parameterless overload is used by HideMovieEffect to bring the relic panel back
        /// after the intro. The public overload below can also hide it.
        /// </summary>
        void ShowRelicPanel()
        {
            if (RelicCanvas != null)
            {
                RelicCanvas.gameObject.SetActive(true);
            }
        }

        public void ShowRelicPanel(bool doShow)
        {
            if (RelicCanvas != null)
            {
                RelicCanvas.gameObject.SetActive(doShow);
            }
        }

        /// <summary>
        /// Post-processing is enabled along with the confirm dialog, as it is for the inventory and
        /// the end-of-game panels.
        /// </summary>
        public void ShowRestartConfirm()
        {
            if (RestartConfirmCanvas == null)
            {
                return;
            }
            RestartConfirmCanvas.SetActive(true);
            RestartConfirmCanvas.Solo(); //Sets this object in its parent's hierarchy as the canvas for the user.
            EnableUIPostProcess(true);
        }

        public void ShowRockOnGround(Vector3 cellPos)
        {
            if (RockOnGroundPrefab == null)
            {
                return;
            }
            // The rock spawns 2.5 units above the given cell position. Its collider is handed to
            // DisableCollider with a 2-second delay, and the whole object is destroyed after 5
            // seconds.
            cellPos = cellPos + new Vector3(0.0f, 2.5f, 0.0f);
            var fx = Instantiate(RockOnGroundPrefab, cellPos, Quaternion.identity);
            var collider = fx.GetComponent<Collider>();

            Timing.RunCoroutine(DisableCollider(collider, 2f));
            UnityEngine.Object.Destroy(fx, 5.0f);
        }

        public void ShowInventoryCanvas()
        {
            if (InventoryCanvas == null)
            {
                return;
            }
            // The canvas must be active before the delayed refresh runs, because the coroutine
            // below searches its hierarchy for PlayerUI.
            InventoryCanvas.SetActive(true);
            InventoryCanvas.Solo(); //Sets this object in its parent's hierarchy as the canvas for the user.
            EnableUIPostProcess(true);

            // Refresh equipment display AFTER the canvas is active
            // This ensures the Start() method has been called on all PlayerUI components
            Timing.RunCoroutine(RefreshEquipmentDisplayDelayed());
        }

        /// <summary>
        /// Makes up to two lookups, one frame apart. The search includes inactive children, so a
        /// PlayerUI under a disabled object is still found. After a second miss it logs an error
        /// and gives up without refreshing.
        /// </summary>
        System.Collections.Generic.IEnumerator<float> RefreshEquipmentDisplayDelayed()
        {
            // Wait one frame to ensure the canvas is fully initialized
            yield return Timing.WaitForOneFrame;

            // Try to get PlayerUI from the canvas - it might be deep in the hierarchy
            var playerUI = InventoryCanvas.GetComponentInChildren<PlayerUI>(true);

            if (playerUI != null)
            {
                Debug.Log("[GuiController] Found PlayerUI, refreshing equipment display");
                playerUI.RefreshEquipmentDisplay();
            }
            else
            {
                Debug.LogWarning("[GuiController] PlayerUI not found in InventoryCanvas! Trying again...");
                // Try one more time after a frame delay
                yield return Timing.WaitForOneFrame;
                playerUI = InventoryCanvas.GetComponentInChildren<PlayerUI>(true);
                if (playerUI != null)
                {
                    Debug.Log("[GuiController] Found PlayerUI on second attempt, refreshing equipment display");
                    playerUI.RefreshEquipmentDisplay();
                }
                else
                {
                    Debug.LogError("[GuiController] PlayerUI still not found after retry! Check if PlayerUI component exists in InventoryCanvas hierarchy.");
                }
            }
        }
        
        public void HideInventoryCanvas()
        {
            if (InventoryCanvas == null)
            {
                return;
            }
            InventoryCanvas.SetActive(false);
        }

        /// <summary>
        /// Does nothing once the game is finished. Otherwise it shows the HUD and subscribes the
        /// highlight handlers on every direct child of CellGrid.
        /// </summary>
        public void ShowHudCanvas()
        {
            if(Singleton<GuiController>.Instance.IsGameFinished)
            {
                return;
            }
            HudCanvas.SetActive(true);
            HudCanvas.Solo(); //Sets this object in its parent's hierarchy as the canvas for the user.

            foreach (var e in CellGrid.transform)
            {
                // Every direct child of CellGrid is expected to carry a Cell component, because
                // GetComponent<Cell>() is dereferenced without a check.
                var child = (Transform)e;
                child.GetComponent<Cell>().CellHighlighted += OnCellHighlighted;
                child.GetComponent<Cell>().CellDehighlighted += OnCellDehighlighted;
            }
        }

        public void ShowMovieEffectCanvas()
        {
            if(Singleton<GuiController>.Instance.IsGameFinished)
            {
                return;
            }
            if(MovieEffectCanvas != null)
            {
                MovieEffectCanvas.SetActive(true);
                MovieEffectCanvas.Solo();
            }
        }

        /// <summary>
        /// Only starts the coroutine. The caller returns at once while the zoom-out, HUD restore
        /// and barks play out over the following seconds.
        /// </summary>
        public void HideMovieEffectCanvas()
        {
            Timing.RunCoroutine(HideMovieEffect());
        }

        IEnumerator<float> HideMovieEffect()
        {
            // Tweens back to mainCamOrthoSize, undoing the one-unit zoom-in from ShowFadeInCanvas.
            // The one-second tween matches the one-second wait below.
            if (MainCamera != null)
            {
                MainCamera.DOOrthoSize(mainCamOrthoSize, 1.0f);
            }

            yield return Timing.WaitForSeconds(1.0f);
            // The player regains control only after the zoom-out has finished, with the hero
            // buttons that StartGame greyed active again for the first turn.
            GameManager.Instance.IsEnemyTurn = false;
            ShowHudCanvas();
            HeroActionOrder.Instance.ResetActionButton();
            ShowRelicPanel();
            
            // Re-enables the UI camera that ShowFadeInCanvas switched off at the start of the
            // intro.
            if(UICamera != null)
            {
                UICamera.enabled = true;
            }
            
            var heroes = GuiController.Instance.FetchAllHeroes(false);
            var enemies = GuiController.Instance.FetchAllEnemeies(false);
            // Each bark is followed by this wait, so barks play one after another. With 3 enemies
            // and 2 heroes, the barks take about 5 seconds, enemies first.
            var barkWaitTime = 1.0f;

            foreach(var enemy in enemies)
            {
                if (enemy == null)
                {
                    continue;
                }

                enemy.Bark();
                yield return Timing.WaitForSeconds(barkWaitTime);
            }

            foreach(var hero in heroes)
            {
                if(hero == null)
                {
                    continue;
                }

                // Only hero entries carrying a Hero component bark. Enemies bark through the
                // object returned by FetchAllEnemeies itself.
                var h = hero.GetComponent<Hero>();
                if(h == null)
                {
                    continue;
                }
                
                h.Bark();
                yield return Timing.WaitForSeconds(barkWaitTime);
            }
        }

        /// <summary>
        /// Like ShowHudCanvas, this is ignored after the game is finished, so the HUD state is
        /// frozen at the end.
        /// </summary>
        public void HideHudCavas()
        {
            if(Singleton<GuiController>.Instance.IsGameFinished)
            {
                return;
            }
            HudCanvas.SetActive(false);
        }


        /// <summary>
        /// Turn Info Fade In and Out
        /// </summary>
        /// <param name="turnInfoText"></param>
        /// <param name="isHumanPlayerTurn"></param>
        public void ShowTurnInfoFadeCanvas(string turnInfoText, bool isHumanPlayerTurn = false)
        {
            // Returns when the game is finished, the text is null or empty, or the canvas lacks a
            // TurnInfoFadeIn component.
            if(Singleton<GuiController>.Instance.IsGameFinished)
            {
                return;
            }
            if (TurnInfoFadeInCanvas != null && !string.IsNullOrEmpty(turnInfoText))
            {
                var turnInfoFadeIn = TurnInfoFadeInCanvas.GetComponent<TurnInfoFadeIn>();
                if (turnInfoFadeIn != null)
                {
                    Timing.RunCoroutine(ShowTurnInfoFadeInCanvas(turnInfoFadeIn, turnInfoText, isHumanPlayerTurn));
                }
            }
        }

        /// <summary>
        /// Sets the text, keeps the canvas visible for turnInfoFadeInWaitTime seconds, then hides
        /// it.
        /// </summary>
        IEnumerator<float> ShowTurnInfoFadeInCanvas(TurnInfoFadeIn fadeIn, string turnInfoText, bool isHumanPlayerTurn)
        {
            fadeIn.ShowTurnInfo(turnInfoText);
            TurnInfoFadeInCanvas.SetActive(true);
            yield return Timing.WaitForSeconds(turnInfoFadeInWaitTime);

            TurnInfoFadeInCanvas.SetActive(false);

            // IsGameFinished is checked again after the wait, because the game can end while the
            // banner is showing. In that case the next-turn button and HUD stay hidden.
            if (isHumanPlayerTurn && !IsGameFinished)
            {
                ShowNextTurnButton();
                ShowHudCanvas();
            }
        }


        /// <summary>
        /// Start Game and Fade In
        /// </summary>
        IEnumerator<float> ShowFadeInCanvas()
        {
            // The UI camera stays off for the whole intro and is re-enabled only at the end of
            // HideMovieEffect.
            if(UICamera != null)
            {
                UICamera.enabled = false;
            }

            // IsGameStarted is set as soon as the fade begins, before the wait, not after the
            // intro finishes.
            IsGameStarted = true;
            FadeInCanvas.SetActive(true);
            FadeInCanvas.Solo(); //Sets this object in its parent's hierarchy as the canvas for the user.
            yield return Timing.WaitForSeconds(fadeInWaitTime);

            if (MainCamera != null)
            {
                // Zooms in by one unit relative to the stored size. For example, a stored size of
                // 6 tweens to 5 here and back to 6 in HideMovieEffect.
                MainCamera.DOOrthoSize(mainCamOrthoSize - 1.0f, 1.0f);
            }
            
            ShowMovieEffectCanvas();

            EnableNarrationSystem();

            // Picks the battle music by level type, all at volume 0.6: Boss first, then EliteEnemy
            // or Treasure, then every other type.
            if (GameManager.Instance.LevelType == LevelType.Boss)
            {
                SoundManager.Instance.PlayBossBattleMusic(0.6f);
            }
            else if(GameManager.Instance.LevelType == LevelType.EliteEnemy || GameManager.Instance.LevelType == LevelType.Treasure)
            {
                SoundManager.Instance.PlayEliteTreasureBattleMusic(0.6f);
            }
            else
            {
                SoundManager.Instance.PlayBattleMusic(0.6f);
            }
        }

        /// <summary>
        /// IsGameFinished is set before the panel coroutine starts, so HUD and turn-info calls made
        /// during the 2-second delay are already ignored.
        /// </summary>
        private void OnGameFailed(object sender, EventArgs e)
        {
            IsGameFinished = true;
            Debug.Log("Game Over");
            Timing.RunCoroutine(ShowGameFailedPanel());
        }

        /// <summary>
        /// Shares its timing and panel steps with ShowGameFailedPanel, but also clears the saved
        /// run and records the game-over flag.
        /// </summary>
        IEnumerator<float> ShowGameOverPanel()
        {
            yield return Timing.WaitForSeconds(2.0f);  // wait for attack sound
            
            EnableUIPostProcess(true);
            // The saved run is deleted first, and then only the game-over flag is written to
            // elvabex.es3.
            GameManager.Instance.DeleteSavedFile();
            ES3.Save("isGameOver", true, "elvabex.es3");
            // The save file changes happen even when GameOverCanvas is missing. Only the panel,
            // narration and music steps depend on it.
            if (GameOverCanvas != null)
            {
                GameOverCanvas.SetActive(true);
                GameOverCanvas.Solo();  //Sets this object in its parent's hierarchy as the canvas for the user.
                DisableNarrationSystem();
                SoundManager.Instance.PlayFailMusic();
            }
        }

        /// <summary>
        /// Unlike ShowGameOverPanel, this leaves the saved file untouched and writes no game-over
        /// flag.
        /// </summary>
        IEnumerator<float> ShowGameFailedPanel()
        {
            yield return Timing.WaitForSeconds(2.0f);  // wait for attack sound

            EnableUIPostProcess(true);
            if (LevelFailedCanvas != null)
            {
                LevelFailedCanvas.SetActive(true);
                LevelFailedCanvas.Solo();  //Sets this object in its parent's hierarchy as the canvas for the user.
                DisableNarrationSystem();
                SoundManager.Instance.PlayFailMusic();
            }
        }

        /// <summary>
        /// Counts every ended turn, whichever player ended it.
        /// </summary>
        private void OnTurnEnded(object sender, EventArgs e)
        {
            TurnCount++;
        }

        private void OnCellDehighlighted(object sender, EventArgs e)
        {
        }

        private void OnCellHighlighted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Acts only while a HumanPlayer has the turn. It dehighlights the attacked unit, then
        /// highlights it again only if it still has hit points.
        /// </summary>
        private void OnUnitAttacked(object sender, AttackEventArgs e)
        {
            if (!(CellGrid.CurrentPlayer is HumanPlayer))
            {
                return;
            }

            OnUnitDehighlighted(sender, new EventArgs());

            // The sender is cast with as, so it must be a Unit for this hit-point check to work.
            if ((sender as Unit).CurrentHitPoints <= 0)
            {
                return;
            }

            OnUnitHighlighted(sender, e);
        }

        private void OnUnitDehighlighted(object sender, EventArgs e)
        {
        }

        private void OnUnitHighlighted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Units created after setup get the same highlight and attack subscriptions as units
        /// registered earlier.
        /// </summary>
        private void OnUnitAdded(object sender, UnitCreatedEventArgs e)
        {
            RegisterUnit(e.unit);
        }

        /// <summary>
        /// Refills current hit points and luck hit points to their totals and clears IsDead on each
        /// Hero. Null entries and entries without a Hero component are skipped.
        /// </summary>
        public void RestoreAllHeroesHP()
        {
            if (Heros == null)
            {
                return;
            }
            
            foreach (var hero in Heros)
            {
                if (hero == null)
                {
                    continue;
                } 
                
                var h = hero.GetComponent<Hero>();
                if(h != null)
                {
                    h.CurrentHitPoints = h.TotalHitPoints;
                    h.LuckHitPoints = h.TotalLuckHitPoints;
                    h.IsDead = false;
                }
            }
        }

        /// <summary>
        /// The transform must carry a Unit component, because all three subscriptions dereference
        /// it without a check.
        /// </summary>
        private void RegisterUnit(Transform unit)
        {
            unit.GetComponent<Unit>().UnitHighlighted += OnUnitHighlighted;
            unit.GetComponent<Unit>().UnitDehighlighted += OnUnitDehighlighted;
            unit.GetComponent<Unit>().UnitAttacked += OnUnitAttacked;
        }

        /// <summary>
        /// Reloads the active scene by its build index through the same path as every other scene
        /// change.
        /// </summary>
        public void RestartLevel()
        {
            var currentIndex = SceneManager.GetActiveScene().buildIndex;
            MoveToScene(currentIndex);
        }

        private void LoadScene(int buildIndex)
        {
            MoveToScene(buildIndex);
        }

        /// <summary>
        /// Moves back only when the index is above 1, so scenes 0 and 1 never step back. For
        /// example, index 3 loads 2, and index 1 does nothing.
        /// </summary>
        public void MoveToPreviousLevel()
        {
            var currentIndex = SceneManager.GetActiveScene().buildIndex;

            if (currentIndex > 1)
            {
                var prevIndex = SceneManager.GetActiveScene().buildIndex - 1;
                MoveToScene(prevIndex);
            }
        }

        public void ShowLevelSelectionScene()
        {
            MoveToScene(Constant.LEVEL_SELECTION_SCENE_INDEX);
        }

        /// <summary>
        /// Steps to the next build index and wraps to the main menu past the last scene. For
        /// example, with 6 scenes in the build, index 3 loads 4, and index 5 gives 6, which is ≥ 6,
        /// so MAIN_MENU_SCENE is loaded instead.
        /// </summary>
        public void MoveToNextLevel()
        {
            var count = SceneManager.sceneCountInBuildSettings;
            var currentIndex = SceneManager.GetActiveScene().buildIndex;

            if (currentIndex + 1 <= count)
            {
                var nextIndex = SceneManager.GetActiveScene().buildIndex + 1;
                if (nextIndex >= count)
                {
                    nextIndex = Constant.MAIN_MENU_SCENE;
                }

                MoveToScene(nextIndex);
            }
        }

        public void MoveToMainMenu()
        {
            MoveToScene(Constant.MAIN_MENU_SCENE);
        }

        /// <summary>
        /// Every scene change in this class goes through here. A paused game is resumed before the
        /// load is handed to LooaderManager, and nothing is loaded when no LooaderManager instance
        /// exists.
        /// </summary>
        public void MoveToScene(int buildIndex)
        {
            if(InputManager.Instance.IsGamePaused)
            {
                InputManager.Instance.Resume();
            }

            if(LooaderManager.Instance != null)
            {
                LooaderManager.Instance.MoveToScene(buildIndex);
            }
        }

        public void ShowBloodAndBoneExplosionEffect(Vector3 pos)
        {
            if (BoneExplosionEffectPrefab == null)
            {
                return;
            }
            // Each effect field holds only the latest instance. Every instance is destroyed after
            // 3 seconds whether or not the field has since been overwritten.
            boneExplosionEffect = Instantiate(BoneExplosionEffectPrefab, pos, Quaternion.identity);
            Destroy(boneExplosionEffect, 3.0f);
        }

        public void ShowGroundSlamEffect(Vector3 pos)
        {
            if(Fx_GroundSlamPrefab == null)
            {
                return;
            }
            groundSlamEffect = Instantiate(Fx_GroundSlamPrefab, pos, Quaternion.identity);
            Destroy(groundSlamEffect, 3.0f);
        }

        public void ShowLavaExplosionEffect(Vector3 pos)
        {
            if (LavaExplosionEffectPrefab == null)
            {
                return;
            }
            lavaExplosionEffect = Instantiate(LavaExplosionEffectPrefab, pos, Quaternion.identity);
            Destroy(lavaExplosionEffect, 3.0f);
        }

        /// <summary>
        /// Spawns the unit's own attack prefab, or the acid explosion when the unit has none. If
        /// that fallback is also missing, nothing is spawned.
        /// </summary>
        public void ShowUnitAttackEffect(MyUnit unit, Vector3 pos)
        {
            if(unit == null)
            {
                return;
            }

            var factor = unit.AttackFactor;
            GameObject fx = null;
            if (unit.AttackEffectPrefab != null)
            {
                fx = Instantiate(unit.AttackEffectPrefab, pos, Quaternion.identity);                
            }
            else
            {
                if(AcidExplosionEffectPrefab == null)
                {
                    return;
                }
                fx = Instantiate(AcidExplosionEffectPrefab, pos, Quaternion.identity);
            }

            // When the effect carries a Trap, the Trap is given the unit's AttackFactor as damage,
            // soul damage is switched on, and the attacking unit is recorded.
            var trap = fx.GetComponent<Trap>();
            if(trap != null)
            {
                trap.HitDamage = factor;
                trap.DoDamageSoul = true;

                trap.IsUnitAttackEffect = true;
                trap.Attacker = unit;
            }

            // Lifetime defaults to 3 seconds but follows the root ParticleSystem's main duration
            // when there is one. For example, a duration of 1.5 destroys the effect at 1.5
            // seconds.
            var duration = 3.0f;
            var particleSystem = fx.GetComponent<ParticleSystem>();
            if(particleSystem != null)
            {
                duration = particleSystem.main.duration;
            }
            Destroy(fx, duration);
        }

        public void ShowAcidExplosionEffect(Vector3 pos)
        {
            if (AcidExplosionEffectPrefab == null)
            {
                return;
            }

            acidExplosionEffect = Instantiate(AcidExplosionEffectPrefab, pos, Quaternion.identity);
            // The acid, water, oil and barrel explosions are all spawned at 1.5 times the prefab
            // scale and removed after 3 seconds.
            acidExplosionEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            Destroy(acidExplosionEffect, 3.0f);
        }

        public void ShowWaterExplosionEffect(Vector3 pos)
        {
            if (WaterExplosionEffectPrefab == null)
            {
                return;
            }
            waterExplosionEffect = Instantiate(WaterExplosionEffectPrefab, pos, Quaternion.identity);
            waterExplosionEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            Destroy(waterExplosionEffect, 3.0f);
        }

        public void ShowOilExplosionEffect(Vector3 pos)
        {
            if (OilExplosionEffectPrefab == null)
            {
                return;
            }
            oilExplosionEffect = Instantiate(OilExplosionEffectPrefab, pos, Quaternion.identity);
            oilExplosionEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            Destroy(oilExplosionEffect, 3.0f);
        }

        public void ShowBarrelExplosionEffect(Vector3 pos)
        {
            if (BarrelExplosionEffectPrefab == null)
            {
                return;
            }
            // The crate sound plays on every call, including each cell that ShowBurnFireEffect
            // sets alight.
            SoundManager.Instance.PlayCrateDestroySound();
            barrelExplosionEffect = Instantiate(BarrelExplosionEffectPrefab, pos, Quaternion.identity);
            barrelExplosionEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            Destroy(barrelExplosionEffect, 3.0f);
        }

        public void ShowDeathSpawnEffect(Vector3 pos)
        {
        }

        public void ShowSkeletonSpawnEffect(Vector3 pos)
        {
            if(SkeletonSpawnEffectPrefab == null)
            {
                return;
            }
            skeletonSpawnEffect = Instantiate(SkeletonSpawnEffectPrefab, pos, Quaternion.identity);
            skeletonSpawnEffect.transform.position = pos;
            // Unlike the other spawn effects, this lifetime comes from effectLastTime rather than
            // a fixed 3 seconds.
            Destroy(skeletonSpawnEffect, effectLastTime);
        }



        public void PutoffFire(MyUnit defender)
        {
            if (defender == null)
            {
                return;
            }
            PutoffFire(defender.Cell);
        }

        /// <summary>
        /// Only an OnFire cell is changed: it returns to None and its stored fire object is
        /// destroyed. Cells of any other type are left alone.
        /// </summary>
        public void PutoffFire(Cell targetCell)
        {
            if (targetCell == null)
            {
                return;
            }
            if (targetCell.cellType == CellType.OnFire)
            {
                targetCell.cellType = CellType.None;
                Destroy(targetCell.BurnEffectGO);
            }
        }

        public void ShowWizardFireHitEffect(Unit unit)
        {
            if (unit == null)
            {
                return;
            }
            // Offset that places the hit effect one unit below the unit's pivot.
            Vector3 X = new Vector3(0, -1.0f, 0);

            if (FireHitEffectPrefab != null)
            {
                var fireHit = Instantiate(FireHitEffectPrefab, unit.transform.position + X, unit.transform.rotation);
                // The effect is parented to the unit, so it follows the unit while it plays.
                fireHit.transform.SetParent(unit.transform);

                var ps = fireHit.GetComponent<ParticleSystem>();

                // The local scaling mode, the shrink and the destroy are all set up only when the
                // instance's root has a ParticleSystem. It shrinks to zero and is destroyed over
                // 1.5 × effectLastTime.
                if (ps != null)
                {
                    ps.transform.parent = unit.transform;
                    var main = ps.main;
                    main.scalingMode = ParticleSystemScalingMode.Local;
                    ps.transform.DOScale(0.0f, effectLastTime * 1.5f);
                    Destroy(fireHit.gameObject, effectLastTime * 1.5f);
                }
            }
        }

        public void ShowBurnFireEffect(Unit unit, int burnDist, bool isCurrentUnitIncluded = true, bool useRandomFactor = true, bool isGroundFire = true)
        {
            if (unit == null)
            {
                return;
            }
            if (unit.Cell == null)
            {
                return;
            }
            // A distance of 0 returns here before anything burns, even the unit's own cell. The
            // Cell overload below instead defaults to 0 and still burns the centre cell.
            if (burnDist == 0)
            {
                return;
            }

            var cell = unit.Cell;
            ShowBurnFireEffectByCell(cell, burnDist, isCurrentUnitIncluded, useRandomFactor, isGroundFire);
        }

        /// <summary>
        /// Schedules the spread as a coroutine, so only the first fire appears within this call.
        /// </summary>
        public void ShowBurnFireEffectByCell(Cell cell, int burnDist = 0, bool isCurrentUnitIncluded = true, bool useRandomFactor = true, bool isGroundFire = true)
        {
            Timing.RunCoroutine(DelayBurnEffect(cell, burnDist, isCurrentUnitIncluded, useRandomFactor, isGroundFire));
        }

        IEnumerator<float> DelayBurnEffect(Cell cell, int burnDist, bool isCurrentUnitIncluded, bool useRandomFactor, bool isGroundFire)
        {
            // The centre cell always burns as ground fire, whatever isGroundFire is. The flag
            // applies only to the surrounding cells.
            if (isCurrentUnitIncluded)
            {
                ShowBurnFireEffect(cell, true);
            }

            // Neighbours within burnDist ignite one at a time, 0.1 seconds apart, in the order
            // GetNeighbours returns them. A zero or negative distance burns only the centre.
            if (burnDist > 0)
            {
                var neighborCells = cell.GetNeighbours(CellGrid.Cells, burnDist, false);
                foreach (var nei in neighborCells)
                {
                    // The centre is skipped because it has already been handled above.
                    if (nei == cell)
                    {
                        continue;
                    }

                    if (useRandomFactor)
                    {
                        var randomVal = UnityEngine.Random.Range(0.0f, 1.0f);
                        if (randomVal > 0.0f)
                        {
                            ShowBurnFireEffect(nei, isGroundFire);
                        }
                    }
                    else
                    {
                        ShowBurnFireEffect(nei, isGroundFire);
                    }

                    yield return Timing.WaitForSeconds(0.1f);
                }
            }
        }

        public void ShowFireEnchant(Vector3 pos)
        {
            if (FireEnchant == null)
            {
                return;
            }
            // Spawns the enchant one unit above the position, rotated 270 degrees about X, and
            // removes it after 2 seconds.
            pos = pos + new Vector3(0, 1.0f, 0);
            var fireEnchant = Instantiate(FireEnchant, pos, Quaternion.Euler(new Vector3(270, 0, 0)));
            Destroy(fireEnchant, 2.0f);
        }

        public void ShowHeroBuffEffect(Hero hero)
        {
            if (hero == null)
            {
                return;
            }
            // The buff effect sits half a unit below the hero's pivot and is parented to the hero,
            // so it moves with them until it is destroyed after 3 seconds.
            var pos = new Vector3(0, -0.5f, 0);
            var delay = 3.0f;
            var buffFx = Instantiate(HeroBuffEffectPrefab, hero.transform.position + pos, Quaternion.identity);
            buffFx.transform.parent = hero.transform;
            Destroy(buffFx, delay);
        }

        public void ShowEnemyBuffEffect(MyUnit enemyBoss)
        {
            if (enemyBoss == null)
            {
                return;
            }
            var pos = new Vector3(0, -0.5f, 0);
            var delay = 3.0f;
            // Enemies use the same HeroBuffEffectPrefab, with the same offset and lifetime as
            // heroes.
            var buffFx = Instantiate(HeroBuffEffectPrefab, enemyBoss.transform.position + pos, Quaternion.identity);
            buffFx.transform.parent = enemyBoss.transform;
            Destroy(buffFx, delay);
        }

        public void ShowBurnFireEffect(Cell c, bool isGroundFire = true)
        {
            if(c == null)
            {
                return;
            }

            // A cell that is already burning, frozen or watery cannot catch fire, and neither can
            // a high cell.
            if (c.cellType == CellType.OnFire || c.cellType == CellType.OnIce || c.cellType == CellType.OnWater)
            {
                return;
            }

            if (c.PosType == CellPosType.High)
            {
                return;
            }

            c.cellType = CellType.OnFire;
            var originPos = c.transform.position;

            if(BurnFirePrefab == null)
            {
                return;
            }
            // The fire is placed at the cell's X and Z with Y fixed at 0.5, whatever the cell's
            // own height.
            var pos = new Vector3(originPos.x, 0.5f, originPos.z);
            var finalY = UnityEngine.Random.Range(0.8f, 1.0f);
            // Whatever stands on the cell gets 1000 damage applied if it has a Destructible
            // component, so crates and barrels on a burning cell are knocked out.
            if (c.UnitOnCell != null)
            {
                var destructible = c.UnitOnCell.GetComponent<DestroyIt.Destructible>();
                if (destructible != null)
                {
                    destructible.ApplyDamage(1000);
                }
            }

            ShowBarrelExplosionEffect(c.transform.position);

            var burnFire = Instantiate(BurnFirePrefab, pos, Quaternion.identity);
            // The fire object is stored on the cell so that PutoffFire can destroy it later.
            c.BurnEffectGO = burnFire;
            var fireController = burnFire.GetComponent<FireAfterExplosion>();
            if (fireController != null)
            {
                fireController.CellOnFire = c;
            }

            // Ground fire rises to a random height of 0.5–0.7 over 0.5–0.7 seconds and then stays
            // on the cell.
            if (isGroundFire)
            {
                burnFire.transform.DOLocalMoveY(UnityEngine.Random.Range(0.5f, 0.7f), UnityEngine.Random.Range(0.5f, 0.7f));
            }
            else
            {
                // Non-ground fire rises, sinks back to 0 over one second, and is destroyed 2
                // seconds after that.
                burnFire.transform.DOLocalMoveY(UnityEngine.Random.Range(0.5f, 0.7f),  UnityEngine.Random.Range(0.5f, 0.7f)).OnComplete(() =>
                {
                    burnFire.transform.DOLocalMoveY(0, 1.0f).OnComplete(() =>
                    {
                        Destroy(burnFire, 2.0f);
                    });
                });
                // The cell is reset right away, so later burns are not blocked by the OnFire check
                // and PutoffFire ignores it. BurnEffectGO still points at the fading object.
                c.cellType = CellType.None;
            }
        }

        public void ShowIceEffectByCell(Cell c, bool isGroundFire = true)
        {
        }

    }


