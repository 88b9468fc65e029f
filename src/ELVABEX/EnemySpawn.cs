/*
 * Spawns enemy units on a hex grid in two alternating phases driven by TigerForge events. Each
 * PreSpawn call either reserves free cells near a randomly chosen player unit and shows a growing
 * marker on each, or, if the previous call reserved cells, runs Spawn to place enemies on them.
 * Spawn hurts any unit now standing on a reserved cell; otherwise it places a prefab chosen by
 * RandomPickEnmeyPrefab, scales its stats, may apply a first-turn buff by level type, registers it
 * with the grid and may end the turn. The shared cells list and the isReadyToSpawn flag carry
 * state between the two phases. After "FinishEquip", a 20-second watch adds PreSpawn calls to make
 * up an expected two.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using Pixelplacement;
using DG.Tweening;
using ELVABEX;
using MEC;
using TigerForge;

namespace ELVABEX
{
    public class EnemySpawn : MonoBehaviour
    {
        /// <summary>
        /// Set by DoSpawnImmediately. Spawn reads and clears them at its end, where they decide
        /// whether the turn is ended without checking the other enemies.
        /// </summary>
        bool isZeroEnemyInstantantSpawn = false;
        bool isNotEnoughEnemyInstantantSpawn = false;

        /// <summary>
        /// Spawned enemies are parented here. It is taken from GuiController in Start and stays
        /// null when no GuiController instance exists.
        /// </summary>
        Transform unitsParent;

        /// <summary>
        /// Counts every enemy this component has spawned and becomes each unit's SpawnOrder. A
        /// value of 0 marks the very first enemy, which Boss levels use to force a boss.
        /// </summary>
        int _enemySpawnOrderCounter = 0;

        /// <summary>
        /// RandomPickEnmeyPrefab removes null entries from the minor, elite, soul and boss lists on
        /// every call; the treasure list is used as assigned.
        /// </summary>
        public List<GameObject> MinorEnemyPrefabs;
        public List<GameObject> EliteEnemyPrefabs;
        public List<GameObject> TreasureEnemyPrefabs;
        public List<GameObject> BossEnemyPrefabs;
        public List<GameObject> SoulEnemyPrefabs;

        /// <summary>
        /// When false, PreSpawn returns after counting the call but before reserving cells or
        /// spawning.
        /// </summary>
        [HideInInspector]
        public bool EnableSpawn = true;
        /// <summary>
        /// The enemy count PreSpawn tops the board up to. Start overwrites it by difficulty.
        /// </summary>
        [HideInInspector]
        public int SpawnThreshHold = 6;

        /// <summary>
        /// Cells reserved by the latest reserve phase of PreSpawn; Spawn walks them. Each reserve
        /// phase replaces the list with a new one.
        /// </summary>
        List<Cell> cells;
        /// <summary>
        /// Together with EnemySpawnDistTo this forms an inclusive hex-distance band around the
        /// target unit. With 1 and 2, only cells one or two steps away qualify.
        /// </summary>
        public int EnemySpawnDistFrom = 1; // Distance from the player
        public int EnemySpawnDistTo = 2; // Distance from the player

        /// <summary>
        /// Copied onto every spawned unit as its PlayerNumber.
        /// </summary>
        public int PlayerNumber;

        public int SpawnSpeed;

        /// <summary>
        /// Marker shown on each reserved cell. It appears one unit above the cell, starts at zero
        /// scale and grows to 1.5 over 4 seconds.
        /// </summary>
        public GameObject BoneSpawnEffectPrefab;
        private Vector3 boneSpawnEffectOffset = new Vector3(0, 1f, 0);
        private Vector3 boneSpawnEffectScale = new Vector3(1.5f, 1.5f, 1.5f);
        private float boneSpawnEffectTime = 4f;


        /// <summary>
        /// Refreshed from the live enemy list on each PreSpawn call that gets past the early
        /// returns.
        /// </summary>
        int enemyUnitsCount = 0;
        float elapsed = 0f;

        CellGrid cellGrid;

        Vector3 effectOffset = new Vector3(0, 0f, 0);
        float spawnEffectTime = 2f;

        /// <summary>
        /// Shared by the first-turn buff in Spawn and the first-turn pick in RandomPickEnmeyPrefab.
        /// Nothing in this class resets it, so only one enemy ever gets the buff during this
        /// component's life.
        /// </summary>
        private bool isEliteEnemySpawned = false;
        /// <summary>
        /// Set when a boss prefab is chosen, either by the forced first pick or by chance. It stops
        /// further forced or boosted boss picks.
        /// </summary>
        private bool isBossUnitSpawned = false; // Boss 유닛이 이미 스폰되었는지 추적
        /// <summary>
        /// True between a reserve phase that found at least one cell and the next PreSpawn call,
        /// which then spawns instead of reserving.
        /// </summary>
        bool isReadyToSpawn = false;

        /// <summary>
        /// The player unit chosen by the latest FindSpawnCell call. Spawn turns every new enemy
        /// toward it, so after several reservations all of them face the last one picked.
        /// </summary>
        Unit randomTargetUnit;
        System.Random _rnd = new System.Random();
        
        /// <summary>
        /// Hit points taken from a unit that stands on a reserved cell when the spawn resolves.
        /// </summary>
        int blockEnemeyDamage = 1;
        /// <summary>
        /// Markers created since the last hide. HideBoneSpawnEffect shrinks and destroys them, then
        /// empties the list.
        /// </summary>
        private List<GameObject> boneSpawnEffects = new List<GameObject>();
        /// <summary>
        /// Counts PreSpawn calls made within 20 seconds of StartPreSpawnTracking.
        /// CheckPreSpawnCalls compares the count with two.
        /// </summary>
        private int preSpawnCallCount = 0; // PreSpawn 호출 횟수 카운트
        private bool isTrackingPreSpawn = false; // 추적 시작 여부
        private float preSpawnTrackingStartTime = 0f; // 추적 시작 시간
        

        /// <summary>
        /// Hooks into the grid and the TigerForge events. If GuiController.Instance is null, the
        /// grid events are not joined and unitsParent and cellGrid stay null, but the PreSpawn
        /// listeners are still added.
        /// </summary>
        void Start()
        {
            if (GuiController.Instance != null)
            {
                GuiController.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
                GuiController.Instance.CellGrid.TurnEnded += CellGrid_TurnEnded;
                unitsParent = GuiController.Instance.UnitsParent;

                cellGrid = GuiController.Instance.CellGrid;
                GuiController.Instance.CellGrid.GameWinned += CellGrid_GameWinned;
            }

            TigerForge.EventManager.StartListening("HeroesInPosition", PreSpawn);

            
            // The same handler serves all three events, so any of them moves spawning on by one
            // phase.
            TigerForge.EventManager.StartListening("AIFinish", PreSpawn);
            TigerForge.EventManager.StartListening("OnlyOnePlayerLeft", PreSpawn);

            // Easy and Normal both keep 6 enemies on the board; Elite keeps 7.
            switch (GameManager.Instance._GameDifficulty)
            {
                case GameDifficulty.Easy:
                    SpawnThreshHold = 6;
                    break;
                case GameDifficulty.Normal:
                    SpawnThreshHold = 6;
                    break;
                case GameDifficulty.Elite:
                    SpawnThreshHold = 7;
                    break;
                default:
                    SpawnThreshHold = 6;
                    break;
            }
            // 프리뷰 완료 이벤트 후에 추적 시작
            TigerForge.EventManager.StartListening("FinishEquip", StartPreSpawnTracking);
        }
        
        /// <summary>
        /// Runs once per "FinishEquip". It resets the counter, opens the 20-second window and
        /// starts the check as a Unity coroutine, then stops listening so a later "FinishEquip"
        /// cannot restart the window.
        /// </summary>
        private void StartPreSpawnTracking()
        {
            isTrackingPreSpawn = true;
            preSpawnCallCount = 0;
            preSpawnTrackingStartTime = Time.time;
            StartCoroutine(CheckPreSpawnCalls());
            TigerForge.EventManager.StopListening("FinishEquip", StartPreSpawnTracking);
        }

        /// <summary>
        /// Shrinks and removes any markers still showing when the game is won.
        /// </summary>
        private void CellGrid_GameWinned(object sender, EventArgs e)
        {
            Timing.RunCoroutine(HideBoneSpawnEffect());
        }

        private void CellGrid_TurnEnded(object sender, EventArgs e)
        {
           
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {

            
        }



        private void Instance_HeroActionFinished(object sender, EventArgs e)
        {


        }

        // PreSpawn 호출 횟수를 확인하고 필요시 Spawn 호출 (프리뷰 완료 후 20초 동안 추적)
        private IEnumerator CheckPreSpawnCalls()
        {

            // 20초 대기 (프리뷰 완료 후 20초 동안 추적)
            yield return new WaitForSeconds(20f);
            // Tracking is switched off before the extra calls so they are not counted themselves.
            isTrackingPreSpawn = false;
                        
            // PreSpawn이 2번 호출되지 않았으면 누락된 횟수만큼 호출
            int expectedCalls = 2;
            // One PreSpawn call in the window gives one extra call; three or more give a negative
            // number, and the loop does nothing. Each extra call is a full PreSpawn, so it runs
            // one phase, reserve or spawn.
            int missedCalls = expectedCalls - preSpawnCallCount;
            
            for (int i = 0; i < missedCalls; i++)
            {
                // Each extra call also passes the game-finished and EnableSpawn checks, so it can
                // end up doing nothing.
                PreSpawn();
            }
        }

        /// <summary>
        /// Counting comes before the early returns, so calls made after the game ends or while
        /// spawning is disabled still count toward the expected two.
        /// </summary>
        void PreSpawn()
        {
            Debug.Log("PreSpawn called");
            if (isTrackingPreSpawn && (Time.time - preSpawnTrackingStartTime) <= 20f)
            {
                preSpawnCallCount++;
            }
            if (GuiController.Instance.IsGameFinished)
                return;

            if (!EnableSpawn)
                return;
           
            // Measured before the phase choice, so the reserve phase sizes its batch from the
            // current board.
            enemyUnitsCount = GuiController.Instance.FetchUnitsByTag("Enemy").Count;

            // Spawn phase: it uses the cells reserved by the previous call. Clearing the flag
            // makes the next call reserve again.
            if (isReadyToSpawn)
            {
                Timing.RunCoroutine(Spawn());
                isReadyToSpawn = false;
                return;
            }

            // A new list replaces the one from the last batch, so cells Spawn has finished with
            // are not walked again.
            cells = new List<Cell>();

            // With a threshold of 6 and 4 enemies on the board, 2 cells are requested. With 6 or
            // more enemies the count is zero or negative, no cell is reserved, the flag stays
            // false and the next call tries to reserve again.
            int numberToSpawn = SpawnThreshHold - enemyUnitsCount;


            if (GuiController.Instance.TurnCount == 0)
            {
                // Integer Random.Range excludes its upper bound, so this yields 3.
                numberToSpawn = UnityEngine.Random.Range(3, 4);
            }

            // FindSpawnCell can return null when no cell qualifies, so fewer cells than requested
            // may be reserved. Only the cells found get a sound and a marker.
            for (int i = 0; i < numberToSpawn; i++)
            {
                Cell cell = FindSpawnCell();
                if (cell != null)
                {
                    cells.Add(cell);
                    SoundManager.Instance.PlayEnemyPreSpawnSound();
                    ShowBoneSpawnEffect(cell);
                }
            }
            
            if (cells.Count > 0)
            {
                isReadyToSpawn = true;
            }
            // With no enemies left on the board, the player is offered the next-turn button.
            if (GuiController.Instance.FetchUnitsByTag("Enemy").Count == 0)
            {
                GuiController.Instance.ShowNextTurnButton();
            }
        }


        /// <summary>
        /// Looks only at enemies whose UnitName contains neither "Boss" nor "Soul". It returns true
        /// when there are none (zero flag set), when there is exactly one (not-enough flag set), or
        /// when none of them is melee. It returns false as soon as a melee unit is found. Two
        /// ranged enemies give true with no flag set.
        /// </summary>
        bool DoSpawnImmediately()
        {
            List<MyUnit> listEnemy = GuiController.Instance.FetchUnitsByTag("Enemy").Where(u => !u.UnitName.Contains("Boss") && !u.UnitName.Contains("Soul")).ToList();
            if (listEnemy == null)
            {
                return true;
            }
            if (listEnemy.Count == 0)
            {
                isZeroEnemyInstantantSpawn = true;
                return true;
            }
            if (listEnemy == null || listEnemy.Count <= 1)
            {
                isNotEnoughEnemyInstantantSpawn = true;
                return true;
            }
            foreach (MyUnit unit in listEnemy)
            {
                if (unit.attackType == AttackType.Melee)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Picks a random player unit as the target, then picks a random cell around it. The cell
        /// must be free, not a trap, of CellType.None, not held by a goal target, have six
        /// neighbours, lie within the distance band and not already be reserved. It returns null
        /// when there is no player unit, the target has no cell, or no cell qualifies.
        /// </summary>
        Cell FindSpawnCell()
        {
            List<Cell> unTaken;
            List<MyUnit> candidates = GuiController.Instance.FetchUnitsByTag("Player");
            if (candidates == null || candidates.Count == 0)
                return null;

            randomTargetUnit = candidates[_rnd.Next(candidates.Count)];
            if (randomTargetUnit == null)
                return null;
            if (randomTargetUnit.Cell == null)
                return null;
            // This is the grid's full cell list; it is passed to GetNeighbours.
            var HexagonGridDirections = GuiController.Instance.CellGrid.Cells;
            unTaken = GuiController.Instance.CellGrid.Cells.FindAll
            (h => h.GetComponent<Cell>().IsTaken == false
            && h.GetComponent<Cell>().IsTrap == false
            && h.GetComponent<Cell>().cellType == CellType.None
            && h.GetComponent<Cell>().IsTakenByGoalTarget == false
            && h.GetComponent<Cell>().GetNeighbours(HexagonGridDirections).Count == 6
            && h.GetComponent<Cell>().GetDistance(randomTargetUnit.Cell) >= EnemySpawnDistFrom
            && h.GetComponent<Cell>().GetDistance(randomTargetUnit.Cell) <= EnemySpawnDistTo
            && h.GetComponent<Cell>().IsAboutToSpawn == false); // 스폰 보류 중인 셀 제외
            unTaken = unTaken.OrderBy(h => _rnd.Next()).ToList(); // random
            if (unTaken == null)
                return null;
            if (unTaken.Count == 0)
                return null;
            var unTakenIndex = _rnd.Next(unTaken.Count);



            Cell cell = unTaken[unTakenIndex];
            // Marking the cell keeps later calls in the same batch from choosing it again. Spawn
            // clears the mark whether the spawn succeeds or is blocked.
            cell.IsAboutToSpawn = true; // 스폰 보류 중인 셀 표시
            return cell;
        }

        /// <summary>
        /// The cell is flagged even when no marker prefab is set. Spawn clears the flag when it
        /// resolves the cell.
        /// </summary>
        private void ShowBoneSpawnEffect(Cell c)
        {
            if (c == null)
                return;
            Vector3 target = c.transform.position;

            c.IsUnitSpawn = true;
            
            if (BoneSpawnEffectPrefab == null)
                return;
            
            // 이펙트는 타겟 위치에 1유닛 위 Y축으로 생성
            Vector3 effectPos = target + boneSpawnEffectOffset;
            GameObject effect = GameObject.Instantiate(this.BoneSpawnEffectPrefab, effectPos, Quaternion.identity);
            // The marker starts invisible and is grown by a DOTween scale tween.
            effect.transform.localScale = new Vector3(0f, 0f, 0f);
            effect.transform.DOScale(boneSpawnEffectScale, boneSpawnEffectTime);
            
            // 생성된 이펙트를 리스트에 추가하여 나중에 비활성화할 수 있도록 함
            boneSpawnEffects.Add(effect);
        }
        
        /// <summary>
        /// Works on a copy of the marker list. After a 0.5-second pause it shrinks each marker in
        /// turn, starting one every 0.5 seconds, each shrink taking 0.5 seconds. With three
        /// markers, the shrinks start at 1.0, 1.5 and 2.0 seconds. Each marker is then destroyed
        /// 0.5 seconds later, the list is cleared and any portal objects still in the scene are
        /// removed by name.
        /// </summary>
        private IEnumerator<float> HideBoneSpawnEffect()
        {
            if (boneSpawnEffects.Count == 0)
                yield break;
            
            // 생성된 이펙트 리스트를 복사 (실제로 생성된 이펙트만 처리하기 위해)
            List<GameObject> effectsToHide = new List<GameObject>(boneSpawnEffects);
            
            // 스포너에서 뼈가 나오는 연출을 보기 위해 약간의 딜레이 추가 (0.5초)
            yield return Timing.WaitForSeconds(0.5f);
            
            // 각 이펙트를 0.5초 간격으로 순차적으로 축소
            for (int i = 0; i < effectsToHide.Count; i++)
            {
                // Entries already destroyed are skipped without waiting, so only live markers add
                // 0.5 seconds each.
                if (effectsToHide[i] == null)
                    continue;
                
                yield return Timing.WaitForSeconds(0.5f);
                
                // 이펙트가 여전히 존재하는지 확인 (코루틴 실행 중 파괴되었을 수 있음)
                if (effectsToHide[i] == null)
                    continue;
                    
                Transform effectTransform = effectsToHide[i].transform;
                if (effectTransform != null)
                {
                    // 점차 축소
                    effectTransform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.5f);
                }
            }
            
            // 각 이펙트를 축소 후 파괴
            for (int i = 0; i < effectsToHide.Count; i++)
            {
                if (effectsToHide[i] != null)
                {
                    // 0.5초 후에 파괴
                    Destroy(effectsToHide[i], 0.5f);
                }
            }
            
            // 리스트 초기화
            boneSpawnEffects.Clear();
            
            // 남아 있는 포털 이펙트 GameObject 찾아서 파괴
            GameObject[] allGameObjects = GameObject.FindObjectsOfType<GameObject>();
            // FindObjectsOfType scans every active object in the scene and matches the
            // instantiated clone name exactly.
            List<GameObject> gameObjectsToDestroy = allGameObjects.Where(go => go.name == "ELVABEX_Fx_EnemyPortal(Clone)").ToList();
            
            foreach (GameObject go in gameObjectsToDestroy)
            {
                Destroy(go);
            }
        }

        /// <summary>
        /// Resolves each reserved cell in order while the markers shrink in parallel. Afterwards it
        /// decides whether to end the turn, and on turn 0 it announces "EnemyInPosition" after 3
        /// seconds. It does nothing when no cells are reserved.
        /// </summary>
        public IEnumerator<float> Spawn()
        {
            if (cells == null)
            {
                yield break;
            }
            
            if (cells.Count == 0)
            {
                yield break;
            }
            
            // 뼈 스폰 이펙트 완전히 숨김
            Timing.RunCoroutine(HideBoneSpawnEffect());

            // Step 1: 스폰 예정 셀을 하나하나 순회, 유닛이 타겟셀에 들어와 있다면 유닛에게 데미지 입힘
            for (int i = 0; i < cells.Count; i++)
            {
                // A reserved cell that became taken is not spawned on. The unit there loses
                // blockEnemeyDamage, dark energy drops by 5 even if no MyUnit is found, and the
                // reservation flags are cleared.
                if (cells[i].IsTaken) // 스폰 가능한 셀이 아니면
                {
                    // 타겟셀에 들어온 유닛에게 데미지 부여
                    if (cells[i].UnitOnCell != null)
                    {
                        MyUnit unit = cells[i].UnitOnCell.GetComponent<MyUnit>();
                        if (unit != null)
                        {
                            // "Spawn Blocked" 라는 텍스트를 유닛 위치에 표시
                            GuiController.Instance.ShowFloatingText("Spawn Blocked", Color.white, unit, 0);
                            unit.TriggerAnimation("Jump");
                            unit.CurrentHitPoints = unit.CurrentHitPoints - blockEnemeyDamage;
                            unit.UpdateStatus(0);
                            GuiController.Instance.ShowFloatingText(string.Format("-{0}", blockEnemeyDamage), Color.red, unit, 0.5f);

                            // With 1 damage, a unit at 1 hit point reaches 0 and is removed: a
                            // Hero component gets Die, the effects play, the object is deactivated
                            // and KillByTrap runs.
                            if (unit.CurrentHitPoints == 0)
                            {
                                Hero hero = unit.GetComponent<Hero>();
                                if (hero != null)
                                {
                                    hero.Die();
                                }
                                unit.TriggerAnimation("Die");
                                GuiController.Instance.ShowBloodAndBoneExplosionEffect(unit.transform.position);
                                GuiController.Instance.ShowSkeletonSpawnEffect(unit.transform.position);
                                unit.gameObject.SetActive(false);
                                unit.KillByTrap();

                            }
                        }
                    }
                    HudManager.Instance.ReduceDarkEnergy(5);
                    cells[i].IsAboutToSpawn = false; // 스폰 보류 중 상태 해제
                    cells[i].IsUnitSpawn = false;

                }
                else // 유닛 스폰 가능
                {

                    // The delay is spent only on cells that get an enemy. Three free cells put
                    // enemies down over about 0.6 seconds.
                    float d = 0.2f;
                    yield return Timing.WaitForSeconds(d);

                    GameObject unitGameObject = null;
                    
                    // 첫 번째 턴이면서 첫 번째 적이고 Boss 레벨인 경우 강제로 BossEnemyPrefabs에서 스폰
                    LevelType currentLevelType = GetLevelTypeFromSceneName();
                    // Forces a boss only for the very first enemy this component spawns on turn 0
                    // of a Boss level, and only if the boss list has entries.
                    if (currentLevelType == LevelType.Boss && 
                        GuiController.Instance.TurnCount == 0 && 
                        _enemySpawnOrderCounter == 0 && 
                        !isBossUnitSpawned &&
                        BossEnemyPrefabs != null && BossEnemyPrefabs.Count > 0)
                    {
                        unitGameObject = BossEnemyPrefabs[UnityEngine.Random.Range(0, BossEnemyPrefabs.Count)];
                        isBossUnitSpawned = true;
                        Debug.Log("[EnemySpawn] Boss level first turn, first enemy: Force spawning boss from BossEnemyPrefabs (prefab: " + unitGameObject.name + ", scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ")");
                    }
                    else
                    {
                        // RandomPickEnmeyPrefab may pick a boss itself and set isBossUnitSpawned.
                        unitGameObject = RandomPickEnmeyPrefab();
                    }
                    GameObject go = Instantiate(unitGameObject);
                    go.transform.position = cells[i].transform.position + new Vector3(0, 0, 0);
                    MyUnit unit = go.GetComponent<MyUnit>();
                    
                    // Boss 유닛 스폰 추적 (BossEnemyPrefabs에서 스폰한 경우)
                    if (currentLevelType == LevelType.Boss && BossEnemyPrefabs != null && BossEnemyPrefabs.Contains(unitGameObject))
                    {
                        isBossUnitSpawned = true;
                        Debug.Log("[EnemySpawn] Boss unit spawned: " + unitGameObject.name);
                    }

                    SoundManager.Instance.PlayEnemySpawnSound();
                    // Post-increment: the first enemy gets SpawnOrder 0 and the counter moves to
                    // 1.
                    unit.SpawnOrder = _enemySpawnOrderCounter++;
                    unit.PlayerNumber = PlayerNumber;
                    unit.Cell = cells[i].GetComponent<Cell>();
                    // Set scale with GameManager.Instance.EnemyStatFactor
                    float factor = GameManager.Instance.EnemyStatFactor;

                    // The prefab's hit points and attack are scaled by EnemyStatFactor and
                    // rounded; zero or negative bases count as 1. With factor 1.3, HP 10 gives 13
                    // and attack 3 gives 3.9, rounded to 4.
                    int baseHP = (unit.CurrentHitPoints > 0) ? unit.CurrentHitPoints : 1; // Prevent zero
                    unit.TotalHitPoints = Mathf.RoundToInt(baseHP * factor);
                    unit.CurrentHitPoints = unit.TotalHitPoints;

                    int baseATK = (unit.AttackFactor > 0) ? unit.AttackFactor : 1;       // Prevent zero
                    unit.AttackFactor = Mathf.RoundToInt(baseATK * factor);
                    // The elite and boss buffs below scale the unit's own dark-energy factor.
                    unit.DarkEnergyDamageFactor = GameManager.Instance.FetchDarkEnergy(unit);
                    
                    // Buff Elite and Boss
                    if (GuiController.Instance.TurnCount == 0)
                    {
                        // Only the first enemy spawned on turn 0 is buffed, according to the level
                        // type. Elite: attack ×2, current HP ×3, dark energy ×1.8. Treasure and
                        // MiniBoss: attack ×2, current HP ×4, range ×2, dark energy ×2.7 or ×3.
                        // Boss: attack ×3, current HP ×5, range ×2, dark energy ×3.6. All of them
                        // are scaled to 1.2.
                        LevelType currentLevel = GetLevelTypeFromSceneName();
                        if (currentLevel == LevelType.EliteEnemy)
                        {
                            if (isEliteEnemySpawned == false)
                            {
                                unit.AttackFactor *= 2;
                                unit.CurrentHitPoints *= 3;
                                // The factor is rounded after multiplying: 10 becomes 18.
                                unit.DarkEnergyDamageFactor = Mathf.RoundToInt(unit.DarkEnergyDamageFactor * 1.8f);
                                // Only the child that holds the AnimationEventHandler is enlarged.
                                unit.gameObject.GetComponentInChildren<AnimationEventHandler>().gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                                isEliteEnemySpawned = true;
                                unit.IsEliteEnemyBoss = true;
                            }
                        }
                        else if(currentLevel == LevelType.Treasure)
                        {
                            if (isEliteEnemySpawned == false)
                            {
                                unit.AttackFactor *= 2;
                                unit.CurrentHitPoints *= 4;
                                unit.AttackRange *= 2;
                                unit.DarkEnergyDamageFactor = Mathf.RoundToInt(unit.DarkEnergyDamageFactor * 2.7f);
                                unit.gameObject.GetComponentInChildren<AnimationEventHandler>().gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                                isEliteEnemySpawned = true;
                                unit.IsEliteEnemyBoss = true;
                            }
                        }
                        else if (currentLevel == LevelType.MiniBoss)
                        {
                            if (isEliteEnemySpawned == false)
                            {
                                unit.AttackFactor *= 2;
                                unit.CurrentHitPoints *= 4;
                                unit.AttackRange *= 2;
                                unit.DarkEnergyDamageFactor = Mathf.RoundToInt(unit.DarkEnergyDamageFactor * 3f);
                                unit.gameObject.GetComponentInChildren<AnimationEventHandler>().gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                                isEliteEnemySpawned = true;
                                unit.IsEliteEnemyBoss = true;
                            }
                        }
                        else if (currentLevel == LevelType.Boss)
                        {
                            if (isEliteEnemySpawned == false)
                            {
                                unit.AttackFactor *= 3;
                                unit.CurrentHitPoints *= 5;
                                unit.AttackRange *= 2;
                                unit.DarkEnergyDamageFactor = Mathf.RoundToInt(unit.DarkEnergyDamageFactor * 3.6f);
                                unit.gameObject.GetComponentInChildren<AnimationEventHandler>().gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                                isEliteEnemySpawned = true;
                                unit.IsEliteEnemyBoss = true;
                            }
                        }
                    }
                    // Initialize runs after scaling and buffs, so it sees the final stats. It
                    // fetches the dark-energy factor again, so the scaled one is put back.
                    int darkEnergy = unit.DarkEnergyDamageFactor;
                    unit.Initialize();
                    unit.DarkEnergyDamageFactor = darkEnergy;
                    // The end-of-spawn check reads this flag to tell new enemies from those
                    // already on the board.
                    unit.IsJustSpawned = true;

                    // 스폰 시 ClimbOutGround 트리거
                    Animator unitAnimator = go.GetComponentInChildren<Animator>();
                    // One climb-out trigger is chosen at random for each spawn, and only if the
                    // prefab has an Animator in its children.
                    if (unitAnimator != null)
                    {
                        switch(UnityEngine.Random.Range(0, 3))
                        {
                            case 0:
                                unitAnimator.SetTrigger("ClimbOutGround");
                                break;
                            case 1:
                                unitAnimator.SetTrigger("ClimbOutGround1");
                                break;
                            case 2:
                                unitAnimator.SetTrigger("ClimbOutGround2");
                                break;
                            case 3:
                                unitAnimator.SetTrigger("ClimbOutGround3");
                                break;
                        }
                    }

                    // The unit is registered with the grid, the grid's unit list and
                    // GuiController's enemy list, then parented under unitsParent.
                    cellGrid.AddUnit(go.transform);
                    cellGrid.Units.Add(go.GetComponent<Unit>());
                    GuiController.Instance.Enemies.Add(go);
                    go.transform.parent = unitsParent;

                    // The cell becomes occupied and its reservation flags are cleared, so
                    // FindSpawnCell skips it until it is freed.
                    cells[i].IsTaken = true;
                    cells[i].IsAboutToSpawn = false; // 스폰 완료 시 보류 중 상태 해제
                    cells[i].IsUnitSpawn = false;

                    Unit unitInfo = go.GetComponent<Unit>();

                    cells[i].UnitOnCell = unitInfo.gameObject;

                    // Faces the last target chosen during reservation, if there is one.
                    if (randomTargetUnit != null)
                    {
                        unitInfo.transform.LookAt(randomTargetUnit.transform);
                    }
                    GuiController.Instance.ShowSkeletonSpawnEffect(unitInfo.transform.position);

                }
            }

            // When the zero-enemy flag is set, the turn ends unless the not-enough flag is also
            // set; both flags are then reset.
            if (isZeroEnemyInstantantSpawn)
            {
                if (!isNotEnoughEnemyInstantantSpawn)
                    GuiController.Instance.CellGrid.EndTurn(this);

                isZeroEnemyInstantantSpawn = false;
                isNotEnoughEnemyInstantantSpawn = false;
            }
            else
            {
                // The turn ends only when every enemy is newly spawned, meaning no older enemy is
                // left to act. With no enemies at all, the loop leaves doEndTurn true, so the turn
                // ends and the next-turn button is shown.
                List<MyUnit> listAllEnemeies = GuiController.Instance.FetchAllEnemeies();
                bool doEndTurn = true;

                foreach (MyUnit enemy in listAllEnemeies)
                {
                    if (enemy.IsJustSpawned == false)
                    {
                        doEndTurn = false;
                        break;
                    }
                }
                if (doEndTurn)
                {
                    GuiController.Instance.CellGrid.EndTurn(this);
                    if (listAllEnemeies.Count == 0)
                    {
                        GuiController.Instance.ShowNextTurnButton();
                    }
                }

            }
            // On turn 0, waits 3 seconds after the spawns before emitting "EnemyInPosition".
            if (GuiController.Instance.TurnCount == 0)
            {
                yield return Timing.WaitForSeconds(3f);
                TigerForge.EventManager.EmitEvent("EnemyInPosition");
            }
        }

        /// <summary>
        /// Checks the lowercased active scene name for substrings in this order. "Stage_Elite_03"
        /// gives EliteEnemy. Any name containing "boss", including one containing "miniboss", gives
        /// Boss, so MiniBoss can only come from the GameManager fallback. With no match and no
        /// GameManager, the result is MinorEnemy.
        /// </summary>
        LevelType GetLevelTypeFromSceneName()
        {
            string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLower();
            if (sceneName.Contains("final_boss"))
            {
                return LevelType.Boss;
            }
            else if (sceneName.Contains("boss"))
            {
                return LevelType.Boss;
            }
            else if (sceneName.Contains("elite"))
            {
                return LevelType.EliteEnemy;
            }
            else if (sceneName.Contains("treasure"))
            {
                return LevelType.Treasure;
            }
            else if (sceneName.Contains("minor"))
            {
                return LevelType.MinorEnemy;
            }
            // fallback: 기존 GameManager 참조
            if (GameManager.Instance != null)
                return GameManager.Instance.LevelType;
            return LevelType.MinorEnemy;
        }

        /// <summary>
        /// Picks a prefab for one spawn. A first-turn special pick by level type comes first;
        /// otherwise two independent Random.value draws choose the pool. On MinorEnemy levels the
        /// odds are elite 20%, minor 0.8 × 0.8 = 64% and soul 16%. While any enemy on the board has
        /// a SoulEnemy component, the soul share goes to minor.
        /// </summary>
        GameObject RandomPickEnmeyPrefab()
        {
            MinorEnemyPrefabs = MinorEnemyPrefabs.Where(item => item != null).ToList();
            EliteEnemyPrefabs = EliteEnemyPrefabs.Where(item => item != null).ToList();
            SoulEnemyPrefabs = SoulEnemyPrefabs.Where(item => item != null).ToList();
            BossEnemyPrefabs = BossEnemyPrefabs.Where(item => item != null).ToList();

            bool hasSoulUnit = false;
            foreach (MyUnit soulUnit in GuiController.Instance.FetchAllEnemeies())
            {
                if (soulUnit.GetComponent<SoulEnemy>() != null)
                {
                    hasSoulUnit = true;
                    break;
                }
            }

            LevelType levelType = GetLevelTypeFromSceneName();
            // Applies only before the first-turn buff has been used. If the matching list is empty
            // or the boss is already out, it logs and falls through to the weighted pick.
            if (GuiController.Instance.TurnCount == 0 && isEliteEnemySpawned == false)
            {
                if (levelType == LevelType.EliteEnemy)
                {
                    if (EliteEnemyPrefabs != null && EliteEnemyPrefabs.Count > 0)
                    {
                        return EliteEnemyPrefabs[UnityEngine.Random.Range(0, EliteEnemyPrefabs.Count)];
                    }
                    else
                    {
                        Debug.LogWarning("EliteEnemyPrefabs is empty!");
                    }
                }
                else if (levelType == LevelType.Treasure)
                {
                    if (TreasureEnemyPrefabs != null && TreasureEnemyPrefabs.Count > 0)
                    {
                        return TreasureEnemyPrefabs[UnityEngine.Random.Range(0, TreasureEnemyPrefabs.Count)];
                    }
                    else
                    {
                        Debug.LogWarning("TreasureEnemyPrefabs is empty!");
                    }
                }
                else if (levelType == LevelType.Boss)
                {
                    // 첫 번째 턴이고 Boss 레벨이면 아직 스폰되지 않은 Boss를 강제로 스폰
                    if (!isBossUnitSpawned && BossEnemyPrefabs != null && BossEnemyPrefabs.Count > 0)
                    {
                        isBossUnitSpawned = true;
                        Debug.Log("[EnemySpawn] First turn Boss level: Spawning boss from BossEnemyPrefabs (count: " + BossEnemyPrefabs.Count + ")");
                        return BossEnemyPrefabs[UnityEngine.Random.Range(0, BossEnemyPrefabs.Count)];
                    }
                    else if (isBossUnitSpawned)
                    {
                        Debug.Log("[EnemySpawn] Boss unit already spawned, selecting from other enemy types");
                    }
                    else
                    {
                        Debug.LogWarning("BossEnemyPrefabs is empty!");
                    }
                }
            }
            
            // Level types not listed here, such as MiniBoss, draw only from the minor pool.
            switch (levelType)
            {
                case LevelType.MinorEnemy:
                    if (UnityEngine.Random.value < 0.2f)
                    {
                        return EliteEnemyPrefabs[UnityEngine.Random.Range(0, EliteEnemyPrefabs.Count)];
                    }
                    else if (UnityEngine.Random.value < 0.8f || hasSoulUnit)
                    {
                        return MinorEnemyPrefabs[UnityEngine.Random.Range(0, MinorEnemyPrefabs.Count)];
                    }
                    else
                    {
                        return SoulEnemyPrefabs[UnityEngine.Random.Range(0, SoulEnemyPrefabs.Count)];
                    }

                // Elite levels give elite 40%, minor 0.6 × 0.8 = 48% and soul 12%.
                case LevelType.EliteEnemy:
                    // Elite Enemy 스테이지에서는 Elite 유닛 나오는 확률이 높음
                    if (UnityEngine.Random.value < 0.4f)
                    {
                        return EliteEnemyPrefabs[UnityEngine.Random.Range(0, EliteEnemyPrefabs.Count)];
                    }
                    else if (UnityEngine.Random.value < 0.8f || hasSoulUnit)
                    {
                        return MinorEnemyPrefabs[UnityEngine.Random.Range(0, MinorEnemyPrefabs.Count)];
                    }
                    else
                    {
                        return SoulEnemyPrefabs[UnityEngine.Random.Range(0, SoulEnemyPrefabs.Count)];
                    }

                // Treasure levels give elite 30%, minor 56% and soul 14%.
                case LevelType.Treasure:
                    // Treasure 스테이지에서는 Elite 유닛 나오는 확률이 높음
                    if (UnityEngine.Random.value < 0.3f)
                    {
                        return EliteEnemyPrefabs[UnityEngine.Random.Range(0, EliteEnemyPrefabs.Count)];
                    }
                    else if (UnityEngine.Random.value < 0.8f || hasSoulUnit)
                    {
                        return MinorEnemyPrefabs[UnityEngine.Random.Range(0, MinorEnemyPrefabs.Count)];
                    }
                    else
                    {
                        return SoulEnemyPrefabs[UnityEngine.Random.Range(0, SoulEnemyPrefabs.Count)];
                    }

                // Until a boss is out, a boss is picked with a 50% chance on turn 0 and 30% after
                // that. Failing that, the draws give elite 50%, minor 40% and soul 10%.
                case LevelType.Boss:
                    // Boss 레벨에서 Boss 유닛이 아직 스폰되지 않았다면 Boss 유닛 스폰 확률 높임 (첫 번째 턴이면 50%, 이후는 30%)
                    if (!isBossUnitSpawned && BossEnemyPrefabs != null && BossEnemyPrefabs.Count > 0)
                    {
                        float bossSpawnChance = (GuiController.Instance.TurnCount == 0) ? 0.5f : 0.3f;
                        if (UnityEngine.Random.value < bossSpawnChance)
                        {
                            isBossUnitSpawned = true;
                            Debug.Log("[EnemySpawn] Boss level: Spawning boss from BossEnemyPrefabs (count: " + BossEnemyPrefabs.Count + ")");
                            return BossEnemyPrefabs[UnityEngine.Random.Range(0, BossEnemyPrefabs.Count)];
                        }
                    }
                    
                    // Elite Enemy와 Minor 유닛을 섞어서 스폰
                    if (UnityEngine.Random.value < 0.5f)
                    {
                        return EliteEnemyPrefabs[UnityEngine.Random.Range(0, EliteEnemyPrefabs.Count)];
                    }
                    else if (UnityEngine.Random.value < 0.8f || hasSoulUnit)
                    {
                        return MinorEnemyPrefabs[UnityEngine.Random.Range(0, MinorEnemyPrefabs.Count)];
                    }
                    else
                    {
                        return SoulEnemyPrefabs[UnityEngine.Random.Range(0, SoulEnemyPrefabs.Count)];
                    }

                default:
                    return MinorEnemyPrefabs[UnityEngine.Random.Range(0, MinorEnemyPrefabs.Count)];
            }
        }
    }
}
