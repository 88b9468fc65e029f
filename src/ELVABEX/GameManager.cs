/*
 * Sets up each battle scene and keeps the saved campaign state in the elvabex.es3 file through
 * Easy Save (ES3). On Start it clears leftover spawners and lights and reads the saved difficulty.
 * It then rolls the level's rewards and energy from the scene name, spawns the enemy, hostage,
 * trap and obstacle objects, advances the saved enemy level, and scales the values by difficulty
 * and by that level. When the FinishLevelBuild event fires, it walks the heroes into place one by
 * one and then emits HeroesInPosition. The public methods read reward values, load, change and
 * save coins, reputation, experience and hero HP, and act on all units through GuiController.
 */
using Pixelplacement;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using MEC;
using TigerForge;
using DG.Tweening;

namespace ELVABEX
{
  /// <summary>
  /// On Start, SetGameValues overwrites the reward and energy fields below, so their inspector
  /// values last only until then.
  /// </summary>
  public class GameManager : Singleton<GameManager>
  {
    /// <summary>
    /// Chosen in Start from the saved DifficultyLevel. It drives spawn thresholds, reward factors,
    /// energy, the penalty fraction and EnemyStatFactor.
    /// </summary>
    [HideInInspector]
    public GameDifficulty _GameDifficulty = GameDifficulty.Normal;
    public GameMode Mode;
    [Header("Game Values")]
    public EnemyLevelUp EnemyLevel;
    [HideInInspector]
    public int NumOfPlayedMinorEnemyLevel = 0;
    [HideInInspector]
    public int NumOfPlayedEliteEnemyLevel = 0;
    [HideInInspector]
    public int NumOfPlayedTreasureEnemyLevel = 0;
    /// <summary>
    /// The Range limits apply only in the inspector. Rolled values can go past them: a boss scene
    /// rolls energy of 150 to 169 before any scaling.
    /// </summary>
    [Range(1, 5)]
    public int Reputation = 1;
    [Range(100,1000)]
    public int Coins = 100;
    [Range(1, 100)]
    public int LevelTotalEnergy = 100;
    [Range(1, 100)]
    public int ReputationTotalEnergy = 100;
    /// <summary>
    /// SetPenaltyPercentage replaces this value on Start. LoseCoins uses it as the fraction of
    /// coins that is kept, not the fraction that is lost.
    /// </summary>
    [Range(0, 1f)]
    public float PenaltyPercentage = 0.2f;
    [Range(0, 10000)]
    public int MissionCompleteExp = 0;
    [HideInInspector]
    public LevelType LevelType;
    [HideInInspector]
    public int LevelSelectSceneIndex = 1;
    [HideInInspector]
    public bool IsEnemyTurn;
    /// <summary>
    /// A value of 1 means no scaling. SetGameValues sets it from EnemyLevel, and the Fetch methods
    /// multiply their base values by it.
    /// </summary>
    [HideInInspector]
    public float LevelUpFactor = 1f;
    public int DefaultReputationTotalEnergy = 50;
    
    [Header("Ground, Hostage and Enemy Spawn")]
    public GameObject GroundEffectSpawnPrefab;
    public GameObject RandomObsSpawnPrefab;
    public GameObject RandomTrapSpawnPrefab;
    public GameObject EnemySpawnPrefab;
    public GameObject HostageSpawnPrefab;
    public GameObject CanvasPrefab;
    public LevelTheme Theme;
    public List<GameObject> LevelPrefabs;
    public int targetFrameRate = 60;
    [HideInInspector]
    public List<GameObject> Traps = new List<GameObject>();
    [Header("RTS Camera")]
    public float panSpeed = 20f;
    public float panBoarderThickness = 40f;
    public float MaxX = 5f;
    public float MinX;
    public float MinZ = 8f;
    public float MaxZ = 12f;
    public float MinY = -5f;
    public float MaxY = 10f;
    public float scrollSpeed = 20f;
    /// <summary>
    /// Set by SetGameValues when the matching prefab is assigned. These objects are kept so their
    /// spawn thresholds can be set right after instantiation.
    /// </summary>
    private GameObject enemySpawnObj;
    private GameObject enemyBeginningSpawnObj;
    private GameObject hostageSpawnObj;

    void Start()
    {
      // Default of 2 maps to Normal, both when the key is missing and through the Load default.
      int diffLevel = 2;
      // Existing spawners are cleared first, so the one SetGameValues creates is the only active
      // enemy spawner.
      this.RemoveExistingEnemySpawn();
      this.RemoveExistingLights();

      if (ES3.KeyExists("DifficultyLevel", "elvabex.es3"))
      {
        diffLevel = ES3.Load<int>("DifficultyLevel", "elvabex.es3", 2);
      }

      // A saved level outside 1 to 3 falls back to Normal in GetGameDifficulty.
      this._GameDifficulty = this.GetGameDifficulty(diffLevel);

      // Order matters. SetGameValues needs _GameDifficulty already set, and
      // SetDarkEnergyByDifficuty then scales the energy it produced. On Easy, a rolled 65 becomes
      // 52 after the reward factor and 41 after the energy step, with LevelUpFactor at 1.
      this.SetGameValues();
      this.SetDarkEnergyByDifficuty();
      this.SetPenaltyPercentage();
      // RunToPosition starts only when the FinishLevelBuild event arrives, not directly from
      // Start.
      EventManager.StartListening("FinishLevelBuild", SetupHeroes);
    }

    void SetGameValues()
    {
      int extraPoint = this.GetExtraPointByDifficulty();

      // The names are tested in order on the lowercased scene name. "final_boss" must come before
      // "boss" because it also contains "boss". A name matching several words takes the first
      // branch.
      if (SceneManager.GetActiveScene().name.ToLower().Contains("minor"))
      {
        this.LevelType = LevelType.MinorEnemy;
        // Unity's integer Random.Range excludes the upper bound, so this gives 10 to 19 and
        // Reputation gives 3 or 4.
        Coins = UnityEngine.Random.Range(10, 20);
        Reputation = UnityEngine.Random.Range(3, 5);
        MissionCompleteExp = UnityEngine.Random.Range(1000, 1500);
        LevelTotalEnergy = UnityEngine.Random.Range(60, 70);

        if (this.GroundEffectSpawnPrefab != null)
        {
          for (int s = 0; s < 1; s++)
          {
            Traps.Add(Instantiate(this.GroundEffectSpawnPrefab));
          }
        }

        if (this.EnemySpawnPrefab != null)
        {
          this.enemySpawnObj = Instantiate(this.EnemySpawnPrefab);
          // Easy gets an extra point of -1 and Elite gets +1, so the minor threshold is 5, 6 or 7.
          this.enemySpawnObj.GetComponent<EnemySpawn>().SpawnThreshHold = 6 + extraPoint;
        }

        if (this.HostageSpawnPrefab != null)
        {
          this.hostageSpawnObj = Instantiate(this.HostageSpawnPrefab);
          this.hostageSpawnObj.GetComponent<HostageSpawn>().SpawnThreshHold = 8;
        }

        if (this.RandomObsSpawnPrefab != null)
        {
          Instantiate(this.RandomObsSpawnPrefab);
        }
      }
      else if (SceneManager.GetActiveScene().name.ToLower().Contains("treasure"))
      {
        this.LevelType = LevelType.Treasure;
        Coins = UnityEngine.Random.Range(10, 20);
        Reputation = UnityEngine.Random.Range(3, 5);
        MissionCompleteExp = UnityEngine.Random.Range(500, 800);
        LevelTotalEnergy = UnityEngine.Random.Range(70, 80);

        if (this.GroundEffectSpawnPrefab != null)
        {
          for (int s = 0; s < 1; s++)
          {
            Traps.Add(Instantiate(this.GroundEffectSpawnPrefab));
          }
        }

        if (this.EnemySpawnPrefab != null)
        {
          this.enemySpawnObj = Instantiate(this.EnemySpawnPrefab);
          this.enemySpawnObj.GetComponent<EnemySpawn>().SpawnThreshHold = 7 + extraPoint;
        }

        if (this.HostageSpawnPrefab != null)
        {
          this.hostageSpawnObj = Instantiate(this.HostageSpawnPrefab);
          this.hostageSpawnObj.GetComponent<HostageSpawn>().SpawnThreshHold = 8;
        }

        if (this.RandomObsSpawnPrefab != null)
        {
          Instantiate(this.RandomObsSpawnPrefab);
        }
      }
      else if (SceneManager.GetActiveScene().name.ToLower().Contains("elite"))
      {
        this.LevelType = LevelType.EliteEnemy;
        Coins = UnityEngine.Random.Range(20, 30);
        Reputation = UnityEngine.Random.Range(5, 7);
        MissionCompleteExp = UnityEngine.Random.Range(2000, 2500);
        LevelTotalEnergy = UnityEngine.Random.Range(90, 100);

        if (this.GroundEffectSpawnPrefab != null)
        {
          for (int s = 0; s < 1; s++)
          {
            Traps.Add(Instantiate(this.GroundEffectSpawnPrefab));
          }
        }

        if (this.EnemySpawnPrefab != null)
        {
          this.enemySpawnObj = Instantiate(this.EnemySpawnPrefab);
          this.enemySpawnObj.GetComponent<EnemySpawn>().SpawnThreshHold = 7 + extraPoint;
        }

        if (this.HostageSpawnPrefab != null)
        {
          this.hostageSpawnObj = Instantiate(this.HostageSpawnPrefab);
          this.hostageSpawnObj.GetComponent<HostageSpawn>().SpawnThreshHold = 8;
        }

        if (this.RandomObsSpawnPrefab != null)
        {
          Instantiate(this.RandomObsSpawnPrefab);
        }
      }
      else if (SceneManager.GetActiveScene().name.ToLower().Contains("final_boss"))
      {
        this.LevelType = LevelType.Boss;
        Coins = UnityEngine.Random.Range(40, 50);
        Reputation = UnityEngine.Random.Range(7, 15);
        MissionCompleteExp = UnityEngine.Random.Range(5000, 7000);
        LevelTotalEnergy = UnityEngine.Random.Range(150, 170);

        if (this.GroundEffectSpawnPrefab != null)
        {
          for (int s = 0; s < 1; s++)
          {
            Traps.Add(Instantiate(this.GroundEffectSpawnPrefab));
          }
        }

        if (this.EnemySpawnPrefab != null)
        {
          this.enemySpawnObj = Instantiate(this.EnemySpawnPrefab);
          this.enemySpawnObj.GetComponent<EnemySpawn>().SpawnThreshHold = 7 + extraPoint;
        }

        if (this.HostageSpawnPrefab != null)
        {
          this.hostageSpawnObj = Instantiate(this.HostageSpawnPrefab);
          this.hostageSpawnObj.GetComponent<HostageSpawn>().SpawnThreshHold = 8;
        }

        if (this.RandomObsSpawnPrefab != null)
        {
          Instantiate(this.RandomObsSpawnPrefab);
        }
      }
      else if (SceneManager.GetActiveScene().name.ToLower().Contains("boss"))
      {
        this.LevelType = LevelType.MiniBoss;
        Coins = UnityEngine.Random.Range(20, 50);
        Reputation = UnityEngine.Random.Range(5, 15);
        MissionCompleteExp = UnityEngine.Random.Range(3000, 5000);
        LevelTotalEnergy = UnityEngine.Random.Range(120, 135);

        if (this.GroundEffectSpawnPrefab != null)
        {
          for (int s = 0; s < 1; s++)
          {
            Traps.Add(Instantiate(this.GroundEffectSpawnPrefab));
          }
        }

        if (this.EnemySpawnPrefab != null)
        {
          this.enemySpawnObj = Instantiate(this.EnemySpawnPrefab);
          this.enemySpawnObj.GetComponent<EnemySpawn>().SpawnThreshHold = 7 + extraPoint;
        }

        if (this.HostageSpawnPrefab != null)
        {
          this.hostageSpawnObj = Instantiate(this.HostageSpawnPrefab);
          this.hostageSpawnObj.GetComponent<HostageSpawn>().SpawnThreshHold = 8;
        }

        if (this.RandomObsSpawnPrefab != null)
        {
          Instantiate(this.RandomObsSpawnPrefab);
        }
      }
      else
      {
        Coins = UnityEngine.Random.Range(10, 20);
        Reputation = UnityEngine.Random.Range(3, 5);
        MissionCompleteExp = UnityEngine.Random.Range(1000, 1500);
        LevelTotalEnergy = UnityEngine.Random.Range(60, 80);

        if (this.EnemySpawnPrefab != null)
        {
          this.enemySpawnObj = Instantiate(this.EnemySpawnPrefab);
          this.enemySpawnObj.GetComponent<EnemySpawn>().SpawnThreshHold = 6 + extraPoint;
        }

        if (this.HostageSpawnPrefab != null)
        {
          this.hostageSpawnObj = Instantiate(this.HostageSpawnPrefab);
          this.hostageSpawnObj.GetComponent<HostageSpawn>().SpawnThreshHold = 8;
        }
      }

      // The difficulty factor comes first. On Elite, an elite scene rolling 25 coins gets 30 here
      // and then 42 at LevelUp2, since each step truncates to int.
      float factor = this.GetRewardFactorByDifficulty();
      Coins = (int)(Coins * factor);
      Reputation = (int)(Reputation * factor);
      MissionCompleteExp = (int)(MissionCompleteExp * factor);
      LevelTotalEnergy = (int)(LevelTotalEnergy * factor);

      // Must run after the LevelType branches above, because the level-up check depends on
      // LevelType, and before the switch below, which reads EnemyLevel.
      UpdateEnemyLevel();
      // Only these four types replace the scene's Level and Canvas_v2 objects with fresh prefab
      // instances. MiniBoss and unmatched scenes keep what the scene already has.
      if (this.LevelType == LevelType.MinorEnemy ||
        this.LevelType == LevelType.EliteEnemy ||
        this.LevelType == LevelType.Treasure ||
        this.LevelType == LevelType.Boss)
      {
        this.RemoveExistingCanvas();
        this.RemoveExistingLevelObj();
        if (this.LevelPrefabs != null)
        {
          // Null entries are dropped first so the random index always lands on an assigned prefab.
          this.LevelPrefabs.RemoveAll(n => n == null);
          GameObject instantiateLevel = Instantiate(this.LevelPrefabs[UnityEngine.Random.Range(0, this.LevelPrefabs.Count)]);
          if (instantiateLevel == null)
          {
            return;
          }
        }
        if (this.CanvasPrefab != null)
        {
          GameObject instantiatedCanvas = Instantiate(this.CanvasPrefab);
          if (instantiatedCanvas == null)
          {
            return;
          }
          GuiController gui = instantiatedCanvas.GetComponent<GuiController>();
          if (gui == null)
          {
            return;
          }
          gui.ShowInventoryCanvas();
        }
      }
      // Each step adds 0.2, from 1.2 at LevelUp1 to 2.8 at LevelUp9. None leaves LevelUpFactor at
      // its previous value, which is 1 unless it was changed earlier.
      switch (this.EnemyLevel)
      {
        case EnemyLevelUp.LevelUp1:
          this.LevelUpFactor = 1.2f;
          break;
        case EnemyLevelUp.LevelUp2:
          this.LevelUpFactor = 1.4f;
          break;
        case EnemyLevelUp.LevelUp3:
          this.LevelUpFactor = 1.6f;
          break;
        case EnemyLevelUp.LevelUp4:
          this.LevelUpFactor = 1.8f;
          break;
        case EnemyLevelUp.LevelUp5:
          this.LevelUpFactor = 2f;
          break;
        case EnemyLevelUp.LevelUp6:
          this.LevelUpFactor = 2.2f;
          break;
        case EnemyLevelUp.LevelUp7:
          this.LevelUpFactor = 2.4f;
          break;
        case EnemyLevelUp.LevelUp8:
          this.LevelUpFactor = 2.6f;
          break;
        case EnemyLevelUp.LevelUp9:
          this.LevelUpFactor = 2.8f;
          break;
        case EnemyLevelUp.None:
          break;
      }
      Coins = (int)(Coins * LevelUpFactor);
      Reputation = (int)(Reputation * LevelUpFactor);
      MissionCompleteExp = (int)(MissionCompleteExp * LevelUpFactor);
      LevelTotalEnergy = (int)(LevelTotalEnergy * LevelUpFactor);
    }

    /// <summary>
    /// Multiplies LevelTotalEnergy a second time by difficulty, after the reward factor in
    /// SetGameValues. Elite therefore gets both the 1.2 reward factor and this 1.2. Boss difficulty
    /// has no case here and stays unchanged.
    /// </summary>
    void SetDarkEnergyByDifficuty()
    {
      switch (this._GameDifficulty)
      {
        case GameDifficulty.Easy:
          this.LevelTotalEnergy = (int)(this.LevelTotalEnergy * 0.8f);
          break;
        case GameDifficulty.Normal:
          break;
        case GameDifficulty.Elite:
          this.LevelTotalEnergy = (int)(this.LevelTotalEnergy * 1.2f);
          break;
      }
    }

    void SetPenaltyPercentage()
    {
      // These are fractions kept by LoseCoins: Easy keeps 80% of coins, Normal 70%, and Elite and
      // Boss 50%.
      switch (this._GameDifficulty)
      {
        case GameDifficulty.Easy:
          this.PenaltyPercentage = 0.8f;
          break;
        case GameDifficulty.Normal:
          this.PenaltyPercentage = 0.7f;
          break;
        case GameDifficulty.Elite:
          this.PenaltyPercentage = 0.5f;
          break;
        case GameDifficulty.Boss:
          this.PenaltyPercentage = 0.5f;
          break;
      }
    }

    void RemoveExistingEnemySpawn()
    {
      GameObject[] objects = GameObject.FindGameObjectsWithTag("EnemySpawn");
      foreach (var item in objects)
      {
        if (item != null)
        {
          // Spawning is turned off before Destroy because Unity removes the object only at the end
          // of the frame. Without this, the old spawner could still act during that frame.
          item.GetComponent<EnemySpawn>().EnableSpawn = false;
          Destroy(item);
        }
      }
    }

    void RemoveExistingLights()
    {
      GameObject existingLights = GameObject.Find("Lights");
      if (existingLights != null)
      {
        // Inactive children are included, so a disabled directional light still keeps the Lights
        // object.
        Light[] allLights = existingLights.GetComponentsInChildren<Light>(true);
        bool hasDirectionalLight = false;
        if (allLights != null)
        {
          foreach (var light in allLights)
          {
            if (light != null && light.type == LightType.Directional)
            {
              hasDirectionalLight = true;
              break;
            }
          }
        }
        
        // The Lights object is destroyed only when none of its lights is directional.
        if (!hasDirectionalLight)
        {
          Destroy(existingLights);
        }
      }
    }

    void RemoveExistingLevelObj()
    {
      GameObject existingLevel = GameObject.Find("Level");
      if (existingLevel != null)
      {
        Destroy(existingLevel);
      }
    }

    void RemoveExistingCanvas()
    {
      GameObject existingCanvas = GameObject.Find("Canvas_v2");
      if (existingCanvas != null)
      {
        Destroy(existingCanvas);
      }
    }

    void SetupHeroes()
    {
      Timing.RunCoroutine(RunToPosition());
    }

    /// <summary>
    /// MEC coroutine. Each valid hero starts moving, then the loop waits 2 seconds before the next,
    /// so three heroes take about 6 seconds before HeroesInPosition is emitted. Null entries and
    /// units without a Hero component are skipped without waiting.
    /// </summary>
    IEnumerator<float> RunToPosition()
    {
      List<MyUnit> heroes = GuiController.Instance.FetchAllHeroes();
      foreach (var item in heroes)
      {
        if (item == null) continue;
        
        Hero hero = item.GetComponent<Hero>();
        if (hero == null) continue;
        
        hero.RunToPosition();
        yield return Timing.WaitForSeconds(2f);
      }
      EventManager.EmitEvent("HeroesInPosition");
      Debug.Log("发出事件: RunToPosition -> EVENT_HERO_IN_POSITION");
    }
    public void CompleteGame()
    {
      GuiController.Instance.CellGrid.OnGoalComplete();
    }

    public void GameOver()
    {
      GuiController.Instance.CellGrid.OnGameOver();
    }

    public int FetchHeroReputation()
    {
      // Scales the constant by the current enemy level. At LevelUp2 it is multiplied by 1.4 and
      // truncated.
      return (int)(Constant.HERO_DEFAULT_REPUTATION * this.LevelUpFactor);
    }

    public int FetchHostageReputation()
    {
      int baseValue = Constant.HOSTAGE_DEFAULT_REPUTATION;
      // Only 40% of the level-up bonus carries over. With LevelUpFactor 2, the factor is 1.4. The
      // result is never below 1.
      float difficultyFactor = 1.0f + (LevelUpFactor - 1.0f) * 0.4f;
      return Mathf.Max(1, (int)(baseValue * difficultyFactor));
    }

    public int FetchDarkEnergy(MyUnit mu)
    {
      // The base value depends on the unit's dark energy level, and any level not listed counts as
      // 10. A Boss unit at LevelUp2 gives 50 × 1.4 = 70.
      int value = 10;

      switch (mu.darkEnergyLevel)
      {
        case DarkEnergyLevel.Minor_1:
          value = 5;
          break;
        case DarkEnergyLevel.Minor_2:
          value = 10;
          break;
        case DarkEnergyLevel.Elite:
          value = 15;
          break;
        case DarkEnergyLevel.Boss:
          value = 50;
          break;
        default:
          value = 10;
          break;
      }

      value = (int)(value * this.LevelUpFactor);
      return value;
    }

    public int FetchNumOfPlayedLevel()
    {
      // Only minor, elite and treasure counts are summed. Mini-boss and boss plays are not
      // included.
      int num = 0;
      num += ES3.Load<int>("PlayedNumOfMinorEnemyLevel", "elvabex.es3", 0);
      num += ES3.Load<int>("PlayedNumOfEliteEnemyLevel", "elvabex.es3", 0);
      num += ES3.Load<int>("PlayedNumOfTreasureEnemyLevel", "elvabex.es3", 0);

      return num;
    }

    public void FreezeAllEnemies()
    {
      List<MyUnit> enemies = GuiController.Instance.FetchAllEnemeies();
      if (enemies == null || enemies.Count == 0) return;
      
      // Each enemy is marked as having finished both its action and its move.
      foreach (var item in enemies)
      {
        item.FinishAction();
        item.FinishMove();
      }
    }

    public int FetchRandomFactor()
    {
      // Reseeds Unity's shared random state from the clock. This also changes every later Random
      // call in the game. The result is 1 to 99, since the upper bound is excluded.
      UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
      return UnityEngine.Random.Range(1, 100);
    }

    public void RestartLevel()
    {
      // Restarting and exiting apply the same penalty: coins are cut to the difficulty's kept
      // fraction and reputation is halved.
      LoseCoins();
      LoseReputation();
    }

    public void DeleteSavedFile()
    {
      ES3.DeleteFile("elvabex.es3");
    }

    public void ExitLevel()
    {
      LoseCoins();
      LoseReputation();
    }

    /// <summary>
    /// Easy uses a fixed 0.65. Normal, Elite and any other difficulty pass their base factor
    /// through DynamicDifficultyManager when it exists. Boss difficulty falls to the default of 1.
    /// </summary>
    public float EnemyStatFactor
    { 
      get
      {
        float baseFactor;
        switch (this._GameDifficulty)
        {
          case GameDifficulty.Easy:
            baseFactor = 0.65f;
            break;
          case GameDifficulty.Normal:
            baseFactor = 1f;
            break;
          case GameDifficulty.Elite:
            baseFactor = 1.2f;
            break;
          default:
            baseFactor = 1f;
            break;
        }
        if (DynamicDifficultyManager.Instance != null && this._GameDifficulty != GameDifficulty.Easy)
        {
          return DynamicDifficultyManager.Instance.GetFinalEnemyStatFactor(baseFactor);
        }
        return baseFactor;
      }
    }

    public void ExchangeRelic()
    {

    }

    public void GainRandomRelic()
    {

    }

    /// <summary>
    /// A won level adds one to the saved play count of its kind; other kinds are not counted.
    /// </summary>
    public void AddPlayedLevel()
    {
      string key = null;
      switch (this.LevelType)
      {
        case LevelType.MinorEnemy: key = Constant.PLAYED_NUM_MINOR_ENEMY_LEVEL; break;
        case LevelType.EliteEnemy: key = Constant.PLAYED_NUM_ELITE_ENEMY_LEVEL; break;
        case LevelType.Treasure: key = Constant.PLAYED_NUM_TREASURE_ENEMY_LEVEL; break;
        case LevelType.MiniBoss: key = Constant.PLAYED_NUM_MINIBOSS_LEVEL; break;
        case LevelType.Boss: key = Constant.PLAYED_NUM_BOSS_LEVEL; break;
      }
      if (key == null) return;
      // Reads the current count with a default of 0, adds one and writes it back, so the first win
      // of a kind saves 1.
      ES3.Save<int>(key, ES3.Load<int>(key, "elvabex.es3", 0) + 1, "elvabex.es3");
    }

    public void UpdateEnemyLevel()
    {
      int numOfPlayedMinor = ES3.Load<int>("PlayedNumOfMinorEnemyLevel", "elvabex.es3", 0);
      int numOfPlayedElite = ES3.Load<int>("PlayedNumOfEliteEnemyLevel", "elvabex.es3", 0);
      int numOfPlayedTreasure = ES3.Load<int>("PlayedNumOfTreasureEnemyLevel", "elvabex.es3", 0);
      int numOfPlayedMiniBoss = ES3.Load<int>("PlayedNumMiniBossLevel", "elvabex.es3", 0);
      int numOfPlayedBoss = ES3.Load<int>("PlayedNumBossLevel", "elvabex.es3", 0);

      // A missing save starts at None. The loaded level is raised by at most one step per call and
      // saved back each time.
      this.EnemyLevel = ES3.Load<EnemyLevelUp>("EnemyLevel", "elvabex.es3", EnemyLevelUp.None);
      // Each call whose play count is at a qualifying value advances the level. Loading the same
      // scene again without a change in counts repeats the check with the same numbers.
      if (this.IsLevelUp(this.LevelType, numOfPlayedMinor, numOfPlayedElite, numOfPlayedTreasure, numOfPlayedMiniBoss, numOfPlayedBoss))
      {
        // LevelUp9 has no case, so it is the ceiling and stays as it is.
        switch (this.EnemyLevel)
        {
          case EnemyLevelUp.None:
            this.EnemyLevel = EnemyLevelUp.LevelUp1;
            break;
          case EnemyLevelUp.LevelUp1:
            this.EnemyLevel = EnemyLevelUp.LevelUp2;
            break;
          case EnemyLevelUp.LevelUp2:
            this.EnemyLevel = EnemyLevelUp.LevelUp3;
            break;
          case EnemyLevelUp.LevelUp3:
            this.EnemyLevel = EnemyLevelUp.LevelUp4;
            break;
          case EnemyLevelUp.LevelUp4:
            this.EnemyLevel = EnemyLevelUp.LevelUp5;
            break;
          case EnemyLevelUp.LevelUp5:
            this.EnemyLevel = EnemyLevelUp.LevelUp6;
            break;
          case EnemyLevelUp.LevelUp6:
            this.EnemyLevel = EnemyLevelUp.LevelUp7;
            break;
          case EnemyLevelUp.LevelUp7:
            this.EnemyLevel = EnemyLevelUp.LevelUp8;
            break;
          case EnemyLevelUp.LevelUp8:
            this.EnemyLevel = EnemyLevelUp.LevelUp9;
            break;
        }
      }
      ES3.Save<EnemyLevelUp>("EnemyLevel", this.EnemyLevel, "elvabex.es3");
    }

    bool IsLevelUp(LevelType levelType, int numPlayedMinor, int numPlayedElite, int numPlayedTreasure, int numPlayedMiniBoss, int numPlayedBoss)
    {
      switch (levelType)
      {
        case LevelType.MinorEnemy:
          // Minor levels raise the enemy level only at even counts from 2 to 10, so at most five
          // times. Counts above 10 never qualify.
          switch (numPlayedMinor)
          {
            case 2:
            case 4:
            case 6:
            case 8:
            case 10:
              return true;
          }
          break;
        case LevelType.EliteEnemy:
          // Elite, treasure, mini-boss and boss levels qualify at counts 1 to 5, so each kind can
          // raise the level at most five times.
          switch (numPlayedElite)
          {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
              return true;
          }
          break;
        case LevelType.Treasure:
          switch (numPlayedTreasure)
          {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
              return true;
          }
          break;
        case LevelType.MiniBoss:
          switch (numPlayedMiniBoss)
          {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
              return true;
          }
          break;
        case LevelType.Boss:
          switch (numPlayedBoss)
          {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
              return true;
          }
          break;
      }
      return false;
    }

    /// <summary>
    /// Added to the base enemy spawn threshold in SetGameValues. Boss difficulty and any other
    /// value add nothing.
    /// </summary>
    public int GetExtraPointByDifficulty()
    {
      switch (this._GameDifficulty)
      {
        case GameDifficulty.Easy:
          return -1;
        case GameDifficulty.Normal:
          return 0;
        case GameDifficulty.Elite:
          return 1;
        default:
          return 0;
      }
    }

    /// <summary>
    /// Multiplies coins, reputation, experience and energy in SetGameValues.
    /// </summary>
    public float GetRewardFactorByDifficulty()
    {
      switch (this._GameDifficulty)
      {
        case GameDifficulty.Easy:
          return 0.8f;
        case GameDifficulty.Normal:
          return 1;
        case GameDifficulty.Elite:
          return 1.2f;
        default:
          return 1;
      }
    }

    public GameDifficulty GetGameDifficulty(int difficultyLevel)
    {
      switch (difficultyLevel)
      {
        case 1:
          return GameDifficulty.Easy;
        case 2:
          return GameDifficulty.Normal;
        case 3:
          return GameDifficulty.Elite;
        default:
          return GameDifficulty.Normal;
      }
    }

    public void LoseCoins()
    {
      int curCoins = ES3.Load<int>("Coins", "elvabex.es3", 0);
      // Saves the kept fraction, not the loss. On Normal (0.7), 100 coins become 70. With nothing
      // saved, 0 stays 0.
      int penaltyCoins = (int)(curCoins * this.PenaltyPercentage);
      ES3.Save<int>("Coins", penaltyCoins, "elvabex.es3");
    }

    public void LoseReputation()
    {
      // A missing reputation counts as 50, so the first penalty saves 25. Odd values truncate: 7
      // becomes 3.
      int curReputation = ES3.Load<int>("Reputation", "elvabex.es3", 50);
      int penaltyReputation = (int)(curReputation * 0.5f);
      ES3.Save<int>("Reputation", penaltyReputation, "elvabex.es3");
    }

    public void LoseReputationByHostageDeath()
    {
      int curReputation = ES3.Load<int>("Reputation", "elvabex.es3", 50);
      // Reputation at 0 or below is left unchanged, so this penalty never moves a value further
      // below zero.
      if (curReputation <= 0)
      {
        Debug.Log("[GameManager] Reputation is already 0 or negative, no penalty applied");
        return;
      }
      
      float penaltyPercentage;
      // The rate is 15% below 50 and rises linearly to 20% at 150, then to 25% at 300, where the
      // clamp keeps it. At 100, the progress is 0.5 and the rate is 17.5%.
      if (curReputation < 50)
      {
        penaltyPercentage = 0.15f;
      }
      else if (curReputation <= 150)
      {
        float progress = (curReputation - 50) / 100f;
        penaltyPercentage = 0.15f + (progress * 0.05f);
      }
      else
      {
        float progress = Mathf.Clamp01((curReputation - 150) / 150f);
        penaltyPercentage = 0.20f + (progress * 0.05f);
      }
      
      // At least 3 is lost, and the result never drops below 1. At 100 the loss is 17, giving 83.
      // At 10 it is 3, giving 7. At 2 it is 3, giving 1 after the floor.
      int penaltyAmount = Mathf.Max(3, (int)(curReputation * penaltyPercentage));
      int penaltyReputation = Mathf.Max(1, curReputation - penaltyAmount);
      
      ES3.Save<int>("Reputation", penaltyReputation, "elvabex.es3");
      Debug.Log($"[GameManager] Hostage died! Reputation: {curReputation} -> {penaltyReputation} " +
                $"(Lost {penaltyAmount}, {penaltyPercentage * 100:F1}%)");
    }

    public void LoseReputationByHeroDeath()
    {
      int curReputation = ES3.Load<int>("Reputation", "elvabex.es3", 50);
      if (curReputation <= 0)
      {
        Debug.Log("[GameManager] Reputation is already 0 or negative, no penalty applied");
        return;
      }
      
      float penaltyPercentage;
      // Same curve as the hostage penalty, moved up 10 points: 25% below 50, 30% at 150, and 35%
      // from 300 upward.
      if (curReputation < 50)
      {
        penaltyPercentage = 0.25f;
      }
      else if (curReputation <= 150)
      {
        float progress = (curReputation - 50) / 100f;
        penaltyPercentage = 0.25f + (progress * 0.05f);
      }
      else
      {
        float progress = Mathf.Clamp01((curReputation - 150) / 150f);
        penaltyPercentage = 0.30f + (progress * 0.05f);
      }
      
      // At least 5 is lost and the floor is again 1. At 100 the rate is 27.5% and the loss is 27,
      // giving 73. At 4 the result is 1.
      int penaltyAmount = Mathf.Max(5, (int)(curReputation * penaltyPercentage));
      int penaltyReputation = Mathf.Max(1, curReputation - penaltyAmount);
      
      ES3.Save<int>("Reputation", penaltyReputation, "elvabex.es3");
      Debug.Log($"[GameManager] Hero died! Reputation: {curReputation} -> {penaltyReputation} " +
                $"(Lost {penaltyAmount}, {penaltyPercentage * 100:F1}%)");
    }

    /// <summary>
    /// MEC coroutine. Each enemy waits a random 0.3 to 0.5 seconds, shows both effects at its
    /// position, is deactivated and then has KillByTrap called. Later enemies die in turn, not all
    /// at once.
    /// </summary>
    public IEnumerator<float> KillAllEnemies()
    {
      List<MyUnit> enemies = GuiController.Instance.FetchAllEnemeies();
      if (enemies == null) yield return float.NegativeInfinity;
      if (enemies.Count == 0) yield return float.NegativeInfinity;
      foreach (var item in enemies)
      {
        yield return Timing.WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.5f));
        GuiController.Instance.ShowBloodAndBoneExplosionEffect(item.transform.position);
        GuiController.Instance.ShowSkeletonSpawnEffect(item.transform.position);
        item.gameObject.SetActive(false);
        item.KillByTrap();
      }
    }

    public void RecoverAllHeroHP()
    {
      List<MyUnit> heroes = GuiController.Instance.FetchAllHeroes();
      if (heroes == null) return;
      if (heroes.Count == 0) return;
      
      foreach (var item in heroes)
      {
        // Only living units are restored. Each is set to its total HP and then refreshes its
        // status display.
        if(!item.IsDead)
        {
          item.CurrentHitPoints = item.TotalHitPoints;
          item.UpdateStatus();
        }
      }
    }

    public void RecoverAllHostageHP()
    {
      // Works like RecoverAllHeroHP but over hostages.
      List<MyUnit> heroes = GuiController.Instance.FetchAllHostages();
      if (heroes == null) return;
      if (heroes.Count == 0) return;
      
      foreach (var item in heroes)
      {
        if (!item.IsDead)
        {
          item.CurrentHitPoints = item.TotalHitPoints;
          item.UpdateStatus();
        }
      }
    }

    public void AdjustCoins(int coins)
    {
      int curCoins = ES3.Load<int>("Coins", "elvabex.es3", 0);
      // A negative argument subtracts. The total is not clamped, so it can fall below zero.
      int newCoins = curCoins + coins;
      ES3.Save<int>("Coins", newCoins, "elvabex.es3");
    }

    public void AdjustReputation(int reputation)
    {
      // Uses the same default of 50 as the penalty methods when nothing is saved yet.
      int curReputation = ES3.Load<int>("Reputation", "elvabex.es3", 50);
      int newReputation = curReputation + reputation;
      ES3.Save<int>("Reputation", newReputation, "elvabex.es3");
    }

    public void AdjustExp(int exp)
    {
      int curExp = ES3.Load<int>("Experience", "elvabex.es3", 0);
      int newExp = curExp + exp;
      ES3.Save<int>("Experience", newExp, "elvabex.es3");
    }

    /// <summary>
    /// When HP is already full a gain returns and saves nothing.
    /// Otherwise the result stays between 1 and the total. The current HP defaults to the total
    /// when it has never been saved.
    /// </summary>
    public void AdjustWizardHP(int hp)
    {
      int wizardTotalHP = ES3.Load<int>("WizardTotalHitPoints", "elvabex.es3", 3);
      int wizardCurHP = ES3.Load<int>("WizardCurrentHitPoints", "elvabex.es3", wizardTotalHP);
      if (wizardTotalHP == wizardCurHP && hp >= 0) return;
      
      int result = wizardCurHP + hp;
      if (result <= 0) result = 1;
      else if (result > wizardTotalHP) result = wizardTotalHP;

      ES3.Save<int>("WizardCurrentHitPoints", result, "elvabex.es3");
    }

    public void AdjustKnightHP(int hp)
    {
      // The current HP defaults to the total when unsaved. A gain at full HP saves nothing. The
      // sum is capped at the total only, so a loss larger than the current HP saves zero or less.
      int knightTotalHP = ES3.Load<int>("KnightTotalHitPoints", "elvabex.es3", 4);
      int knightCurHP = ES3.Load<int>("KnightCurrentHitPoints", "elvabex.es3", knightTotalHP);
      if (knightTotalHP == knightCurHP && hp >= 0) return;
      
      int result = knightCurHP + hp;
      if (result > knightTotalHP) result = knightTotalHP;

      ES3.Save<int>("KnightCurrentHitPoints", result, "elvabex.es3");
    }

    public void AdjustBarbarianHP(int hp)
    {
      // Same rules as AdjustKnightHP, with a default total of 4.
      int barbarianTotalHP = ES3.Load<int>("BarbarianTotalHitPoints", "elvabex.es3", 4);
      int barbarianCurHP = ES3.Load<int>("BarbarianCurrentHitPoints", "elvabex.es3", barbarianTotalHP);
      if (barbarianTotalHP == barbarianCurHP && hp >= 0) return;
      
      int result = barbarianCurHP + hp;
      if (result > barbarianTotalHP) result = barbarianTotalHP;

      ES3.Save<int>("BarbarianCurrentHitPoints", result, "elvabex.es3");
    }

    /// <summary>
    /// Applies the same change to all three heroes. Each one follows its own clamp rules: the
    /// wizard's result stays at 1 or more, while the knight and barbarian have only the upper cap.
    /// </summary>
    public void AdjustAllHeroHP(int hp)
    {
      this.AdjustWizardHP(hp);
      this.AdjustKnightHP(hp);
      this.AdjustBarbarianHP(hp);
    }

    void OnApplicationQuit()
    {

    }

    /// <summary>
    /// Only living heroes are saved. The keys are the hero's object name (as Hero.Initialize
    /// normalises it) followed by a suffix, as Hero.Initialize reads them.
    /// </summary>
    public void SaveHeroValues()
    {
      List<MyUnit> heroes = GuiController.Instance.FetchAllHeroes();
      foreach (var item in heroes)
      {
        Hero hero = item.GetComponent<Hero>();
        if (hero == null) continue;
        // The three keys share the hero's name as a prefix, so renaming a hero object changes
        // which saved entries it writes.
        ES3.Save<int>(hero.name + "Experience", hero.Experience, "elvabex.es3");
        ES3.Save<int>(hero.name + "LEVEL", hero.Level, "elvabex.es3");
        ES3.Save<int>(hero.name + "CurrentHitPoints", hero.CurrentHitPoints, "elvabex.es3");
      }
    }
  }
}
