/*
 * Runs the battle scene's interface as a singleton. Awake finds the cell grid, unit root and
 * cameras by tag, subscribes to the grid's game and turn events, loads the saved best turn record,
 * gathers hero and enemy objects and sets soft shadows on the first directional light. Start runs
 * after Awake: it prepares the number pool, consumes the pending clear-inventory flag and, when a
 * GameManager exists, marks the enemy turn and creates the nine order-number markers. Those
 * markers are later parented to enemy units by ShowAttackOrderNumber and detached by
 * HideAttackOrderNumber. The turn-start handler removes dead enemies, resets per-turn flags and
 * shows the next-turn button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;
using System.Collections.Generic;
using ELVABEX;
using Pixelplacement;
using System.Linq;
using TigerForge;
using MEC;
using UnityEngine.Rendering.Universal;
using System;

public partial class GuiController : Singleton<GuiController>
{
    // ä¸ä¸å 
    public GameObject NextButton;
    /// <summary>
    /// Filled in Awake from the object tagged "CellGrid". If no such object or component exists, it
    /// stays null and none of the grid event handlers are attached.
    /// </summary>
    [HideInInspector]
    public CellGrid CellGrid;
    [HideInInspector]
    public Transform UnitsParent;
    /// <summary>
    /// Awake sets this to the transform of the object tagged "UnitsParent", or leaves it null when
    /// that tag is absent.
    /// </summary>
    [HideInInspector]
    public bool IsGameStarted = false;
    /// <summary>
    /// The game-over handler sets this to true. Nothing in this class resets it.
    /// </summary>
    [HideInInspector]
    public bool IsGameFinished = false;

    // ç»å¸
    public DisplayObject LevelCompleteCanvas;
    public DisplayObject LevelFailedCanvas;
    public DisplayObject GameOverCanvas;
    public DisplayObject HeroAbilityCanvas;
    public DisplayObject PauseMenuCanvas;
    public DisplayObject RestartConfirmCanvas;
    /// <summary>
    /// Awake activates this canvas and calls Solo on it, but only when it is assigned in the
    /// inspector.
    /// </summary>
    public DisplayObject HudCanvas;
    public DisplayObject FadeOutCanvas;
    public DisplayObject FadeInCanvas;
    public DisplayObject TurnInfoFadeInCanvas;
    public DisplayObject RewardCanvas;
    public DisplayObject InventoryCanvas;
    public GameObject RelicCanvas;
    public GameObject MagicInfoPanel;
    public DisplayObject MovieEffectCanvas;
    public GameObject NarrationSystem;
    public GameObject CursorCanvas;

    /// <summary>
    /// Awake looks this up by the "UICamera" tag with GetComponent. It stays null when no object
    /// has that tag.
    /// </summary>
    [HideInInspector]
    public Camera UICamera;
    /// <summary>
    /// Awake fills this with TryGetComponent from the "MainCamera" object. ShakeCameraByExplosion
    /// does nothing while it is null.
    /// </summary>
    [HideInInspector]
    public Camera MainCamera;

    // ç¸æºåé¸ä¸­çæ
    public GameObject KnightXRayAvatar;
    private GameObject knightAvatar;
    public GameObject WizardXRayAvatar;
    private GameObject wizardAvatar;
    public GameObject BarbarianXRayAvatar;
    private GameObject barbarianAvatar;

    // æ»åç®æ 
    public GameObject AttackTargetPrefab;

    //ç¹ç»è¡å¨é¡ºåº
    public GameObject Num1;
    public GameObject Num2;
    public GameObject Num3;
    public GameObject Num4;
    public GameObject Num5;
    public GameObject Num6;
    public GameObject Num7;
    public GameObject Num8;
    public GameObject Num9;
    /// <summary>
    /// Holds the single scene instance of Num1. It stays null when the Num1 prefab is unassigned,
    /// and then ShowAttackOrderNumber throws when it reaches position one.
    /// </summary>
    private GameObject num1;
    private GameObject num2;
    private GameObject num3;
    private GameObject num4;
    private GameObject num5;
    private GameObject num6;
    private GameObject num7;
    private GameObject num8;
    private GameObject num9;

    // éæç¹ææ
    // ç ¸å°ç¹æ
    public GameObject Fx_GroundSlamPrefab;
    // æ¨å¨ç®å¤´
    public GameObject Fx_PushbackArrow;
    private GameObject pushbackArrow;
    // é­æ³èå´æç¤º
    public GameObject Fx_MagicRangeIndicator;
    private GameObject magicRangeIndicator;
    // æ»å»èå´æç¤º
    public GameObject Fx_AttackRangeArrow;
    /// <summary>
    /// Holds arrow instances created from Fx_AttackRangeArrow, one list entry per object.
    /// </summary>
    private List<GameObject> attackRangeArrows;
    // æ³å¸æ¨å¨ç®å¤´
    public GameObject Fx_PushbackArrow_Wizard;
    private GameObject pushbackArrow_Wizard;
    // ä¼¤å®³æå­
    public GameObject FloatingTextPrefab;
    // ç¹å»æ§å¶
    // è´å¡å°çº¿
    public GameObject BezierLinePrefab;
    public GameObject PathBezierLinePrefab;
    // ç¹å»ä½ç½®ç¹ç¹
    public GameObject ClickPatrolPrefab;
    // ç¨æ·ç­è§
    // æ¤ç
    public GameObject ShieldEffectPrefab;
    // è¡å¨ç¹æ
    public GameObject MoveEffectPrefab;
    // è±éæç¤ºç¹æ
    public GameObject HeroSelectEffectPrefab;
    // æäººæç¤ºç¹æ
    public GameObject EnemySelectEffectPrefab;
    // è§£æçæç¤ºç¹æ
    public GameObject HostageSavedEffectPrefab;
    // æ·»å å§çº³éª·é«åæç¹æ
    public GameObject SkeletonSpawnEffectPrefab;
    // ç«éçå¼å§åææç¹æ
    public GameObject BurnFirePrefab;
    //ç«ç¼çç¹æ
    public GameObject FireHitEffectPrefab;
    // æ­»äº¡åéåç»§ç¹æ
    public GameObject DeathSpawnEffectPrefab;
    // éª¨å¤´ç ´è£ç¹æ
    public GameObject BoneExplosionEffectPrefab;
    // çå¼¹ç ´è£ç¹æ
    public GameObject LavaExplosionEffectPrefab;
    // é ç¸çç ´è£ç¹æ
    public GameObject AcidExplosionEffectPrefab;
    // æ°´æµ¸æ³¡ç ´è£ç¹æ
    public GameObject WaterExplosionEffectPrefab;
    // æ²¹æ¡¶ç ´è£ç¹æ
    public GameObject OilExplosionEffectPrefab;
    // çç®¡ç ´è£ç¹æ
    public GameObject BarrelExplosionEffectPrefab;
    // äººç¬é´ç ´è£ç¹æ
    public GameObject EnemyExplosionEffectPrefab;
    // æ²»ç äººç¬é´å¥å´ç¹æ
    public GameObject HealEnemeyEffectPrefab;
    // å­æµé¦éªçäººç¹æ
    public GameObject HeroLockEffectPrefab;
    // å¾å®³åç¹æ
    public GameObject IceHitEffectPrefab;
    // å¾åºä¸ç»å½ç¹æ
    public GameObject IceFreezeOnGroundPrefab;
    // ç ´åéç¢ç¹æ
    public GameObject DestroyObstacleEffectPrefab;
    //è±éç»å®ç¹æ
    public GameObject HeroBuffEffectPrefab;
    //é¨ç¹ç¹æï¼ç«ç¼ï¼
    public GameObject MeteorShowerPrefab;
    //é¨ç¹ç¹æï¼æ§ç¼ï¼
    public GameObject MeteorShowerPrefab2;
    //é¨ç¹ç¹æï¼é ç¸ï¼
    public GameObject AcidShowerPrefab;
    //é¨ç¹ç¹æï¼å¯ç¢å¼¹ï¼
    public GameObject IceShowerPrefab;
    //é¨ç¹ç¹æï¼æ²¹æ¡¶ï¼
    public GameObject OilShowerPrefab;
    //é¨ç¹ç¹æï¼çæçª¥æ¯ï¼
    public GameObject SmokeShowerPrefab;
    //é¨ç¹ç¹æï¼æ·§é¦ä¹é­ï¼
    public GameObject KnivesPrefab;
    //é¨ç¹ç¹æï¼éª¤é¨ä¹é­ï¼
    public GameObject LightningStrikePrefab;
    //é¨ç¹ç¹æï¼ä¿éªä¹é­ï¼
    public GameObject FlowerSlashePrefab;
    // é­åå­ç«ç¸ææ§
    public GameObject FireEnchant;

    // æ»ååå°¾çç¹æ
    public GameObject Magic_Fire_1_Prefab;      //ç«
    public GameObject Magic_Fire_2_Prefab;
    public GameObject Magic_Fire_3_Prefab;
    public GameObject Magic_Fire_4_Prefab;
    public GameObject Magic_Fire_5_Prefab;
    public GameObject Magic_Fire_6_Prefab;
    public GameObject Magic_Fire_7_Prefab;
    public GameObject Magic_Fire_8_Prefab;
    public GameObject Magic_Fire_9_Prefab;
    public GameObject Magic_Fire_10_Prefab;
    public GameObject Magic_Fire_11_Prefab;
    public GameObject Magic_Fire_12_Prefab;
    public GameObject Magic_Ice_1_Prefab;       //å°
    public GameObject Magic_Ice_2_Prefab;
    public GameObject Magic_Ice_3_Prefab;
    public GameObject Magic_Ice_4_Prefab;
    public GameObject Magic_Ice_5_Prefab;
    public GameObject Magic_Ice_6_Prefab;
    public GameObject Magic_Ice_7_Prefab;
    public GameObject Magic_Ice_8_Prefab;
    public GameObject Magic_Ice_9_Prefab;
    public GameObject Magic_Ice_10_Prefab;
    public GameObject Magic_Ice_11_Prefab;
    public GameObject Magic_Ice_12_Prefab;
    public GameObject Magic_Storm_1_Prefab;      //é£
    public GameObject Magic_Storm_2_Prefab;
    public GameObject Magic_Storm_3_Prefab;
    public GameObject Magic_Storm_4_Prefab;
    public GameObject Magic_Storm_5_Prefab;
    public GameObject Magic_Storm_6_Prefab;
    public GameObject Magic_Storm_7_Prefab;
    public GameObject Magic_Storm_8_Prefab;
    public GameObject Magic_Storm_9_Prefab;
    public GameObject Magic_Storm_10_Prefab;
    public GameObject Magic_Light_1_Prefab;       //å
    public GameObject Magic_Light_2_Prefab;
    public GameObject Magic_Light_3_Prefab;
    public GameObject Magic_Light_4_Prefab;
    public GameObject Magic_Light_5_Prefab;
    public GameObject Magic_Light_6_Prefab;
    public GameObject Magic_Light_7_Prefab;
    public GameObject Magic_Light_8_Prefab;
    public GameObject Magic_Light_9_Prefab;
    public GameObject Magic_Light_10_Prefab;
    public GameObject Magic_Light_11_Prefab;
    public GameObject Magic_Nature_1_Prefab;      //è
    public GameObject Magic_Nature_2_Prefab;
    public GameObject Magic_Nature_3_Prefab;
    public GameObject Magic_Nature_4_Prefab;
    public GameObject Magic_Nature_5_Prefab;
    public GameObject Magic_Nature_6_Prefab;
    public GameObject Magic_Nature_7_Prefab;
    public GameObject Magic_Nature_8_Prefab;
    public GameObject Magic_Nature_9_Prefab;
    public GameObject Magic_Nature_10_Prefab;

    //éç©çä½æè´´å¾
    // ç¬é´
    public GameObject ExplosiveTrapPrefab;
    // ç¬é´ç
    public GameObject ExplosionBarrelPrefab;
    // æ²¹æ¡¶
    public GameObject OilBarrelPrefab;
    // åæ§½
    public GameObject WaterBarrelPrefab;
    // é ç¸ç
    public GameObject AcidBarrelPrefab;
    // é¯é¿å¨
    public GameObject SawTrapPrefab;
    // é·æ
    public GameObject SpearTrapPrefab;
    // æç¢èæ
    public GameObject GrinderTrapPrefab;
    // å·è§
    public GameObject BladeTrapPrefab;
    // åææº
    public GameObject CutterTrapPrefab;

    // æ²¹è²ç¹æ
    public GameObject OilOnGroundPrefab;
    // è¡è²ç¹æ
    public GameObject BloodOnGroundPrefab;
    // é ¸å°ç¹æ
    public GameObject AcidOnGroundPrefab;
    // åº
    public GameObject LightningOnGroundPrefab;
    // å
    public GameObject LightOnGroundPrefab;
    // èªç¶é­æ³
    public GameObject NatureOnGroundPrefab;
    // çæ
    public GameObject SmokeOnGroundPrefab;
    // è¨­
    public GameObject StoneSpikeOnGroundPrefab;
    // æ²¼æ³½
    public GameObject SwampOnGroundPrefab;
    // è
    public GameObject GrassOnGroundPrefab;
    // èç
    public GameObject SpearOnGroundPrefab;
    // éå¢
    public GameObject GraveOnGroundPrefab;
    // è¥¿è¹ç ´ç¢
    public GameObject BoneOnGroundPrefab;
    // æ°´é¢ç¹æï¼æ°´çº¢è²ï¼
    public GameObject WaterOnGroundPrefab;
    // å°é¢ç¹æï¼åºç°è²ï¼
    public GameObject IceOnGroundPrefab;
    // å°é¢å°ºæç¹æï¼ä¸çº¿å±ï¼
    public GameObject IceSpikeOnGroundPrefab;
    // å²©å±ç¹æï¼æ££ï¼
    public GameObject RockOnGroundPrefab;
    // çæ²»å°é¢ç¹æï¼éµèçè²ï¼
    public GameObject IceHealOnGroundPrefab;

    // å¢å¤é¨è¢­å»çå°é¢ç¹æ
    public GameObject EnemyFleeGatePrefab;

    // Bossåºçç¹æé¢å¶ä½
    public GameObject GolemBossPrefab;
    // Bossåºçåæå²©åºçç¹æé¢å¶ä½
    public GameObject SlimePrefab;

    // ææåºæå²©åç ï¼çº¢è²ï¼
    // çå¼¹
    public Material LavaCellMaterial;
    // æ°´æµ¸æ³¡
    public Material WaterCellMaterial;
    // åºç°
    public Material IceCellMaterial;
    // é ç¸
    public Material AcidCellMaterial;
    // æ²¼æ³½
    public Material SwampCellMaterial;
    // ç»å°æ¯ç»æ¯
    public Material GrassCellMaterial;
    // èçå°
    public Material SpearCellMaterial;
    // ååºå°
    public Material GraveCellMaterial;
    // æªç©å¢é¨ææ¯ç»æ¯
    public Material InsideMonsterCellMaterial;

    //è§é¢
    //FOWéåµé®ç½©
    public GameObject FogOfWarPlanObj;
    //ç©å®¶è§éæç¤ºçº¿
    private GameObject pathLine;
    //æ»å»èå´æç¤ºçº¿
    private GameObject boundaryLine;
    //ç¹å»å·¡é»ç¹
    private GameObject clickPatrolObj;
    //æ¤çç¹å»
    private GameObject shieldEffectObj;
    //è¡å¨ç¹å»
    private GameObject moveEffectObj;
    //éª·é«åç»§ç¹å»
    private GameObject skeletonSpawnEffect;
    //å¼å§çç«
    private GameObject burnFireEffect;
    //éç¢ç©ä½ç ´åçç¹å»
    private GameObject destroyObstacleEffect;
    //éª¨å¤´ç¢è£ç¹æ
    private GameObject boneExplosionEffect;
    //ç ¸å°ç¹æ
    private GameObject groundSlamEffect;
    //çå¼¹ç¹æ
    private GameObject lavaExplosionEffect;
    //é ¸æ¶²ç¹æ
    private GameObject acidExplosionEffect;
    //æ°´æ§½ç¹æ
    private GameObject waterExplosionEffect;
    //æ²¹æ¡¶ç¹æ
    private GameObject oilExplosionEffect;
    //çç®¡ç¹æ
    private GameObject barrelExplosionEffect;
    //æ­»äº¡åéåç»§ç¹æ
    private GameObject deathSpawnEffect;
    //è±éé¸ä¸­ç¹æ
    private GameObject heroSelectEffectObj;
    //æäººé¸ä¸­ç¹æ
    private GameObject enemySelectEffectObj;
    //äººè´¨æææ¾ç¹æ
    private GameObject hostageSavedEffectObj;

    //åä¼
    // è±éæµç¨
    public List<GameObject> Heros;
    // æäººæµç¨
    public List<GameObject> Enemies;
    [HideInInspector]
    public int NumOfChestCollected;    // éå®ç®±æ°é
    [HideInInspector]
    public int BestRecordTurnCount;    // è®°å½åææä½³ææ
    [HideInInspector]
    public MyUnit CurrentSelectedUnit;    // å½åè¢«ç©å®¶éä¸­çåä½
    [HideInInspector]
    public int NumOfKilledByHit;    // è¢«æ­å¤å»çäººæ°
    // èº²é¿çæ»å»æ¬¡æ°
    public int TurnCount;   // æµç¨æ°
    /// <summary>
    /// Because the field is static, its value outlives this component and carries over when a scene
    /// reloads within the same run.
    /// </summary>
    private static bool doApplyCloseUp; // æ¯å¦æ§è¡è¿æ¯ç¹å

    /// <summary>
    /// Awake creates this as an empty object in the active scene.
    /// </summary>
    private GameObject helperObject;
    /// <summary>
    /// Holds the looping scale tween started by FlashNextTurnButton, so that HideNextTurnButton can
    /// stop the tween before hiding the button.
    /// </summary>
    private Tween flashingTween;
    private bool isDrawing = false;
    private bool isCursorMoving = false;
    private List<GameObject> bezierGos;

    /// <summary>
    /// Unity calls Start after every Awake in the scene, so CellGrid, the cameras and the hero and
    /// enemy lists are already filled here.
    /// </summary>
    void Start()
    {
        InitNumPool(Num1, 10);
        // The flag is cleared before the inventory is emptied, so the clear runs once per request
        // even if Start runs again in a later scene.
        if (StaticInfoManager.ClearInventoryAndEquipment)
        {
            StaticInfoManager.ClearInventoryAndEquipment = false;
            Singleton<GuiController>.Instance.ClearInventory();
        }

        // Without a GameManager the method stops here. The event listener is not registered and no
        // order-number markers are created, so ShowAttackOrderNumber would then hit null markers.
        if (Singleton<GameManager>.Instance == null)
        {
            return;
        }
        Singleton<GameManager>.Instance.IsEnemyTurn = true;

        // Hides the movie effect canvas whenever an "EnemyInPosition" event is raised through
        // TigerForge's EventManager.
        EventManager.StartListening("EnemyInPosition", HideMovieEffectCanvas);
        // Each marker is instantiated with no parent and stays in the scene until it is moved onto
        // an enemy. An unassigned prefab leaves its marker field null.
        if (Num1 != null)
        {
            num1 = Instantiate(Num1);
        }
        if (Num2 != null)
        {
            num2 = Instantiate(Num2);
        }
        if (Num3 != null)
        {
            num3 = Instantiate(Num3);
        }
        if (Num4 != null)
        {
            num4 = Instantiate(Num4);
        }
        if (Num5 != null)
        {
            num5 = Instantiate(Num5);
        }
        if (Num6 != null)
        {
            num6 = Instantiate(Num6);
        }
        if (Num7 != null)
        {
            num7 = Instantiate(Num7);
        }
        if (Num8 != null)
        {
            num8 = Instantiate(Num8);
        }
        if (Num9 != null)
        {
            num9 = Instantiate(Num9);
        }
    }

    /// <summary>
    /// Unity runs Awake before Start, so every lookup done here is ready by the time Start and the
    /// grid event handlers use it.
    /// </summary>
    void Awake()
    {
        helperObject = new GameObject();

        // ç¹å®çª¥æ¥ç®æ 
        GameObject cellGridGo = GameObject.FindGameObjectWithTag("CellGrid");
        if (cellGridGo != null)
        {
            // TryGetComponent writes straight into the public CellGrid field. The seven handlers
            // are attached only when that component is found.
            if (cellGridGo.TryGetComponent(out CellGrid))
            {
                CellGrid.GameStarted += OnGameStarted;
                CellGrid.TurnEnded += OnTurnEnded;
                CellGrid.TurnStarted += CellGrid_TurnStarted;
                CellGrid.GameFailed += OnGameFailed;
                CellGrid.GameOver += CellGrid_GameOver;
                CellGrid.GameWinned += CellGrid_GameWinned;
                CellGrid.UnitAdded += OnUnitAdded;
            }
        }
        // åä½éé¡¶ç´ç¹  
        GameObject unitPartGo = GameObject.FindGameObjectWithTag("UnitsParent");
        if (unitPartGo != null)
        {
            UnitsParent = unitPartGo.transform;
        }
        GameObject mainCamGo = GameObject.FindGameObjectWithTag("MainCamera");
        if (mainCamGo != null)
        {
            if(mainCamGo.TryGetComponent(out MainCamera))
            {
                // The cast drops the fraction, so an orthographic size of 7.8 is stored as 7.
                mainCamOrthoSize = (int)MainCamera.orthographicSize;
            }
        }

        // ä¸ç¸æº
        GameObject uiCamGo = GameObject.FindGameObjectWithTag("UICamera");
        if (uiCamGo != null)
        {
            UICamera = uiCamGo.GetComponent<Camera>();
        }
        // HUD Canvas
        if (HudCanvas != null)
        {
            HudCanvas.SetActive(true);
            HudCanvas.Solo();
        }
        // Cursor Canvas
        if (CursorCanvas != null)
        {
            CursorCanvas.SetActive(true);
        }
        
        // FOW planæ·éåµ
        if (FogOfWarPlanObj != null)
        {
            FogOfWarPlanObj.SetActive(true);
        }
        
        // è¯»åæä½³è®°å½
        int levelType = 0;
        if (Singleton<GameManager>.Instance != null)
        {
            switch (Singleton<GameManager>.Instance.LevelType)
            {
                case LevelType.MinorEnemy:
                    levelType = 4;
                    break;
                case LevelType.EliteEnemy:
                    levelType = 6;
                    break;
                case LevelType.Treasure:
                    levelType = 5;
                    break;
                case LevelType.Boss:
                    levelType = 8;
                    break;
                default:
                    levelType = 4;
                    break;
            }
        }
        // The key is built from the active scene's build index, so scene 3 reads "bestRecord3".
        // ES3 returns levelType when that key is missing.
        BestRecordTurnCount = ES3.Load<int>("bestRecord" + SceneManager.GetActiveScene().buildIndex, "elvabex.es3", levelType);

        // éç½®è±éå¯¹è±¡
        Heros = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        // éç½®æäººå¯¹è±¡
        Enemies = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
        // Boss levels can start with some enemies inactive, so this block searches for them in
        // addition to the tag search. FindObjectsOfTypeAll also returns inactive objects and
        // loaded assets.
        if (Singleton<GameManager>.Instance != null
        && Singleton<GameManager>.Instance.LevelType == LevelType.Boss)
        {
            foreach (MyUnit unit in Resources.FindObjectsOfTypeAll<MyUnit>())
            {
                if (unit == null || unit.gameObject == null)
                {
                    continue;
                }
                GameObject enemyGo = unit.gameObject;
                // A hideFlags value of None plus a valid scene excludes prefab assets and hidden
                // objects. The Contains check stops an enemy that was already found from being
                // added twice. Each matching enemy is then switched on.
                if (enemyGo.hideFlags == HideFlags.None
                    && enemyGo.CompareTag("Enemy")
                    && !Enemies.Contains(enemyGo)
                    && enemyGo.scene.IsValid())
                {
                    Enemies.Add(enemyGo);
                    if (!enemyGo.activeSelf)
                    {
                        enemyGo.SetActive(true);
                    }
                }
            }
        }

        RandomCellType = FetchRandomCellType();
        // FirstOrDefault picks the first directional light in the order FindObjectsOfType returns.
        // If there is none, the lighting stays unchanged.
        var lights = FindObjectsOfType<Light>();
        var mainLight = lights.FirstOrDefault(l => l.type == LightType.Directional);
        if (mainLight != null)
        {
            mainLight.shadows = LightShadows.Soft;
            mainLight.shadowStrength = 0.8f;
            mainLight.shadowBias = 0.05f;
            mainLight.shadowNormalBias = 0.4f;
            mainLight.shadowResolution = UnityEngine.Rendering.LightShadowResolution.VeryHigh;
            mainLight.shadowNearPlane = 0.2f;
        }
    }

    /// <summary>
    /// Sets the finished flag first, then starts ShowGameOverPanel as a MEC coroutine.
    /// </summary>
    private void CellGrid_GameOver(object sender, EventArgs e)
    {
        IsGameFinished = true;
        Debug.Log("Game Over");
        Timing.RunCoroutine(ShowGameOverPanel());
    }

    /// <summary>
    /// Runs on each grid turn start. Dead enemies are cleared first, then the per-turn flags are
    /// reset, and only after that is the UI brought back.
    /// </summary>
    private void CellGrid_TurnStarted(object sender, EventArgs e)
    {
        // æèå°ï¼éª·é«æ¼å­å¥å¶æä½ä¸º
        KillAllZombieEnemies();
        StaticInfoManager.IsOnRestSite = false;     // åªéè¿ä¸è½®å°±éè¦éç½®
        StaticInfoManager.IsRelicCure = false;  // åªéè¿ä¸è½®å°±éè¦éç½®
        StaticInfoManager.isRelicGold = false;
        StaticInfoManager.isRelicReputation = false;
        ResetFieldOfView();
        EnableUICamera();
        ShowNextTurnButton();
    }
    /// <summary>
    /// FetchAllEnemeies(true) supplies the list. Any unit still in it that is flagged IsDead is
    /// removed through KillByTrap.
    /// </summary>
    void KillAllZombieEnemies()
    {
        List<MyUnit> myUnits = FetchAllEnemeies(true);
        foreach (MyUnit mu in myUnits)
        {
            if (mu != null && mu.IsDead)
            {
                mu.KillByTrap();
            }
        }
    }

    /// <summary>
    /// Matches by substring of the object name and returns the first match in list order, so
    /// "Knight" finds "Knight(Clone)". It returns null for an empty name, an empty list, no match,
    /// or a matching object that has no Hero component.
    /// </summary>
    public Hero FetchHero(string heroName)
    {
        Hero hero = null;
        if (string.IsNullOrEmpty(heroName))
        {
            return null;
        }
        if (Heros == null || Heros.Count == 0)
        {
            return null;
        }
        foreach (GameObject heroObj in Heros)
        {
            if (heroObj.name.Contains(heroName))
            {
                hero = heroObj.GetComponent<Hero>();
                break;
            }
        }
        return hero;
    }

    /// <summary>
    /// Each marker is unparented before it is deactivated. Without this, destroying an enemy would
    /// also destroy the marker attached to it, and the nine reusable instances would be lost.
    /// </summary>
    public void HideAttackOrderNumber()
    {
        if (num1 != null)
        {
            num1.transform.parent = null;
            num1.SetActive(false);
        }
        if (num2 != null)
        {
            num2.transform.parent = null;
            num2.SetActive(false);
        }
        if (num3 != null)
        {
            num3.transform.parent = null;
            num3.SetActive(false);
        }
        if (num4 != null)
        {
            num4.transform.parent = null;
            num4.SetActive(false);
        }
        if (num5 != null)
        {
            num5.transform.parent = null;
            num5.SetActive(false);
        }
        if (num6 != null)
        {
            num6.transform.parent = null;
            num6.SetActive(false);
        }
        if (num7 != null)
        {
            num7.transform.parent = null;
            num7.SetActive(false);
        }
        if (num8 != null)
        {
            num8.transform.parent = null;
            num8.SetActive(false);
        }
        if (num9 != null)
        {
            num9.transform.parent = null;
            num9.SetActive(false);
        }
    }

    /// <summary>
    /// Enemy units are first filtered to MyUnit instances that were not just spawned and sorted by
    /// SpawnOrder. Units come back null if they are not MyUnit instances.
    /// </summary>
    public void ShowAttackOrderNumber()
    {
        List<MyUnit> myUnits = CellGrid.Units.FindAll(u => u.PlayerNumber.Equals(Constant.ENEMY_PLAYER_NUMBER)).OfType<MyUnit>()
                            .Where(u => u.IsJustSpawned == false)
                            .OrderBy(u => u.SpawnOrder)
                            .ToList();
        int i = 0;
        // Sorts by the number of traversable neighbouring cells, most first. OrderByDescending is
        // stable, so ties keep SpawnOrder order. For example, A (SpawnOrder 1, 2 free cells) and B
        // (SpawnOrder 2, 4 free cells) give B the number 1 and A the number 2.
        foreach (MyUnit mu in myUnits.OrderByDescending(u => u.Cell.GetNeighbours(CellGrid.Cells).FindAll(u.IsCellTraversable).Count))
        {
            // A null unit ends the numbering, and units after it get no marker.
            if (mu == null)
            {
                return;
            }
            i++;
            Vector3 vec = new Vector3(0f, 0.5f, 0f);
            // Only counts 1 to 9 have a case, so a tenth or later enemy passes through without a
            // marker. Markers are not hidden first: markers left over from an earlier call stay on
            // their previous units.
            switch (i)
            {
                case 1:
                    num1.SetActive(true);
                    num1.transform.parent = mu.transform;
                    // Local position and scale are relative to the enemy. The marker sits 0.5
                    // units above the enemy's pivot at three times the enemy's own scale, while
                    // its rotation is set in world space at 120 degrees around Y.
                    num1.transform.localPosition = vec;
                    num1.transform.localScale = new Vector3(3f, 3f, 3f);
                    num1.transform.rotation = Quaternion.Euler(0, 120, 0);
                    break;
                case 2:
                    num2.SetActive(true);
                    num2.transform.parent = mu.transform;
                    num2.transform.localPosition = vec;
                    num2.transform.localScale = new Vector3(3f, 3f, 3f);
                    num2.transform.rotation = Quaternion.Euler(0, 120, 0);
                    break;
                case 3:
                    num3.SetActive(true);
                    num3.transform.parent = mu.transform;
                    num3.transform.localPosition = vec;
                    num3.transform.localScale = new Vector3(3f, 3f, 3f);
                    num3.transform.rotation = Quaternion.Euler(0, 120, 0);
                    break;
                case 4:
                    num4.SetActive(true);
                    num4.transform.parent = mu.transform;
                    num4.transform.localPosition = vec;
                    num4.transform.localScale = new Vector3(3f, 3f, 3f);
                    num4.transform.rotation = Quaternion.Euler(0, 120, 0);
                    break;
                case 5:
                    num5.SetActive(true);
                    num5.transform.parent = mu.transform;
                    num5.transform.localPosition = vec;
                    num5.transform.localScale = new Vector3(3f, 3f, 3f);
                    num5.transform.rotation = Quaternion.Euler(0, 120, 0);
                    break;
                case 6:
                    num6.SetActive(true);
                    num6.transform.parent = mu.transform;
                    num6.transform.localPosition = vec;
                    num6.transform.localScale = new Vector3(3f, 3f, 3f);
                    num6.transform.rotation = Quaternion.Euler(0, 120, 0);
                    break;
                case 7:
                    num7.SetActive(true);
                    num7.transform.parent = mu.transform;
                    num7.transform.localPosition = vec;
                    num7.transform.localScale = new Vector3(3f, 3f, 3f);
                    num7.transform.rotation = Quaternion.Euler(0, 120, 0);
                    break;
                case 8:
                    num8.SetActive(true);
                    num8.transform.parent = mu.transform;
                    num8.transform.localPosition = vec;
                    num8.transform.localScale = new Vector3(3f, 3f, 3f);
                    num8.transform.rotation = Quaternion.Euler(0, 120, 0);
                    break;
                case 9:
                    num9.SetActive(true);
                    num9.transform.parent = mu.transform;
                    num9.transform.localPosition = vec;
                    num9.transform.localScale = new Vector3(3f, 3f, 3f);
                    num9.transform.rotation = Quaternion.Euler(0, 120, 0);
                    break;
            }
        }
    }

    public void ShowNextTurnButton()
    {
        if (NextButton != null)
        {
            NextButton.SetActive(true);
        }
    }
    /// <summary>
    /// The tween is killed before the button is hidden. Kill does not restore the scale, so the
    /// button keeps the size the tween had reached.
    /// </summary>
    public void HideNextTurnButton()
    {
        if (NextButton != null)
        {
            if (flashingTween != null)
            {
                flashingTween.Kill();
            }
            NextButton.SetActive(false);
        }
    }
    public void FlashNextTurnButton()
    {
        if (NextButton != null)
        {
            // Scales from the current size to 0.8 over 0.5 s and back, looping without end.
            // Calling this again without hiding the button first overwrites flashingTween, and the
            // earlier tween keeps running.
            flashingTween = NextButton.transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }
    public void ShakeCamera()
    {
    }
    public void ShakeCameraByExplosion()
    {
        if (MainCamera != null)
        {
            // Shakes the camera for 0.5 s with strength 1, 10 vibrations and 90 randomness, with
            // no snapping and fading out.
            MainCamera.transform.DOShakePosition(0.5f, 1f, 10, 90f, false, true);
        }
    }
    // /æ·»å ç©åæ¾å¥è±éèå
    public void AddInventoryItem(Reward reward)
    {
        // The item is added first and then the whole inventory object is saved, so every pickup
        // writes to storage.
        if (InventoryCanvas != null)
        {
            InventoryCanvas.gameObject.GetComponent<InventoryCanvas>().AddItem(reward);
            InventoryCanvas.gameObject.GetComponent<SaveLoad>().Save();
        }
    }

    // /æ¸ç©ºç©åæ¾å¥è±éèå
    public void ClearInventory()
    {
        if (InventoryCanvas != null)
        {
            // The saved data is deleted first, then the in-memory inventory is cleared, then Load
            // runs. Load therefore reads back state only after the deletion.
            InventoryCanvas.gameObject.GetComponent<SaveLoad>().DeleteSavedData();
            InventoryCanvas.gameObject.GetComponent<SaveLoad>().ClearInventory();
            InventoryCanvas.gameObject.GetComponent<SaveLoad>().Load();
        }
    }

    public void ShowEnemyExplosionEffect(MyUnit mu)
    {
        if (mu == null)
        {
            return;
        }
        if (BarrelExplosionEffectPrefab == null)
        {
            return;
        }
        // Uses the barrel explosion prefab at the unit's position and destroys the spawned effect
        // after 5 s. A null unit or an unassigned prefab skips it.
        Destroy(Instantiate(BarrelExplosionEffectPrefab, mu.transform.position, Quaternion.identity), 5f);
    }
}
