/*
 * Drives a player-controlled unit on the cell grid by adding saved stats, relic effects and
 * single-use spells on top of MyUnit. Initialize loads stats for each hero from elvabex.es3, using
 * keys built from a normalised object name. The turn hooks (OnTurnStart, OnTurnEnd, DealDamage,
 * Defend, Move and UseMagic) read relic flags that UpdateRelic sets and ClearRelic resets. A spell
 * passes through three flag families: UpdateMagic marks it Added, ApplyMagic marks it Applied, and
 * UseMagic casts the first Applied spell on MagicTargetCell, marks it Used and asks GuiController
 * to remove it for this HeroName. ShowMagicIndicator and the Hide methods share one list of range
 * markers, and the static magicCount is shared by every Hero and reset at any hero's turn start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyInfo;
using UnityEngine;
using ELVABEX;
using UnityEngine.UI;
using Pixelplacement;
using System.Linq;
using IndicatorOutline.Demo;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using MEC;
using DestroyIt;

/// <summary>
/// Most state here is public boolean flags rather than collections. Adding a spell therefore means
/// adding fields in each flag family, a case in ApplyMagic and UpdateMagic, a branch in
/// ShowMagicIndicator and UseMagic, a line in the reset methods and a Use method of its own.
/// </summary>
public class Hero : MyUnit
{
    #region Relics
    /// <summary>
    /// Backing field for Relic1. In this class it is written only through the property setter, and
    /// that setter is what turns the matching relic flag on.
    /// </summary>
    [HideInInspector] public RelicEnum _relic1;
    /// <summary>
    /// Assigning a relic calls UpdateRelic, which only ever sets flags to true. Assigning
    /// RelicEnum.None or a different relic never turns an earlier flag off, so relics accumulate on
    /// the hero until ClearRelic runs.
    /// </summary>
    public RelicEnum Relic1 { get { return this._relic1; } set { this._relic1 = value; UpdateRelic(this._relic1);} }
    #endregion
    #region Magics
    /// <summary>
    /// UseMagic sets each Used flag to true right after the matching spell is cast. Nothing in this
    /// class resets them: ResetMagicAppliedStatus and ClearMagic both leave Used flags alone.
    /// </summary>
    [HideInInspector] public bool isIgnitMagicUsed;
    [HideInInspector] public bool isMeteorshowerMagicUsed_lvl1;
    [HideInInspector] public bool isBurstMagicUsed;
    [HideInInspector] public bool isMeteorshowerMagicUsed_Lvl2;
    //Magic - Traps
    [HideInInspector] public bool isExplosiveTrapMagicUsed;
    /// <summary>
    /// UseMagic sets these trap and barrel Used flags only after its taken-cell checks let the cast
    /// go through. A cast cancelled on an occupied cell leaves them unchanged.
    /// </summary>
    [HideInInspector] public bool isOilBarrelMagicUsed;
    [HideInInspector] public bool isWaterBarrelMagicUsed;
    [HideInInspector] public bool isAcidBarrelMagicUsed;
    [HideInInspector] public bool isSawTrapUsed;
    [HideInInspector] public bool isSpearTrapUsed;
    [HideInInspector] public bool isGrinderTrapUsed;
    [HideInInspector] public bool isBladeTrapUsed;
    [HideInInspector] public bool isCutterTrapUsed;
    // Fire - naked
    [HideInInspector] public bool isFire_1_Used;
    /// <summary>
    /// Numbered Fire spells have one Used flag per MagicEnum.MAGIC_FIRE_n value. The same number
    /// links each spell's Added flag, Applied flag and Use method.
    /// </summary>
    [HideInInspector] public bool isFire_2_Used;
    [HideInInspector] public bool isFire_3_Used;
    [HideInInspector] public bool isFire_4_Used;
    [HideInInspector] public bool isFire_5_Used;
    [HideInInspector] public bool isFire_6_Used;
    [HideInInspector] public bool isFire_7_Used;
    [HideInInspector] public bool isFire_8_Used;
    [HideInInspector] public bool isFire_9_Used;
    [HideInInspector] public bool isFire_10_Used;
    [HideInInspector] public bool isFire_11_Used;
    [HideInInspector] public bool isFire_12_Used;
    // Ice - naked
    [HideInInspector] public bool isIce_1_Used;
    /// <summary>
    /// Numbered Ice spells follow the Fire pattern. ShowMagic_Ice_n in GuiController does the
    /// visual work in each Use method.
    /// </summary>
    [HideInInspector] public bool isIce_2_Used;
    [HideInInspector] public bool isIce_3_Used;
    [HideInInspector] public bool isIce_4_Used;
    [HideInInspector] public bool isIce_5_Used;
    [HideInInspector] public bool isIce_6_Used;
    [HideInInspector] public bool isIce_7_Used;
    [HideInInspector] public bool isIce_8_Used;
    [HideInInspector] public bool isIce_9_Used;
    [HideInInspector] public bool isIce_10_Used;
    [HideInInspector] public bool isIce_11_Used;
    [HideInInspector] public bool isIce_12_Used;
    // Storm - naked
    [HideInInspector] public bool isStorm_1_Used;
    /// <summary>
    /// Numbered Storm spells, one through ten, each set by the matching branch of UseMagic.
    /// </summary>
    [HideInInspector] public bool isStorm_2_Used;
    [HideInInspector] public bool isStorm_3_Used;
    [HideInInspector] public bool isStorm_4_Used;
    [HideInInspector] public bool isStorm_5_Used;
    [HideInInspector] public bool isStorm_6_Used;
    [HideInInspector] public bool isStorm_7_Used;
    [HideInInspector] public bool isStorm_8_Used;
    [HideInInspector] public bool isStorm_9_Used;
    [HideInInspector] public bool isStorm_10_Used;
    // Light - naked
    [HideInInspector] public bool isLight_1_Used;
    /// <summary>
    /// Numbered Light spells, one through eleven, each set by the matching branch of UseMagic.
    /// </summary>
    [HideInInspector] public bool isLight_2_Used;
    [HideInInspector] public bool isLight_3_Used;
    [HideInInspector] public bool isLight_4_Used;
    [HideInInspector] public bool isLight_5_Used;
    [HideInInspector] public bool isLight_6_Used;
    [HideInInspector] public bool isLight_7_Used;
    [HideInInspector] public bool isLight_8_Used;
    [HideInInspector] public bool isLight_9_Used;
    [HideInInspector] public bool isLight_10_Used;
    [HideInInspector] public bool isLight_11_Used;
    // Nature - naked
    [HideInInspector] public bool isNature_1_Used;
    /// <summary>
    /// Numbered Nature spells, linked to MagicEnum.MAGIC_NATURE_n through the switch statements and
    /// else-if chains further down.
    /// </summary>
    [HideInInspector] public bool isNature_2_Used;
    [HideInInspector] public bool isNature_3_Used;
    [HideInInspector] public bool isNature_4_Used;
    [HideInInspector] public bool isNature_5_Used;
    [HideInInspector] public bool isNature_6_Used;
    [HideInInspector] public bool isNature_7_Used;
    [HideInInspector] public bool isNature_8_Used;
    [HideInInspector] public bool isNature_9_Used;
    [HideInInspector] public bool isNature_10_Used;

    #endregion
    /// <summary>
    /// GroundAttackKnockBack spawns this prefab one unit above the struck cell, scales it to half
    /// size and destroys it after five seconds.
    /// </summary>
    [Header("Hero Prefabs")]
    public GameObject GroundHitEffectPrefab;
    [Header("Hero Avartar Image")]
    public Sprite AvartarImg;
    private Button _specialAbilityButton;
    /// <summary>
    /// Start replaces both fields from GuiController whenever that singleton exists, so Inspector
    /// values only matter when it does not.
    /// </summary>
    public Transform unitsParent;
    public CellGrid cellGrid;
    private float cellGridOffset;
    /// <summary>
    /// Center cell for spell previews and casts; it has to be set before ShowMagicIndicator or
    /// UseMagic. The trap and barrel casts may overwrite it with a random free cell next to the
    /// hero, and later previews then use that replacement.
    /// </summary>
    [HideInInspector] public Cell MagicTargetCell;
    /// <summary>
    /// Set when the Rain spell is cast. It is paired with isRainMagicApplied and isRainMagicAdded,
    /// which are declared further down.
    /// </summary>
    [HideInInspector] public bool isRainMagicUsed;
    // Water - naked
    [HideInInspector] public bool isIceConeMagicUsed;
    /// <summary>
    /// Water spell Used flags, set in UseMagic's branches for the ice cone, freeze and heal casts.
    /// </summary>
    [HideInInspector] public bool isIceConeMagicUsed_Lvl1;
    [HideInInspector] public bool isIceFreezeMagicUsed;
    [HideInInspector] public bool isIceHealMagicUsed;
    // Dirt - naked
    [HideInInspector] public bool isRockMagicUsed;
    /// <summary>
    /// Ground and element spell Used flags, each set by the matching UseMagic branch just before
    /// its Use method runs.
    /// </summary>
    [HideInInspector] public bool isOilMagicUsed;
    [HideInInspector] public bool isAcidMagicUsed;
    [HideInInspector] public bool isLightningMagicUsed;
    [HideInInspector] public bool isSmokeMagicUsed;
    [HideInInspector] public bool isStoneSpikeMagicUsed;
    [HideInInspector] public bool isSwampMagicUsed;
    /// <summary>
    /// Marker objects for the current spell range preview. Despite the name, it holds the markers
    /// for every spell. ShowMagicRangeIndicator fills it, and HideRainMagicIndicator destroys its
    /// live objects.
    /// </summary>
    private List<GameObject> rainIndicatorList = new List<GameObject>();
    /// <summary>
    /// Backing field for Magic1, written only by the property setter below.
    /// </summary>
    [HideInInspector] private MagicEnum _magic;
    /// <summary>
    /// Assigning a spell calls UpdateMagic, which sets that spell's Added flag. Earlier Added flags
    /// stay set, so assigning several spells one after another leaves all of them marked as held.
    /// </summary>
    public MagicEnum Magic1 { get { return this._magic; } set { this._magic = value; UpdateMagic(this._magic); } }
    /// <summary>
    /// Cleared at every OnTurnStart, so it only covers the current turn.
    /// </summary>
    [HideInInspector] public bool IsRepeatableSKillUsed;
    [Header("Additonal Amount by Equipment")]
    [HideInInspector] public int AdditionalAttackAmt;
    [Header("Additonal Amount by Equipment")]
    [HideInInspector] public int AdditionalDefenseAmt;
    [HideInInspector] public int AdditionalHitPointAmt;
    [HideInInspector] public int AdditionalHitPointMaxAmt;
    [HideInInspector] public int AdditionalMovementAmt;
    /// <summary>
    /// Private generator used only by FindRandomCell, both to shuffle the candidate cells and to
    /// pick one.
    /// </summary>
    private System.Random _rnd = new System.Random();
    /// <summary>
    /// Turn-end counters for relics that fire every few turns. Each starts at 1, and OnTurnEnd
    /// increments it before the modulo test. A period of 3 therefore fires first at the second turn
    /// end (1 to 2, then 2 to 3) and then at every third turn end after that.
    /// </summary>
    int energyCount = 1;
    /// <summary>
    /// The Strategy counters use a period of 2, and DealDamage sets them back to 1. The turn end
    /// after an attack therefore raises them to 2 and fires.
    /// </summary>
    int strategyCount = 1;
    int strategyAttackCount = 1;
    int strategyDefenseCount = 1;
    int strategyActionCount = 1;
    int healingCount = 1;
    /// <summary>
    /// doubleDamageCount, doubleActionCount, fortressCount and evadeCount go up at every living
    /// turn end whether or not their relic is held. A relic gained mid-battle continues from the
    /// current count.
    /// </summary>
    int doubleDamageCount = 1;
    int doubleActionCount = 1;
    /// <summary>
    /// Used by the Lose relic with a period of 3, and only advanced while that relic is held.
    /// </summary>
    int loseCount = 1;
    int fortressCount = 1;
    int evadeCount = 1;
    
    #region Relic Magic
    /// <summary>
    /// Relic flags. UpdateRelic sets them, ClearRelic resets all of them, and the turn, attack,
    /// defence and magic hooks read them. Several are one-shot and clear themselves when they fire:
    /// Anger and its variants, Stimulate, Hard, Potion, Ignore and both Promote flags.
    /// </summary>
    [HideInInspector] public bool isRelicShield;
    [HideInInspector] public bool isRelicAttack;
    [HideInInspector] public bool isRelicAction;
    [HideInInspector] public bool isRelicMove;
    [HideInInspector] public bool isRelicDoubleDamageWithoutMoving;
    /// <summary>
    /// Copies of the three relics that depend on not moving. OnTurnEnd and UpdateByRelic copy each
    /// relic flag into its copy. Move clears all three copies, and DealDamage also clears the
    /// act-twice copy, so each bonus lasts only until the hero moves or, for act-twice, attacks.
    /// </summary>
    private bool isRelicDoubleDamageWithoutMoving_Clone;
    [HideInInspector] public bool isRelicDoubleDefenseWithoutMoving;
    private bool isRelicDoubleDefenseWithoutMoving_Clone;
    [HideInInspector] public bool isRelicActTwiceWithoutMoving;
    private bool isRelicActTwiceWithoutMoving_Clone;
    [HideInInspector] public bool isRelicArmored;
    [HideInInspector] public bool isNoDamageByFireOrLightning;
    [HideInInspector] public bool HasAllHeroRelic;
    [HideInInspector] public bool isRelicPotion;
    [HideInInspector] public bool isRelicWarArt;
    [HideInInspector] public bool isRelicVulnerable;
    [HideInInspector] public bool isRelicAnger;
    [HideInInspector] public bool isRelicAnger_Defense;
    [HideInInspector] public bool isRelicAnger_Action;
    [HideInInspector] public bool isRelicFocus;
    [HideInInspector] public bool isRelicEnergy;
    [HideInInspector] public bool isRelicRageAttack;
    [HideInInspector] public bool isRelicRecover;
    [HideInInspector] public bool isRelicRedSkull;
    [HideInInspector] public bool isRelicCure;
    [HideInInspector] public bool isRelicGold;
    [HideInInspector] public bool isRelicReputation;
    [HideInInspector] public bool isRelicStrategy;
    [HideInInspector] public bool isRelicStrategyAttack;
    [HideInInspector] public bool isRelicStrategyDefense;
    [HideInInspector] public bool isRelicStrategyAction;
    [HideInInspector] public bool isRelicHealing;
    [HideInInspector] public bool isRelicIgnore;
    [HideInInspector] public bool isRelicSuprise;
    [HideInInspector] public bool isRelicDoubleDamage;
    [HideInInspector] public bool isRelicDoubleAction;
    [HideInInspector] public bool isRelicAntiAttack;
    [HideInInspector] public bool isRelicMagic;
    /// <summary>
    /// Static, so it counts casts by all heroes together. UseMagic increments it, any hero's
    /// OnTurnStart sets it back to 0, and the Magic relic compares it with 3.
    /// </summary>
    private static int magicCount = 0;
    [HideInInspector] public bool isRelicLose;
    [HideInInspector] public bool isRelicStimulate;
    [HideInInspector] public bool isRelicAbundant;
    [HideInInspector] public bool isRelicAbundant_Defense;
    [HideInInspector] public bool isRelicFortress;
    [HideInInspector] public bool isRelicBreak;
    [HideInInspector] public bool isRelicEvade;
    [HideInInspector] public bool isRelicPromote;
    [HideInInspector] public bool isRelicPromote_Elite;
    [HideInInspector] public bool isRelicBloody;
    [HideInInspector] public bool isRelicForesee;
    [HideInInspector] public bool isRelicBloodLose;
    [HideInInspector] public bool isRelicAcientCoin;
    [HideInInspector] public bool isRelicAcient_Reputation;
    [HideInInspector] public bool isRelicAcient_Exp;
    [HideInInspector] public bool isRelicNoLock;
    [HideInInspector] public bool isRelicHard;
    [HideInInspector] public bool isRelicRandom;
    [HideInInspector] public bool isRelicDoubleHeal;
    [HideInInspector] public bool isRelicLower;
    [HideInInspector] public bool isRelicMagicHeal;
    [HideInInspector] public bool isRelicTreasure;
    [HideInInspector] public bool isRelicTreasure_Reputation;
    #endregion

    #region Hero Once Magic
    /// <summary>
    /// Added flags mark the spells a hero holds. UpdateMagic sets them and ClearMagic resets the
    /// ones it lists. The casting code in this class reads the Applied flags instead.
    /// </summary>
    [HideInInspector] public bool isIgnitMagicAdded;
    [HideInInspector] public bool isMeteorshowerMagicAdded_lvl1;
    [HideInInspector] public bool isBurstMagicAdded;
    [HideInInspector] public bool isMeteorshowerMagicAdded_Lvl2;
    [HideInInspector] public bool isRainMagicAdded;
    [HideInInspector] public bool isIceConeMagicAdded;
    [HideInInspector] public bool isIceConeMagicAdded_Lvl1;
    [HideInInspector] public bool isIceFreezeMagicAdded;
    [HideInInspector] public bool isIceHealMagicAdded;
    [HideInInspector] public bool isRockMagicAdded;
    [HideInInspector] public bool isOilMagicAdded;
    [HideInInspector] public bool isAcidMagicAdded;
    [HideInInspector] public bool isLightningMagicAdded;
    [HideInInspector] public bool isSmokeMagicAdded;
    [HideInInspector] public bool isStoneSpikeMagicAdded;
    [HideInInspector] public bool isSwampMagicAdded;
    [HideInInspector] public bool isExplosiveTrapMagicAdded;
    [HideInInspector] public bool isOilBarrelMagicAdded;
    [HideInInspector] public bool isWaterBarrelMagicAdded;
    [HideInInspector] public bool isAcidBarrelMagicAdded;
    [HideInInspector] public bool isSawTrapAdded;
    [HideInInspector] public bool isSpearTrapAdded;
    [HideInInspector] public bool isGrinderTrapAdded;
    [HideInInspector] public bool isBladeTrapAdded;
    [HideInInspector] public bool isCutterTrapAdded;
    //Magic Naked
    [HideInInspector] public bool isFire_1_Added;
    /// <summary>
    /// Numbered spell Added flags, each set by the matching MAGIC_* case in UpdateMagic.
    /// </summary>
    [HideInInspector] public bool isFire_2_Added;
    [HideInInspector] public bool isFire_3_Added;
    [HideInInspector] public bool isFire_4_Added;
    [HideInInspector] public bool isFire_5_Added;
    [HideInInspector] public bool isFire_6_Added;
    [HideInInspector] public bool isFire_7_Added;
    [HideInInspector] public bool isFire_8_Added;
    [HideInInspector] public bool isFire_9_Added;
    [HideInInspector] public bool isFire_10_Added;
    [HideInInspector] public bool isFire_11_Added;
    [HideInInspector] public bool isFire_12_Added;
    [HideInInspector] public bool isIce_1_Added;
    [HideInInspector] public bool isIce_2_Added;
    [HideInInspector] public bool isIce_3_Added;
    [HideInInspector] public bool isIce_4_Added;
    [HideInInspector] public bool isIce_5_Added;
    [HideInInspector] public bool isIce_6_Added;
    [HideInInspector] public bool isIce_7_Added;
    [HideInInspector] public bool isIce_8_Added;
    [HideInInspector] public bool isIce_9_Added;
    [HideInInspector] public bool isIce_10_Added;
    [HideInInspector] public bool isIce_11_Added;
    [HideInInspector] public bool isIce_12_Added;
    [HideInInspector] public bool isStorm_1_Added;
    [HideInInspector] public bool isStorm_2_Added;
    [HideInInspector] public bool isStorm_3_Added;
    [HideInInspector] public bool isStorm_4_Added;
    [HideInInspector] public bool isStorm_5_Added;
    [HideInInspector] public bool isStorm_6_Added;
    [HideInInspector] public bool isStorm_7_Added;
    [HideInInspector] public bool isStorm_8_Added;
    [HideInInspector] public bool isStorm_9_Added;
    [HideInInspector] public bool isStorm_10_Added;
    [HideInInspector] public bool isLight_1_Added;
    [HideInInspector] public bool isLight_2_Added;
    [HideInInspector] public bool isLight_3_Added;
    [HideInInspector] public bool isLight_4_Added;
    [HideInInspector] public bool isLight_5_Added;
    [HideInInspector] public bool isLight_6_Added;
    [HideInInspector] public bool isLight_7_Added;
    [HideInInspector] public bool isLight_8_Added;
    [HideInInspector] public bool isLight_9_Added;
    [HideInInspector] public bool isLight_10_Added;
    [HideInInspector] public bool isLight_11_Added;
    [HideInInspector] public bool isNature_1_Added;
    [HideInInspector] public bool isNature_2_Added;
    [HideInInspector] public bool isNature_3_Added;
    [HideInInspector] public bool isNature_4_Added;
    [HideInInspector] public bool isNature_5_Added;
    [HideInInspector] public bool isNature_6_Added;
    [HideInInspector] public bool isNature_7_Added;
    [HideInInspector] public bool isNature_8_Added;
    [HideInInspector] public bool isNature_9_Added;
    [HideInInspector] public bool isNature_10_Added;

    #endregion

    #region Hero Magic Applied
    /// <summary>
    /// Applied flags mark a spell chosen for the next cast. ApplyMagic sets one, UseMagic clears
    /// the one it casts, and ResetMagicAppliedStatus clears them all at once.
    /// </summary>
    [HideInInspector] public bool isIgnitMagicApplied;
    [HideInInspector] public bool isMeteorshowMagicApplied_lvl1;
    [HideInInspector] public bool isBurstMagicApplied;
    [HideInInspector] public bool isMeteorshowMagicApplied_Lvl2;
    [HideInInspector] public bool isRainMagicApplied;
    [HideInInspector] public bool isIceConeMagicApplied;
    [HideInInspector] public bool isIceConeMagicApplied_Lvl1;
    [HideInInspector] public bool isIceFreezeMagicApplied;
    [HideInInspector] public bool isIceHealMagicApplied;
    [HideInInspector] public bool isRockMagicApplied;
    [HideInInspector] public bool isOilMagicApplied;
    [HideInInspector] public bool isAcidMagicApplied;
    [HideInInspector] public bool isLightningMagicApplied;
    [HideInInspector] public bool isSmokeMagicApplied;
    [HideInInspector] public bool isStoneSpikeMagicApplied;
    [HideInInspector] public bool isSwampMagicApplied;
    [HideInInspector] public bool isRockApplied;
    [HideInInspector] public bool isExplosiveTrapMagicApplied;
    [HideInInspector] public bool isOilBarrelMagicApplied;
    [HideInInspector] public bool isWaterBarrelMagicApplied;
    [HideInInspector] public bool isAcidBarrelMagicApplied;
    [HideInInspector] public bool isSawTrapApplied;
    [HideInInspector] public bool isSpearTrapApplied;
    [HideInInspector] public bool isGrinderTrapApplied;
    [HideInInspector] public bool isBladeTrapApplied;
    [HideInInspector] public bool isCutterTrapApplied;
    //Magic Naked
    [HideInInspector] public bool isFire_1_Applied;
    /// <summary>
    /// Numbered spell Applied flags, set by ApplyMagic and checked in number order by
    /// ShowMagicIndicator and UseMagic.
    /// </summary>
    [HideInInspector] public bool isFire_2_Applied;
    [HideInInspector] public bool isFire_3_Applied;
    [HideInInspector] public bool isFire_4_Applied;
    [HideInInspector] public bool isFire_5_Applied;
    [HideInInspector] public bool isFire_6_Applied;
    [HideInInspector] public bool isFire_7_Applied;
    [HideInInspector] public bool isFire_8_Applied;
    [HideInInspector] public bool isFire_9_Applied;
    [HideInInspector] public bool isFire_10_Applied;
    [HideInInspector] public bool isFire_11_Applied;
    [HideInInspector] public bool isFire_12_Applied;
    [HideInInspector] public bool isIce_1_Applied;
    [HideInInspector] public bool isIce_2_Applied;
    [HideInInspector] public bool isIce_3_Applied;
    [HideInInspector] public bool isIce_4_Applied;
    [HideInInspector] public bool isIce_5_Applied;
    [HideInInspector] public bool isIce_6_Applied;
    [HideInInspector] public bool isIce_7_Applied;
    [HideInInspector] public bool isIce_8_Applied;
    [HideInInspector] public bool isIce_9_Applied;
    [HideInInspector] public bool isIce_10_Applied;
    [HideInInspector] public bool isIce_11_Applied;
    [HideInInspector] public bool isIce_12_Applied;
    [HideInInspector] public bool isStorm_1_Applied;
    [HideInInspector] public bool isStorm_2_Applied;
    [HideInInspector] public bool isStorm_3_Applied;
    [HideInInspector] public bool isStorm_4_Applied;
    [HideInInspector] public bool isStorm_5_Applied;
    [HideInInspector] public bool isStorm_6_Applied;
    [HideInInspector] public bool isStorm_7_Applied;
    [HideInInspector] public bool isStorm_8_Applied;
    [HideInInspector] public bool isStorm_9_Applied;
    [HideInInspector] public bool isStorm_10_Applied;
    [HideInInspector] public bool isLight_1_Applied;
    [HideInInspector] public bool isLight_2_Applied;
    [HideInInspector] public bool isLight_3_Applied;
    [HideInInspector] public bool isLight_4_Applied;
    [HideInInspector] public bool isLight_5_Applied;
    [HideInInspector] public bool isLight_6_Applied;
    [HideInInspector] public bool isLight_7_Applied;
    [HideInInspector] public bool isLight_8_Applied;
    [HideInInspector] public bool isLight_9_Applied;
    [HideInInspector] public bool isLight_10_Applied;
    [HideInInspector] public bool isLight_11_Applied;
    [HideInInspector] public bool isNature_1_Applied;
    [HideInInspector] public bool isNature_2_Applied;
    [HideInInspector] public bool isNature_3_Applied;
    [HideInInspector] public bool isNature_4_Applied;
    [HideInInspector] public bool isNature_5_Applied;
    [HideInInspector] public bool isNature_6_Applied;
    [HideInInspector] public bool isNature_7_Applied;
    [HideInInspector] public bool isNature_8_Applied;
    [HideInInspector] public bool isNature_9_Applied;
    [HideInInspector] public bool isNature_10_Applied;
    [HideInInspector] public bool isNature_11_Applied;

    #endregion

    /// <summary>
    /// Duration handed to the relic buffs in this class. The DoubleDamage and DoubleAction buffs in
    /// OnTurnEnd pass a literal 1 instead, so changing this value does not lengthen those two.
    /// </summary>
    private int relicBuffDuration = 1;
    /// <summary>
    /// Counter for the RageAttack relic. It starts at 1 and goes up at each living turn end, so the
    /// first bonus comes at the fourth turn end, when it reaches 5.
    /// </summary>
    private int attackCount = 1;
    /// <summary>
    /// Initialize loads this from the save file, or sets it to 0 when no saved value exists.
    /// </summary>
    [HideInInspector] public int Experience;
    [HideInInspector] public int GainedExp;

    /// <summary>
    /// Key passed to GuiController.HideMagicPanel and RemoveMagic to find this hero's magic panel
    /// and spell list. It is separate from the GameObject name that Initialize normalises.
    /// </summary>
    public string HeroName;
    /// <summary>
    /// Cleared at each OnTurnStart and set by DealDamage. The War Art relic in OnTurnEnd checks it
    /// and then sets it, so that relic gives its defence at most once between turn starts.
    /// </summary>
    [HideInInspector] public bool HaveAttackedAlready;
    private int _level;
    public event EventHandler LevelChanged;
    /// <summary>
    /// OnMouseDown switches this health bar canvas on while the hero still has hit points.
    /// </summary>
    public GameObject HeroHeathbarCanvas;
    /// <summary>
    /// Hidden when the hero starts moving and again when it dies.
    /// </summary>
    public GameObject RuneObj;

    /// <summary>
    /// Seconds GroundAttackKnockBack waits before it applies hit reactions, obstacle damage and
    /// effects.
    /// </summary>
    private float hitTime = 1f;

    #region Attributes
    /// <summary>
    /// LevelChanged is raised only when the value actually changes, with null event args. Loading a
    /// saved level in Initialize therefore notifies listeners only if the saved value differs from
    /// the current one.
    /// </summary>
    public int Level
    {
        get { return _level; }
        set
        {
            if (_level != value)
            {
                _level = value;
                if (LevelChanged != null)
                    LevelChanged(this, null);
            }
        }
    }
    #endregion

    /// <summary>
    /// Takes the grid and the units parent from GuiController, subscribes to the win event and
    /// starts the hero with no spells, relics or buffs. Start runs once, so any relic or spell
    /// flags set on this object before it runs are wiped here.
    /// </summary>
    void Start()
    {
        if(Singleton<GuiController>.Instance != null)
        {
            unitsParent = Singleton<GuiController>.Instance.UnitsParent;
            cellGrid = Singleton<GuiController>.Instance.CellGrid;
        }

        if(cellGrid != null)
        {
            // Each hero subscribes on its own, so every hero on the grid runs its own win rewards
            // when the event fires.
            cellGrid.GameWinned += CellGrid_GameWinned;
        }

        ClearMagic();
        ClearRelic();
        ClearBuff();
    }

    /// <summary>
    /// Win rewards for this hero, skipped entirely if it is dead. The flags belong to each hero, so
    /// coin, reputation and experience rewards are paid once per living hero holding that relic.
    /// </summary>
    private void CellGrid_GameWinned(object sender, EventArgs e)
    {
        if(!IsDead)
        {
            // Bloody adds 2 HP, capped at the total; for example, 9/10 becomes 11 and is clamped
            // back to 10.
            if(isRelicBloody)
            {
                this.CurrentHitPoints += 2;
                if(this.CurrentHitPoints > this.TotalHitPoints)
                {
                    this.CurrentHitPoints = this.TotalHitPoints;
                }
            }

            if(isRelicAcientCoin && isRelicAcientCoin)
            {
                // Reads the saved coin total, which is 0 when the key is missing, adds 100 and
                // writes the result straight back to elvabex.es3.
                int coins = ES3.Load<int>("Coins", "elvabex.es3", 0);
                coins += 100;
                ES3.Save<int>("Coins", coins, "elvabex.es3");
            }

            if(isRelicAcient_Reputation && isRelicAcient_Reputation)
            {
                // Acient_Reputation adds 20 reputation through GameManager.
                GameManager.Instance.AdjustReputation(20);
            }

            if(isRelicAcient_Exp && isRelicAcient_Exp)
            {
                // Acient_Exp adds 1000 experience through GameManager.
                GameManager.Instance.AdjustExp(1000);
            }
        }
    }

    /// <summary>
    /// Runs MyUnit's setup, then replaces stats with saved values and applies rest-site effects.
    /// The object name is normalised before any save key is built, so every key below depends on
    /// that step.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // Test mode multiplies attack, actions, movement and luck by 100 before saved values load.
        // MovementPoints is then always replaced, either loaded or set to 4. AttackFactor is
        // replaced only when a saved value exists, and ActionPoints and LuckAttackFactor keep the
        // multiplied value.
        if(InputManager.Instance.IsTestMode)
        {
            AttackFactor *= 100;
            ActionPoints *= 100;
            MovementPoints *= 100;
            LuckAttackFactor *= 100;
        }

        // Collapses the object name to the first class word it contains, ignoring case, so an
        // instance named "Knight(Clone)" saves under keys starting "Knight". The checks run in
        // order, so a name containing both "Wizard" and "Knight" becomes "Wizard", and a name
        // matching none stays unchanged.
        if (this.name.ToLower().Contains("Wizard".ToLower()))
        {
            this.name = "Wizard";
        }
        else if (this.name.ToLower().Contains("Knight".ToLower()))
        {
            this.name = "Knight";
        }
        else if (this.name.ToLower().Contains("Barbarian".ToLower()))
        {
            this.name = "Barbarian";
        }
        else if (this.name.ToLower().Contains("Dwarf".ToLower()))
        {
            this.name = "Dwarf";
        }
        // Hero Experience
        if (ES3.KeyExists(this.name + "Experience", "elvabex.es3"))
        {
            // The save key is the hero name plus the stat, for example "KnightExperience" in
            // elvabex.es3. Experience falls back to 0 when the key is absent.
            Experience = ES3.Load<int>(this.name + "Experience", "elvabex.es3", Experience);
        }
        else
        {
            Experience = 0;
        }

        // Each stat is loaded only when its key exists; otherwise the current value stays.
        // MovementPoints is the exception and falls back to 4.
        if (ES3.KeyExists(this.name + "TotalHitPoints", "elvabex.es3"))
        {
            TotalHitPoints = ES3.Load<int>(this.name + "TotalHitPoints", "elvabex.es3", TotalHitPoints);
        }

        if (ES3.KeyExists(this.name + "CurrentHitPoints", "elvabex.es3"))
        {
            CurrentHitPoints = ES3.Load<int>(this.name + "CurrentHitPoints", "elvabex.es3", CurrentHitPoints);
        }

        if (ES3.KeyExists(this.name + "AttackFactor", "elvabex.es3"))
        {
            AttackFactor = ES3.Load<int>(this.name + "AttackFactor", "elvabex.es3", AttackFactor);
        }

        if (ES3.KeyExists(this.name + "DefenseFactor", "elvabex.es3"))
        {
            // The save key is spelled DefenseFactor while the field is DefenceFactor. Keep the key
            // spelling as it is, or existing saves will no longer load.
            DefenceFactor = ES3.Load<int>(this.name + "DefenseFactor", "elvabex.es3", DefenceFactor);
        }

        if (ES3.KeyExists(this.name + "MovementPoints", "elvabex.es3"))
        {
            MovementPoints = ES3.Load<int>(this.name + "MovementPoints", "elvabex.es3", MovementPoints);
        }
        else
        {
            MovementPoints = 4;
        }

        if (ES3.KeyExists(this.name + "LEVEL", "elvabex.es3"))
        {
            // Set through the Level property, so LevelChanged fires when the saved level differs
            // from the current one.
            this.Level = ES3.Load<int>(this.name + "LEVEL", "elvabex.es3", this.Level);
        }

        // Reputation comes from GameManager at every Initialize and is not read from this hero's
        // save keys.
        ReputationEnergyDamageFactor = GameManager.Instance.FetchHeroReputation();

        Debug.LogFormat("[Hero.Initialize] name={0}, Experience={1}, TotalHitPoints={2}, CurrentHitPoints={3}, MovementPoints={4}, Level={5}, ReputationEnergyDamageFactor={6}", this.name, this.Experience, this.TotalHitPoints, this.CurrentHitPoints, this.MovementPoints, this.Level, this.ReputationEnergyDamageFactor);

        // A hero saved with 0 or fewer HP comes back with 1, so it starts the battle alive.
        if(this.CurrentHitPoints <= 0)
        {
            this.CurrentHitPoints = 1;
        }

        // UpdateByRelic sets these StaticInfoManager flags, and they are static, so relics picked
        // up in an earlier battle still pay out at the rest site.
        if(StaticInfoManager.IsOnRestSite)
        {
            // fully restore hp
            if(StaticInfoManager.IsRelicCure)
            {
                this.CurrentHitPoints += 1;
            }

            // Gold pays 25 coins and Reputation adds 5 reputation at each rest site visit.
            if(StaticInfoManager.isRelicGold)
            {
                GameManager.Instance.AdjustCoins(25);
            }

            if(StaticInfoManager.isRelicReputation)
            {
                GameManager.Instance.AdjustReputation(5);
            }

            // Full restore, saved at once so the next time CurrentHitPoints is loaded it reads the
            // restored value.
            this.CurrentHitPoints = this.TotalHitPoints;
            ES3.Save<int>(this.name + "CurrentHitPoints", this.CurrentHitPoints, "elvabex.es3");
        }

        UpdateStatus();
    }

    /// <summary>
    /// Reports whether the hero's cell has fewer than six neighbours. A hero with no cell, or a
    /// cell that reports no neighbours at all, counts as not on the boundary.
    /// </summary>
    public bool IsOnBoundary()
    {
        if(this.Cell == null)
        {
            return false;
        }
        // Uses GuiController's grid rather than the cellGrid field, so it works even if Start did
        // not fill that field.
        List<Cell> neighbourCells = this.Cell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells);
        if(neighbourCells == null || neighbourCells.Count == 0)
        {
            return false;
        }

        if(neighbourCells.Count < 6)
        {
            return true;
        }

        return false;
    }

   

    /// <summary>
    /// Resets per-turn state before MyUnit's own turn start runs. The defence buff counter and icon
    /// are cleared here, while the attack and action counters are cleared in OnTurnEnd.
    /// </summary>
    public override void OnTurnStart()
    {
        if (this.DefenceBuffImgObj != null)
        {
            this.defenceBuffNum = 0;
            this.DefenceBuffImgObj.gameObject.SetActive(false);
        }

        Animator animator = this.GetComponentInChildren<Animator>();
        if(animator != null)
        {
            animator.SetTrigger("Idle");
        }

        this.IsRepeatableSKillUsed = false;
        this.HaveAttackedAlready = false;
        // Resets the shared static spell counter, so the Magic relic's threshold of three starts
        // again whenever any hero's turn begins.
        Hero.magicCount = 0;

        // update relic buff
        // +3 HP at start of Boss level
        if (isRelicPromote && Singleton<GameManager>.Instance.LevelType == LevelType.Boss)
        {
            // Promote adds 3 HP once, on the first turn start of a Boss level, capped at the
            // total; for example, 8/10 becomes 11 and is clamped to 10. The flag is then cleared
            // so later turns do not repeat it.
            this.CurrentHitPoints += 3;
            // limit to max hp
            if (this.CurrentHitPoints > this.TotalHitPoints)
            {
                this.CurrentHitPoints = this.TotalHitPoints;
            }
            this.UpdateStatus();
            Singleton<GuiController>.Instance.ShowFloatingText("+3 HP", Color.white, this);
            this.isRelicPromote = false;
        }
        // +2 HP at start of elite level
        if (isRelicPromote_Elite && Singleton<GameManager>.Instance.LevelType == LevelType.EliteEnemy)
        {
            // Promote_Elite does the same on an EliteEnemy level with 2 HP, and also clears itself
            // after firing once.
            this.CurrentHitPoints += 2;
            // limit to max hp
            if (this.CurrentHitPoints > this.TotalHitPoints)
            {
                this.CurrentHitPoints = this.TotalHitPoints;
            }
            this.UpdateStatus();
            Singleton<GuiController>.Instance.ShowFloatingText("+2 HP", Color.white, this);
            this.isRelicPromote_Elite = false;
        }
        // Runs last, so MyUnit's turn start sees the flags and HP already reset here.
        base.OnTurnStart();
    }

    /// <summary>
    /// Checks from the hero's current cell. The three-argument overload only passes other.Cell on,
    /// so the result comes from the cell-based check.
    /// </summary>
    public bool IsUnitAttackable(Unit other, bool isNaiveAI = false)
    {
        return IsUnitAttackable(other, this.Cell, isNaiveAI);
    }

    /// <summary>
    /// True only when otherCell is among the cells FetchAttackRangeCells returns and is also within
    /// AttackRange of the hero's own cell. A null cell gives false, and isNaiveAI does not change
    /// the result.
    /// </summary>
    public bool IsUnitAttackable(Cell otherCell, bool isNaiveAI = false)
    {
        if(otherCell == null)
        {
            return false;
        }

        List<Cell> attackableCells = this.FetchAttackRangeCells();

        foreach(var cell in attackableCells)
        {
            // Skips null entries and every cell other than the target, so only an entry matching
            // otherCell reaches the distance test.
            if(cell == null || cell != otherCell)
            {
                continue;
            }

            // Distance is measured from this.Cell, not from any source cell a caller named.
            if(this.Cell.GetDistance(otherCell) <= this.AttackRange)
            {
                return true;
            }
        }
        return false; 
    }

    /// <summary>
    /// Override for callers that pass a unit and a source cell. A null unit gives false; otherwise
    /// the decision rests on the unit's cell and the hero's own position, and sourceCell does not
    /// enter into it.
    /// </summary>
    public override bool IsUnitAttackable(Unit other, Cell sourceCell, bool isNaiveAI = false)
    {
        if(other == null)
        {
            return false;
        }

        return IsUnitAttackable(other.Cell, isNaiveAI);
    }

    /// <summary>
    /// Shows or hides a buff icon and writes buffNum into its BuffDisplay. With doShow false the
    /// icon is hidden and buffNum is ignored, and a null image does nothing in either case.
    /// </summary>
    public void UpdateBuffIconDisplay(Image buffImgObj, int buffNum, bool doShow = true)
    {
        if (!doShow)
        {
            if(buffImgObj != null)
            {
                buffImgObj.gameObject.SetActive(false);
            }

            return;
        }

        if (buffImgObj != null)
        {
            buffImgObj.gameObject.SetActive(true);
            var display = buffImgObj.GetComponent<BuffDisplay>();
            if(display != null)
            {
                display.UpdateBuffNum(buffNum);
            }
        }
    }

    /// <summary>
    /// Clears this turn's attack and action buff counters and icons. For a living hero it then
    /// fires the relic effects and advances their counters before MyUnit's turn end runs. A dead
    /// hero advances no counters and gains nothing.
    /// </summary>
    public override void OnTurnEnd()
    {
        if (this.AttackBuffImgObj != null)
        {
            attackBuffNum = 0;
            this.AttackBuffImgObj.gameObject.SetActive(false);
        }

        if (this.ActionBuffImgObj != null)
        {
            actionBuffNum = 0;
            this.ActionBuffImgObj.gameObject.SetActive(false);
        }

        if(!this.IsDead)
        {
            ////// Relic effect - Start
            // Rage Attack: Every 5 turns, attack increases 1
            attackCount += 1;
            // RageAttack fires when attackCount reaches 5, at the fourth turn end, and then every
            // fifth. The buff amount is the current AttackFactor, so with AttackFactor 3 the buff
            // adds 3 more for relicBuffDuration.
            if (isRelicRageAttack && attackCount % 5 == 0)
            {
                AttackBuff attackBuff = new AttackBuff(relicBuffDuration, this.AttackFactor);
                this.Buffs.Add(attackBuff);
                this.attackBuffNum += 1;
            }

            //Hard: Defense up for 1 turn at start of turn
            if (isRelicHard)
            {
                // Hard fires once. The flag is cleared before the loop, and every living hero
                // gains a permanent 3 DefenceFactor with its icon and buff effect updated.
                this.isRelicHard = false;
                foreach (var hero in Singleton<GuiController>.Instance.FetchAllHeroes())
                {
                    if (hero == null || hero.IsDead)
                    {
                        continue;
                    }

                    // DefenceFactor is raised directly rather than through a Buff, so nothing in
                    // this class takes it back off later.
                    hero.DefenceFactor += 3;
                    hero.defenceBuffNum += 3;
                    hero.GetComponent<Hero>().UpdateBuffIconDisplay(hero.DefenceBuffImgObj, hero.defenceBuffNum);
                    Singleton<GuiController>.Instance.ShowHeroBuffEffect(hero.GetComponent<Hero>());
                }
            }

            //Shield: Defnese +1 per turn
            if (isRelicShield)
            {
                // Shield adds 1 DefenceFactor at every living turn end, and it keeps adding up.
                // With Armored as well, the hero gains 2 per turn.
                this.defenceBuffNum += 1;
                this.DefenceFactor += 1;
                this.GetComponent<Hero>().UpdateBuffIconDisplay(this.DefenceBuffImgObj, this.defenceBuffNum);
                Singleton<GuiController>.Instance.ShowHeroBuffEffect(this);
            }

            //Armored: Defense +1 per turn
            if(this.isRelicArmored == true)
            {
                // Armored raises DefenceFactor in the same direct, cumulative way as Shield.
                this.DefenceFactor += 1;
                this.defenceBuffNum += 1;
                this.UpdateBuffIconDisplay(this.DefenceBuffImgObj, this.defenceBuffNum);
                Singleton<GuiController>.Instance.ShowHeroBuffEffect(this);
            }

            //Hurry up: Move twice without attacking
            isRelicActTwiceWithoutMoving_Clone = isRelicActTwiceWithoutMoving;
            // Sets the act-twice copy again each turn from the relic flag, because Move and
            // DealDamage clear it. While it is set, a one-turn buff of one action point is added.
            if(isRelicActTwiceWithoutMoving_Clone)
            {
                ActionPointBuff actionBuff = new ActionPointBuff(relicBuffDuration, 1);
                this.Buffs.Add(actionBuff);
            }

            //Charge: Attack double damage without moving
            isRelicDoubleDamageWithoutMoving_Clone = isRelicDoubleDamageWithoutMoving;
            // Sets the charge copy again and adds a one-turn attack buff of 1. The buff is added
            // whether or not the hero then moves, and only the copy is cleared by Move.
            if (isRelicDoubleDamageWithoutMoving_Clone)
            {
                AttackBuff attackBuff = new AttackBuff(relicBuffDuration, 1);
                this.Buffs.Add(attackBuff);
            }

            //Fortification: Defense double without moving
            isRelicDoubleDefenseWithoutMoving_Clone = isRelicDoubleDefenseWithoutMoving;
            // Sets the fortification copy again and adds 2 DefenceFactor directly, updating the
            // defence icon.
            if (isRelicDoubleDefenseWithoutMoving_Clone)
            {
                this.defenceBuffNum += 2;
                this.DefenceFactor += 2;
                this.GetComponent<Hero>().UpdateBuffIconDisplay(this.DefenceBuffImgObj, this.defenceBuffNum);
                Singleton<GuiController>.Instance.ShowHeroBuffEffect(this);
            }

            // War Art: not Attacking for 1 turn increase Defense for 1 round.
            if (isRelicWarArt && !this.HaveAttackedAlready)
            {
                // War Art gives 1 defence when the hero did not attack this turn. It then marks
                // the hero as having attacked, so it cannot fire twice before the next OnTurnStart
                // clears the flag.
                this.HaveAttackedAlready = true;
                this.defenceBuffNum += 1;
                this.DefenceFactor += 1;
                this.GetComponent<Hero>().UpdateBuffIconDisplay(this.DefenceBuffImgObj, this.defenceBuffNum);
                Singleton<GuiController>.Instance.ShowHeroBuffEffect(this);
            }

            if(isRelicEnergy)
            {
                // Energy gives a one-turn attack buff of 1 every third count, first at the second
                // living turn end.
                this.energyCount += 1;
                if(this.energyCount % 3 == 0)
                {
                    AttackBuff attackBuff = new AttackBuff(relicBuffDuration, 1);
                    this.Buffs.Add(attackBuff);
                    this.attackBuffNum += 1;
                }
            }

            if (isRelicRedSkull)
            {
                // Cast to float so 4/10 gives 0.4 instead of integer 0. Below half HP triggers the
                // buff; exactly half, such as 5/10, does not.
                if((float)this.CurrentHitPoints / this.TotalHitPoints < 0.5)
                {
                    AttackBuff attackBuff = new AttackBuff(relicBuffDuration, 1);
                    this.Buffs.Add(attackBuff);
                    this.attackBuffNum += 1;
                }
            }

            if(isRelicStrategy)
            {
                // Strategy heals 1 HP on every other count and skips the heal at full HP; for
                // example, 1 to 2 fires, 3 does not and 4 fires.
                this.strategyCount += 1;
                if(this.strategyCount % 2 == 0)
                {
                    if(this.CurrentHitPoints < this.TotalHitPoints)
                    {
                        // The heal is a single point and the check above excludes full HP, so the
                        // result never passes TotalHitPoints.
                        this.CurrentHitPoints += 1;
                        this.UpdateStatus();
                        Singleton<GuiController>.Instance.ShowFloatingText("+1 HP", Color.white, this);
                    }
                }
            }

            if(isRelicStrategyAttack)
            {
                // StrategyAttack gives a one-turn attack buff of 1 on even counts, and DealDamage
                // resets its counter the same way as Strategy's.
                this.strategyAttackCount += 1;
                if (this.strategyAttackCount % 2 == 0)
                {
                    AttackBuff attackBuff = new AttackBuff(relicBuffDuration, 1);
                    this.Buffs.Add(attackBuff);
                    this.attackBuffNum += 1;
                }
            }

            if(isRelicStrategyDefense)
            {
                // StrategyDefense adds 1 DefenceFactor directly on even counts.
                this.strategyDefenseCount += 1;
                if (this.strategyDefenseCount % 2 == 0)
                {
                    this.defenceBuffNum += 1;
                    this.DefenceFactor += 1;
                    this.GetComponent<Hero>().UpdateBuffIconDisplay(this.DefenceBuffImgObj, this.defenceBuffNum);
                    Singleton<GuiController>.Instance.ShowHeroBuffEffect(this);
                }
            }

            if(isRelicStrategyAction)
            {
                // StrategyAction gives a one-turn buff of one action point on even counts.
                // actionBuffNum is not raised for it.
                this.strategyActionCount += 1;
                if (this.strategyActionCount % 2 == 0)
                {
                    ActionPointBuff actionBuff = new ActionPointBuff(relicBuffDuration, 1);
                    this.Buffs.Add(actionBuff);
                }
            }

            if(isRelicHealing)
            {
                // Healing works like Strategy with a period of 3, so it first heals at the second
                // living turn end. Nothing in this class resets its counter.
                this.healingCount += 1;
                if (this.healingCount % 3 == 0)
                {
                    if(this.CurrentHitPoints < this.TotalHitPoints)
                    {
                        this.CurrentHitPoints += 1;
                        this.UpdateStatus();
                        Singleton<GuiController>.Instance.ShowFloatingText("+1 HP", Color.white, this);
                    }
                }
            }

            if(isRelicLose)
            {
                // Lose makes every living enemy lose 1 HP on every third count.
                this.loseCount += 1;
                if(this.loseCount % 3 == 0)
                {
                    foreach(MyUnit enemy in Singleton<GuiController>.Instance.FetchAllEnemeies())
                    {
                        if(enemy == null || enemy.IsDead)
                        {
                            continue;
                        }

                        enemy.CurrentHitPoints -= 1;

                        // An enemy at 0 or below plays Die, shows the blood and skeleton effects,
                        // is deactivated and then goes through KillByTrap. Survivors get their
                        // status refreshed and a "-1 HP" label.
                        if (enemy.CurrentHitPoints <= 0)
                        {
                            enemy.TriggerAnimation("Die");
                            Singleton<GuiController>.Instance.ShowBloodAndBoneExplosionEffect(enemy.transform.position);
                            Singleton<GuiController>.Instance.ShowSkeletonSpawnEffect(enemy.transform.position);

                            enemy.gameObject.SetActive(false);
                            enemy.KillByTrap();
                        }
                        else
                        {
                            enemy.UpdateStatus();
                            Singleton<GuiController>.Instance.ShowFloatingText("-1 HP", Color.white, enemy);
                        }
                    }
                }
            }

            // Counted at every living turn end, relic or not. With Fortress, every living hero
            // then gains 1 DefenceFactor on each third count.
            this.fortressCount += 1;
            if(isRelicFortress && this.fortressCount % 3 == 0)
            {
                foreach(var hero in Singleton<GuiController>.Instance.FetchAllHeroes())
                {
                    if(hero == null || hero.IsDead)
                    {
                        continue;
                    }

                    // Each hero entry is read as a Hero component to reach its own buff counter
                    // and icon fields.
                    Hero h = hero.GetComponent<Hero>();
                    h.defenceBuffNum += 1;
                    h.DefenceFactor += 1;
                    h.UpdateBuffIconDisplay(h.DefenceBuffImgObj, h.defenceBuffNum);
                    Singleton<GuiController>.Instance.ShowHeroBuffEffect(h);
                }
            }

            // Evade adds 10 DefenceFactor directly on every other count and shows a "No damage
            // next turn" label. The amount is not a timed buff.
            this.evadeCount += 1;
            if(isRelicEvade && this.evadeCount %2 == 0)
            {
                this.defenceBuffNum += 10;
                this.DefenceFactor += 10;
                this.GetComponent<Hero>().UpdateBuffIconDisplay(this.DefenceBuffImgObj, this.defenceBuffNum);
                Singleton<GuiController>.Instance.ShowHeroBuffEffect(this);
                Singleton<GuiController>.Instance.ShowFloatingText("No damage next turn", Color.white, this);
            }

            // DoubleDamage adds a one-turn attack buff equal to the current AttackFactor on every
            // third count; for example, attack 4 gets a buff of 4.
            this.doubleDamageCount += 1;
            if(isRelicDoubleDamage && this.doubleDamageCount % 3 == 0)
            {
                AttackBuff attackBuff = new AttackBuff(1, this.AttackFactor);
                this.Buffs.Add(attackBuff);
                this.attackBuffNum += 1;
            }

            // DoubleAction adds a one-turn action buff equal to the current ActionPoints on every
            // fifth count; for example, 2 points get a buff of 2.
            this.doubleActionCount += 1;
            if(isRelicDoubleAction && this.doubleActionCount % 5 == 0)
            {
                ActionPointBuff actionBuff = new ActionPointBuff(1, this.ActionPoints);
                this.Buffs.Add(actionBuff);
                this.actionBuffNum += 1;
            }

            ////// Relic effect - End     
        }

        // Runs after the relic effects, so MyUnit's turn end sees the buffs added here.
        base.OnTurnEnd();
    }

    /// <summary>
    /// These effects run before MyUnit's damage calculation, so Break's removal of the target's
    /// defence already counts for this hit.
    /// </summary>
    public override void DealDamage(Unit other)
    {
        // While the act-twice bonus is set, the first attack spends it and ends movement for the
        // rest of the turn.
        if(this.isRelicActTwiceWithoutMoving_Clone)
        {
            isRelicActTwiceWithoutMoving_Clone = false;
            this.FinishMove();
        }

        // if hero Attack, War Art will not work.
        this.HaveAttackedAlready = true;
        // An attack resets the three Strategy counters to 1, so their next turn end brings them to
        // 2 and fires.
        if(this.isRelicStrategy)
        {
            this.strategyCount = 1;
        }

        if(this.isRelicStrategyAttack)
        {
            this.strategyAttackCount = 1;
        }

        if(this.isRelicStrategyDefense)
        {
            this.strategyDefenseCount = 1;
        }

        // Relic Abundant Attack
        if(this.isRelicAbundant && this.CurrentHitPoints == this.TotalHitPoints)
        {
            // Abundant permanently adds 1 AttackFactor for every attack made at full HP; at 9/10
            // nothing happens.
            this.AttackFactor += 1;
            Singleton<GuiController>.Instance.ShowFloatingText("+1 Attack", Constant.NORMAL_FLOATING_TEXT_COLOR, this, 1f);
        }

        // Relic Break
        if(this.isRelicBreak)
        {
            // Break sets the target's defence to 0 before base.DealDamage runs, and it stays at 0
            // afterwards.
            other.DefenceFactor = 0;
            Singleton<GuiController>.Instance.ShowFloatingText("0 Defence", Constant.NORMAL_FLOATING_TEXT_COLOR, other);
        }

        // MyUnit applies the actual damage after all the hero-side changes above.
        base.DealDamage(other);
    }

    /// <summary>
    /// Relic reactions run before MyUnit takes the damage, so the Lower cap changes what
    /// base.Defend receives.
    /// </summary>
    public override void Defend(Unit attacker, int damage)
    {
        //Relic - Abundant Defense
        if(this.isRelicAbundant_Defense && this.CurrentHitPoints == this.TotalHitPoints)
        {
            // Abundant Defense permanently adds 1 DefenceFactor for every hit taken at full HP,
            // applied before that hit lands.
            this.DefenceFactor += 1;
            Singleton<GuiController>.Instance.ShowFloatingText("+1 Defender", Constant.NORMAL_FLOATING_TEXT_COLOR, this, 1f);
        }

        //Relic - Anger: If hero was attaked, attack++ for reamining turn
        if(this.isRelicAnger == true)
        {
            // Anger is one-shot: the first hit clears the flag and gives a one-turn attack buff of
            // 2.
            this.isRelicAnger = false;
            AttackBuff attackBuff = new AttackBuff(relicBuffDuration, 2);
            this.Buffs.Add(attackBuff);
            this.attackBuffNum += 1;
            Singleton<GuiController>.Instance.ShowFloatingText("+2 Attack", Color.white, this);
        }

        // Relic Anger_action
        if (isRelicAnger_Action)
        {
            // Anger_Action is one-shot and gives a one-turn buff of one action point on the first
            // hit.
            this.isRelicAnger_Action = false;
            ActionPointBuff actionBuff = new ActionPointBuff(relicBuffDuration, 1);
            this.Buffs.Add(actionBuff);
            this.actionBuffNum += 1;
            Singleton<GuiController>.Instance.ShowFloatingText("+1 Action", Constant.NORMAL_FLOATING_TEXT_COLOR, this);
        }

        // Relic Anger_defense
        if (isRelicAnger_Defense)
        {
            // Anger_Defense is one-shot and adds 1 DefenceFactor directly on the first hit.
            this.isRelicAnger_Defense = false;
            this.defenceBuffNum += 1;
            this.DefenceFactor += 1;
            this.GetComponent<Hero>().UpdateBuffIconDisplay(this.DefenceBuffImgObj, this.defenceBuffNum);
            Singleton<GuiController>.Instance.ShowHeroBuffEffect(this);
        }

        //Relic - Anti-Attack: If hero was atttacked then return damage to enemy
        if (isRelicAntiAttack == true)
        {
            // Attacker recieves counter attack
            attacker.CurrentHitPoints -= damage;

            // AntiAttack returns the full incoming damage, taken before the Lower cap below. With
            // 5 incoming and both relics, the attacker loses 5 and the hero takes 1. An attacker
            // brought to 0 or below is killed through the same sequence as relic kills elsewhere.
            if (attacker.CurrentHitPoints <= 0)
            {
                attacker.TriggerAnimation("Die");
                Singleton<GuiController>.Instance.ShowBloodAndBoneExplosionEffect(attacker.transform.position);
                Singleton<GuiController>.Instance.ShowSkeletonSpawnEffect(attacker.transform.position);

                attacker.gameObject.SetActive(false);
                attacker.KillByTrap();
            }
            else
            {
                // A surviving attacker gets its status refreshed and a label showing the reflected
                // amount.
                attacker.GetComponent<MyUnit>().UpdateStatus();
                Singleton<GuiController>.Instance.ShowFloatingText(string.Format("-{0} HP", damage), Color.white, attacker);
            }
        }

        // realic - stimulate: when attacked, gain 1 extra action for current round
        if(isRelicStimulate)
        {
            // Stimulate is one-shot and gives a one-turn buff of one action point on the first
            // hit.
            this.isRelicStimulate = false;
            ActionPointBuff actionBuff = new ActionPointBuff(relicBuffDuration, 1);
            this.Buffs.Add(actionBuff);
            this.actionBuffNum += 1;
        }

        //Relic - Lower: damage taken is capped at 1
        if(isRelicLower && damage > 1)
        {
            // Lower turns any hit above 1 into 1; hits of 0 or 1 pass through unchanged.
            damage = 1;
        }

        base.Defend(attacker, damage);
    }

    /// <summary>
    /// Ignored while the turn banner fades in and during the enemy turn. Hovering shows hero info
    /// only while no hero has been picked by click, which OnMouseDown records.
    /// </summary>
    public override void OnMouseEnter()
    {
        if(Singleton<GuiController>.Instance.TurnInfoFadeInCanvas.isActiveAndEnabled || GameManager.Instance.IsEnemyTurn)
        {
            return;
        }

        // The hover info panel is skipped while a clicked hero's panel should stay on screen.
        if (!InputManager.Instance.DoSwitchHeroMannually)
        {
            DisplayHeroInfo();
        }


        base.OnMouseEnter();
    }

    /// <summary>
    /// A click turns the health bar on and switches the grid to the selected-unit state unless
    /// force attack mode is on. Base handling and the HUD panels follow, with the same guard
    /// against the fade-in and the enemy turn.
    /// </summary>
    public override void OnMouseDown()
    {
        if (Singleton<GuiController>.Instance.TurnInfoFadeInCanvas.isActiveAndEnabled || GameManager.Instance.IsEnemyTurn)
        {
            return;
        }

        // The health bar is shown only for a hero with HP left.
        if (this.HeroHeathbarCanvas != null && this.CurrentHitPoints > 0)
            this.HeroHeathbarCanvas.SetActive(true);

        // In force attack mode the grid state is left alone, so a click does not leave the attack
        // targeting flow.
        if (!InputManager.Instance.ForceAttackMode)
            Singleton<GuiController>.Instance.CellGrid.CellGridState = new CellGridStateUnitSelected(Singleton<GuiController>.Instance.CellGrid, this);

        base.OnMouseDown();
        // Stays true until MovementAnimation clears it, so hovering other heroes does not replace
        // the clicked hero's info panel.
        InputManager.Instance.DoSwitchHeroMannually = true;
        this.UpdateBuffDispaly();
        this.UpdateMagicDispaly();
        this.DisplayHeroInfo();
    }

    /// <summary>
    /// Pans only when the main camera carries an RTSCamera; the panning object tweens to this hero
    /// over half a second.
    /// </summary>
    public override void OnUnitSelected()
    {
        if (Singleton<GuiController>.Instance.TurnInfoFadeInCanvas.isActiveAndEnabled || GameManager.Instance.IsEnemyTurn)
        {
            return;
        }

        if (Singleton<GuiController>.Instance.MainCamera.GetComponent<RTSCamera>() != null)
        {
            // Panning to selected unit
            Singleton<VirtualCameraManager>.Instance.PanningObj.transform.DOMove(this.transform.position, 0.5f);
        }

        base.OnUnitSelected();
    }

    public override void OnUnitDeselected()
    {
        base.OnUnitDeselected();
    }

    /// <summary>
    /// Sends the hero to a random start cell from GuiController. With no path, the hero is placed
    /// there directly and the cell is marked as taken by this object; otherwise Move walks it there
    /// without push-away.
    /// </summary>
    public void RunToPosition()
    {
        Cell destCell = Singleton<GuiController>.Instance.FetchRandomHeroStartCell(this);
        if(destCell == null)
        {
           
            // No start cell leaves the hero where it is, with only a warning logged.
            Debug.LogWarning("[Hero.RunToPosition] cell is null, cannot move hero.");
            return;
        }

        List<Cell> path = FindPath(Singleton<GuiController>.Instance.CellGrid.Cells, destCell);
        if(path == null || path.Count == 0)
        {
            // The direct placement sets the cell fields by hand because Move is skipped. The cell
            // the hero left is not changed here.
            this.Cell = destCell;
            this.transform.position = destCell.transform.position;
            destCell.IsTaken = true;
            destCell.UnitOnCell = this.gameObject;
            return;
        }

        Move(destCell, path, false);  
    }

    /// <summary>
    /// Cancels any chosen but uncast spell and removes the range preview. The Storm, Light and
    /// Nature Applied flags are cleared here as well.
    /// </summary>
    public void ResetMagicAppliedStatus()
    {
        // Removes the preview markers first, so no preview stays on screen after its spell is no
        // longer chosen.
        this.HideIndicator();

        // Clearing every Applied flag means the next UseMagic casts nothing until ApplyMagic picks
        // a spell again.
        this.isIgnitMagicApplied = false;
        this.isMeteorshowMagicApplied_lvl1 = false;
        this.isBurstMagicApplied = false;
        this.isMeteorshowMagicApplied_Lvl2 = false;
        this.isRainMagicApplied = false;
        this.isIceConeMagicApplied = false;
        this.isIceConeMagicApplied_Lvl1 = false;
        this.isIceFreezeMagicApplied = false;
        this.isIceHealMagicApplied = false;
        this.isRockMagicApplied = false;
        this.isOilMagicApplied = false;

        this.isRockApplied = false;
        this.isAcidMagicApplied = false;
        this.isLightningMagicApplied = false;
        this.isSmokeMagicApplied = false;
        this.isStoneSpikeMagicApplied = false;
        this.isSwampMagicApplied = false;
        this.isRockApplied = false;
        this.isExplosiveTrapMagicApplied = false;
        this.isOilBarrelMagicApplied = false;
        this.isWaterBarrelMagicApplied = false;
        this.isAcidBarrelMagicApplied = false;
        this.isSawTrapApplied = false;
        this.isSpearTrapApplied = false;
        this.isGrinderTrapApplied = false;
        this.isBladeTrapApplied = false;
        this.isCutterTrapApplied = false;
        //Magic Naked
        this.isFire_1_Applied = false;
        this.isFire_2_Applied = false;
        this.isFire_3_Applied = false;
        this.isFire_4_Applied = false;
        this.isFire_5_Applied = false;
        this.isFire_6_Applied = false;
        this.isFire_7_Applied = false;
        this.isFire_8_Applied = false;
        this.isFire_9_Applied = false;
        this.isFire_10_Applied = false;
        this.isFire_11_Applied = false;
        this.isFire_12_Applied = false;
        this.isIce_1_Applied = false;
        this.isIce_2_Applied = false;
        this.isIce_3_Applied = false;
        this.isIce_4_Applied = false;
        this.isIce_5_Applied = false;
        this.isIce_6_Applied = false;
        this.isIce_7_Applied = false;
        this.isIce_8_Applied = false;
        this.isIce_9_Applied = false;
        this.isIce_10_Applied = false;
        this.isIce_11_Applied = false;
        this.isIce_12_Applied = false;
        this.isStorm_1_Applied = false;
        this.isStorm_2_Applied = false;
        this.isStorm_3_Applied = false;
        this.isStorm_4_Applied = false;
        this.isStorm_5_Applied = false;
        this.isStorm_6_Applied = false;
        this.isStorm_7_Applied = false;
        this.isStorm_8_Applied = false;
        this.isStorm_9_Applied = false;
        this.isStorm_10_Applied = false;
        this.isLight_1_Applied = false;
        this.isLight_2_Applied = false;
        this.isLight_3_Applied = false;
        this.isLight_4_Applied = false;
        this.isLight_5_Applied = false;
        this.isLight_6_Applied = false;
        this.isLight_7_Applied = false;
        this.isLight_8_Applied = false;
        this.isLight_9_Applied = false;
        this.isLight_10_Applied = false;
        this.isLight_11_Applied = false;
        this.isNature_1_Applied = false;
        this.isNature_2_Applied = false;
        this.isNature_3_Applied = false;
        this.isNature_4_Applied = false;
        this.isNature_5_Applied = false;
        this.isNature_6_Applied = false;
        this.isNature_7_Applied = false;
        this.isNature_8_Applied = false;
        this.isNature_9_Applied = false;
        this.isNature_10_Applied = false;
        this.isNature_11_Applied = false;
    }

    /// <summary>
    /// Attacks a cell rather than a unit. The target cell is recorded before the action point and
    /// death checks, so it stays set even when the attack does not happen. The animation depends on
    /// the subclass: Wizard and Knight play Attack01, BarbarianGiant plays Kick, and other heroes
    /// play none.
    /// </summary>
    public void AttackGround(Cell cell)
    {
        if(cell == null)
        {
            return;
        }

        Defender = null;
        AttackGroundCell = cell;

        // No action points or a dead hero stops the attack after the target cell is recorded.
        if (this.ActionPoints == 0 || this.IsDead )
        {
            return;
        }

        // Rotation
        LookAt(AttackGroundCell.transform);

        // Animation
        if (this is Wizard || this is Knight)
            TriggerAnimation("Attack01");
        else if (this is BarbarianGiant)
            TriggerAnimation("Kick");

        // Movement and action both end right away, while the hit itself resolves later in the
        // coroutine after hitTime.
        FinishMove();
        FinishAction();

        // MEC coroutine, which keeps running after this method returns.
        Timing.RunCoroutine(GroundAttackKnockBack(cell));
    }

    /// <summary>
    /// Resolves a ground attack after hitTime: Wizard oil ignition, hit reactions for any occupant,
    /// obstacle breaking, the hit effect and the Wizard push-back, in that order.
    /// </summary>
    IEnumerator<float> GroundAttackKnockBack(Cell cellOnGround)
    {
        MyUnit unit = null;
        yield return Timing.WaitForSeconds(hitTime);

        if (cellOnGround == null)
            yield return float.NegativeInfinity;

        // A Wizard striking an oil cell lights every neighbouring cell that is also oil.
        if (cellOnGround.cellType == CellType.OnOil && this is Wizard)
        {
            List<Cell> neighbourList = cellOnGround.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 0, false);
            foreach(Cell neighbour in neighbourList)
            {
                if(neighbour.cellType == CellType.OnOil)
                {
                    Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(neighbour, 0, true, true, true);
                }
            }
        }

        // The occupant plays Die if already dead and GetHit otherwise; no HP is taken here.
        if (cellOnGround.UnitOnCell != null)
        {
            unit = cellOnGround.UnitOnCell.GetComponent<MyUnit>();
            if(unit != null)
            {
                if (unit.IsDead)
                {
                    unit.TriggerAnimation("Die");
                }
                else
                {
                    unit.TriggerAnimation("GetHit");
                }
            }

            // Destructible obstalces, like barrel, wooden
            ExplosionObstacle explosionObstacle = cellOnGround.UnitOnCell.GetComponent<ExplosionObstacle>();
            // Breakable obstacles show a destroy effect. Wooden ones also catch fire when a Wizard
            // strikes, and DestroyIt Destructible components take 200 damage.
            if (explosionObstacle != null)
            {
                Singleton<GuiController>.Instance.ShowDestroyObstacleEffect(cellOnGround.transform.position);

                // wooden 
                if (explosionObstacle.GetComponent<Wooden>() != null && this is Wizard)
                {
                    Singleton<GuiController>.Instance.ShowBurnFireEffect(cellOnGround, true);
                }
                //DestroyIt enabled objects
                var destroyableObj = explosionObstacle.GetComponent<Destructible>();
                if(destroyableObj != null)
                {
                    destroyableObj.ApplyDamage(200);
                }
            }
        }
        // The hit effect sits one unit above the cell at half scale and is removed after 5
        // seconds.
        Vector3 pos = new Vector3(0, 1, 0);
        GameObject magicEffectObject = GameObject.Instantiate(this.gameObject.GetComponent<Hero>().GroundHitEffectPrefab, cellOnGround.transform.position + pos, cellOnGround.transform.rotation);
        magicEffectObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        GameObject.Destroy(magicEffectObject, 5);

        // A Wizard pushes every living unit within one cell of the target one cell away from it.
        if (this is Wizard)
        {
            var units = Singleton<GuiController>.Instance.FetchUnitsAroundCell(cellOnGround, 1, false);
            foreach (MyUnit unitAtAttacingRange in units)
            {
                if (unitAtAttacingRange != null && !unitAtAttacingRange.IsDead)
                {
                    unitAtAttacingRange.PushAway(cellOnGround, 1);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the HUD buff panel for this hero and does nothing when no HUD canvas exists.
    /// </summary>
    public void UpdateBuffDispaly()
    {
        if (Singleton<GuiController>.Instance.HudCanvas == null)
            return;

        Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().DisplayBuffPanel(this.gameObject.GetComponent<Unit>());
    }

    /// <summary>
    /// Refreshes the HUD magic panel for this hero and does nothing when no HUD canvas exists.
    /// </summary>
    public void UpdateMagicDispaly()
    {
        if (Singleton<GuiController>.Instance.HudCanvas == null)
            return;

        Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().DisplayMagicPanel(this.gameObject.GetComponent<Unit>());
    }

    private void EnableSpecialAbilityButton()
    {
    }

    private void TriggerSpecialAbility()
    {
    }

    /// <summary>
    /// Marks a spell as chosen for casting. Other Applied flags are not cleared, so several may be
    /// set at once, and ShowMagicIndicator and UseMagic each act on the first one in their own
    /// check order. Values without a case are ignored.
    /// </summary>
    public void ApplyMagic(MagicEnum magic)
    {
        switch(magic)
        {
            case MagicEnum.FIRE_IGNITE:
                this.isIgnitMagicApplied = true;
                break;
            case MagicEnum.FIRE_METEORSHOWER_LVL1:
                this.isMeteorshowMagicApplied_lvl1 = true;
                break;
            case MagicEnum.FIRE_EXPLOSIVE_TRAP:
                this.isExplosiveTrapMagicApplied = true;
                break;
            case MagicEnum.FIRE_BURST:
                this.isBurstMagicApplied = true;
                break;
            case MagicEnum.FIRE_METEORSHOWER_LVL2:
                this.isMeteorshowMagicApplied_Lvl2 = true;
                break;
            case MagicEnum.FIRE_OIL_BARREL:
                this.isOilBarrelMagicApplied = true;
                break;
            case MagicEnum.WATER_RAIN:
                this.isRainMagicApplied = true;
                break;
            case MagicEnum.WATER_ICE_CONE:
                this.isIceConeMagicApplied = true;
                break;
            case MagicEnum.WATER_ICE_CONE_LVL1:
                this.isIceConeMagicApplied_Lvl1 = true;
                break;
            case MagicEnum.WATER_ICE_FREEZE:
                this.isIceFreezeMagicApplied = true;
                break;
            case MagicEnum.WATER_ICE_HEAL:
                this.isIceHealMagicApplied = true;
                break;
            case MagicEnum.DIRT_ROCK:
                this.isRockMagicApplied = true;
                break;
            case MagicEnum.OIL:
                this.isOilMagicApplied = true;
                break;
            case MagicEnum.ACID:
                this.isAcidMagicApplied = true;
                break;
            case MagicEnum.LIGHTNING:
                this.isLightningMagicApplied = true;
                break;
            case MagicEnum.SMOKE:
                this.isSmokeMagicApplied = true;
                break;
            case MagicEnum.STONE_SPIKE:
                this.isStoneSpikeMagicApplied = true;
                break;
            case MagicEnum.SWAMP:
                this.isSwampMagicApplied = true;
                break;
            case MagicEnum.ACID_BARREL:
                this.isAcidBarrelMagicApplied = true;
                break;
            case MagicEnum.WATER_BARREL:
                this.isWaterBarrelMagicApplied = true;
                break;
            case MagicEnum.BLADE_TRAP:
                this.isBladeTrapApplied = true;
                break;
            case MagicEnum.CUTTER_TRAP:
                this.isCutterTrapApplied = true;
                break;
            //Magic Naked
            case MagicEnum.MAGIC_FIRE_1:
                this.isFire_1_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_2:
                this.isFire_2_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_3:
                this.isFire_3_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_4:
                this.isFire_4_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_5:
                this.isFire_5_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_6:
                this.isFire_6_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_7:
                this.isFire_7_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_8:
                this.isFire_8_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_9:
                this.isFire_9_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_10:
                this.isFire_10_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_11:
                this.isFire_11_Applied = true;
                break;
            case MagicEnum.MAGIC_FIRE_12:
                this.isFire_12_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_1:
                this.isIce_1_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_2:
                this.isIce_2_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_3:
                this.isIce_3_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_4:
                this.isIce_4_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_5:
                this.isIce_5_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_6:
                this.isIce_6_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_7:
                this.isIce_7_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_8:
                this.isIce_8_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_9:
                this.isIce_9_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_10:
                this.isIce_10_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_11:
                this.isIce_11_Applied = true;
                break;
            case MagicEnum.MAGIC_ICE_12:
                this.isIce_12_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_1:
                this.isStorm_1_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_2:
                this.isStorm_2_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_3:
                this.isStorm_3_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_4:
                this.isStorm_4_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_5:
                this.isStorm_5_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_6:
                this.isStorm_6_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_7:
                this.isStorm_7_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_8:
                this.isStorm_8_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_9:
                this.isStorm_9_Applied = true;
                break;
            case MagicEnum.MAGIC_STORM_10:
                this.isStorm_10_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_1:
                this.isLight_1_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_2:
                this.isLight_2_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_3:
                this.isLight_3_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_4:
                this.isLight_4_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_5:
                this.isLight_5_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_6:
                this.isLight_6_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_7:
                this.isLight_7_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_8:
                this.isLight_8_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_9:
                this.isLight_9_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_10:
                this.isLight_10_Applied = true;
                break;
            case MagicEnum.MAGIC_LIGHT_11:
                this.isLight_11_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_1:
                this.isNature_1_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_2:
                this.isNature_2_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_3:
                this.isNature_3_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_4:
                this.isNature_4_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_5:
                this.isNature_5_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_6:
                this.isNature_6_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_7:
                this.isNature_7_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_8:
                this.isNature_8_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_9:
                this.isNature_9_Applied = true;
                break;
            case MagicEnum.MAGIC_NATURE_10:
                this.isNature_10_Applied = true;
                break;
            case MagicEnum.GRINDER_TRAP:
                this.isGrinderTrapApplied = true;
                break;
            case MagicEnum.SAW_TRAP:
                this.isSawTrapApplied = true;
                break;
            case MagicEnum.SPEAR_TRAP:
                this.isSpearTrapApplied = true;
                break;
        }
    }

    /// <summary>
    /// Marks a spell as held by setting its Added flag; flags for other spells stay as they are.
    /// Values without a case are ignored.
    /// </summary>
    public void UpdateMagic(MagicEnum magic)
    {
        switch(magic)
        {
            case MagicEnum.FIRE_IGNITE:
                this.isIgnitMagicAdded = true;
                break;
            case MagicEnum.FIRE_EXPLOSIVE_TRAP:
                this.isExplosiveTrapMagicAdded = true;
                break;
            case MagicEnum.FIRE_BURST:
                this.isBurstMagicAdded = true;
                break;
            case MagicEnum.FIRE_METEORSHOWER_LVL2:
                this.isMeteorshowerMagicAdded_Lvl2 = true;
                break;
            case MagicEnum.FIRE_OIL_BARREL:
                this.isOilBarrelMagicAdded = true;
                break;
            case MagicEnum.WATER_BARREL:
                this.isWaterBarrelMagicAdded = true;
                break;
            case MagicEnum.ACID_BARREL:
                this.isAcidBarrelMagicAdded = true;
                break;
            case MagicEnum.SAW_TRAP:
                this.isSawTrapAdded = true;
                break;
            case MagicEnum.SPEAR_TRAP:
                this.isSpearTrapAdded = true;
                break;
            case MagicEnum.GRINDER_TRAP:
                this.isGrinderTrapAdded = true;
                break;
            case MagicEnum.BLADE_TRAP:
                this.isBladeTrapAdded = true;
                break;
            case MagicEnum.CUTTER_TRAP:
                this.isCutterTrapAdded = true;
                break;
            //Magic Naked
            case MagicEnum.MAGIC_FIRE_1:
                this.isFire_1_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_2:
                this.isFire_2_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_3:
                this.isFire_3_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_4:
                this.isFire_4_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_5:
                this.isFire_5_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_6:
                this.isFire_6_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_7:
                this.isFire_7_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_8:
                this.isFire_8_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_9:
                this.isFire_9_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_10:
                this.isFire_10_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_11:
                this.isFire_11_Added = true;
                break;
            case MagicEnum.MAGIC_FIRE_12:
                this.isFire_12_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_1:
                this.isIce_1_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_2:
                this.isIce_2_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_3:
                this.isIce_3_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_4:
                this.isIce_4_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_5:
                this.isIce_5_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_6:
                this.isIce_6_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_7:
                this.isIce_7_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_8:
                this.isIce_8_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_9:
                this.isIce_9_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_10:
                this.isIce_10_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_11:
                this.isIce_11_Added = true;
                break;
            case MagicEnum.MAGIC_ICE_12:
                this.isIce_12_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_1:
                this.isStorm_1_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_2:
                this.isStorm_2_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_3:
                this.isStorm_3_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_4:
                this.isStorm_4_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_5:
                this.isStorm_5_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_6:
                this.isStorm_6_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_7:
                this.isStorm_7_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_8:
                this.isStorm_8_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_9:
                this.isStorm_9_Added = true;
                break;
            case MagicEnum.MAGIC_STORM_10:
                this.isStorm_10_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_1:
                this.isLight_1_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_2:
                this.isLight_2_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_3:
                this.isLight_3_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_4:
                this.isLight_4_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_5:
                this.isLight_5_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_6:
                this.isLight_6_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_7:
                this.isLight_7_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_8:
                this.isLight_8_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_9:
                this.isLight_9_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_10:
                this.isLight_10_Added = true;
                break;
            case MagicEnum.MAGIC_LIGHT_11:
                this.isLight_11_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_1:
                this.isNature_1_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_2:
                this.isNature_2_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_3:
                this.isNature_3_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_4:
                this.isNature_4_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_5:
                this.isNature_5_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_6:
                this.isNature_6_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_7:
                this.isNature_7_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_8:
                this.isNature_8_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_9:
                this.isNature_9_Added = true;
                break;
            case MagicEnum.MAGIC_NATURE_10:
                this.isNature_10_Added = true;
                break;
            case MagicEnum.FIRE_METEORSHOWER_LVL1:
                this.isMeteorshowerMagicAdded_lvl1 = true;
                break;
            case MagicEnum.WATER_RAIN:
                this.isRainMagicAdded = true;
                break;
            case MagicEnum.WATER_ICE_CONE:
                this.isIceConeMagicAdded = true;
                break;
            case MagicEnum.WATER_ICE_CONE_LVL1:
                this.isIceConeMagicAdded_Lvl1 = true;
                break;
            case MagicEnum.WATER_ICE_FREEZE:
                this.isIceFreezeMagicAdded = true;
                break;
            case MagicEnum.WATER_ICE_HEAL:
                this.isIceHealMagicAdded = true;
                break;
            case MagicEnum.DIRT_ROCK:
                this.isRockMagicAdded = true;
                break;
            case MagicEnum.OIL:
                this.isOilMagicAdded = true;
                break;
            case MagicEnum.ACID:
                this.isAcidMagicAdded = true;
                break;
            case MagicEnum.LIGHTNING:
                this.isLightningMagicAdded = true;
                break;
            case MagicEnum.SMOKE:
                this.isSmokeMagicAdded = true;
                break;
            case MagicEnum.STONE_SPIKE:
                this.isStoneSpikeMagicAdded = true;
                break;
            case MagicEnum.SWAMP:
                this.isSwampMagicAdded = true;
                break;
        }
    }

    /// <summary>
    /// Rebuilds the range preview for the first Applied spell. Area spells pass range 1, while
    /// traps, barrels and the numbered spells pass range 0. This check order differs from
    /// UseMagic's, so with two Applied flags set the preview and the cast may refer to different
    /// spells.
    /// </summary>
    public void ShowMagicIndicator()
    {
        // Clears the old markers first, so none are left over when no Applied flag is set.
        HideRainMagicIndicator();

        if (this.isIgnitMagicApplied)
        {
            ShowIgniteMagicIndicator();
        }

        else if (this.isMeteorshowMagicApplied_lvl1)
        {
            ShowIgniteMagicIndicator();
        }

        else if (this.isLightningMagicApplied)
        {
            // Lightning uses the same range 1 preview as Ignite.
            ShowIgniteMagicIndicator();
        }
        else if (this.isExplosiveTrapMagicApplied)
        {
            // From here, traps and barrels each call their own method, and all of those pass range
            // 0.
            ShowExplosiveTrapMagicIndicator();
        }
        else if (this.isOilBarrelMagicApplied)
        {
            ShowOilBarrelMagicIndicator();
        }
        else if (this.isWaterBarrelMagicApplied)
        {
            ShowWaterBarrelMagicIndicator();
        }
        else if (this.isAcidBarrelMagicApplied)
        {
            ShowAcidBarrelMagicIndicator();
        }
        else if (this.isSawTrapApplied)
        {
            ShowSawTrapIndicator();
        }
        else if (this.isSpearTrapApplied)
        {
            ShowSpearTrapIndicator();
        }
        else if (this.isGrinderTrapApplied)
        {
            ShowGrinderTrapIndicator();
        }
        else if (this.isBladeTrapApplied)
        {
            ShowBladeTrapIndicator();
        }
        else if (this.isCutterTrapApplied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_1_Applied)
        {
            // The numbered Fire, Ice, Storm, Light and Nature spells all reuse the cutter trap
            // preview, which covers the target at range 0.
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_2_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_3_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_4_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_5_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_6_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_7_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_8_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_9_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_10_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_11_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isFire_12_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_1_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_2_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_3_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_4_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_5_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_6_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_7_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_8_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_9_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_10_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_11_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isIce_12_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_1_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_2_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_3_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_4_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_5_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_6_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_7_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_8_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_9_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isStorm_10_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_1_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_2_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_3_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_4_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_5_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_6_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_7_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_8_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_9_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_10_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isLight_11_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_1_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_2_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_3_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_4_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_5_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_6_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_7_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_8_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_9_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isNature_10_Applied)
        {
            ShowCutterTrapIndicator();
        }
        else if (this.isBurstMagicApplied)
        {
            // Meteorshower level 2 shares this range 1 preview.
            ShowBurstMagicIndicator();
        }
        else if (this.isMeteorshowMagicApplied_Lvl2)
        {
            ShowBurstMagicIndicator();
        }
        else if (this.isRainMagicApplied)
        {
            ShowRainMagicIndicator();
        }
        else if (this.isIceConeMagicApplied)
        {
            ShowIceConeMagicIndicator();
        }
        else if (this.isIceConeMagicApplied_Lvl1)
        {
            ShowIceConeMagicIndicator();
        }
        else if (this.isIceFreezeMagicApplied)
        {
            ShowIceFreezeMagicIndicator();
        }
        else if (this.isIceHealMagicApplied)
        {
            ShowIceHealMagicIndicator();
        }
        else if (this.isRockMagicApplied)
        {
            ShowRockMagicIndicator();
        }
        else if (this.isOilMagicApplied)
        {
            ShowOilMagicIndicator();
        }
        else if (this.isAcidMagicApplied)
        {
            ShowAcidMagicIndicator();
        }
        else if (this.isSmokeMagicApplied)
        {
            ShowSmokeMagicIndicator();
        }
        else if (this.isStoneSpikeMagicApplied)
        {
            ShowStoneSpikeMagicIndicator();
        }
        else if (this.isSwampMagicApplied)
        {
            ShowSwampMagicIndicator();
        }
    }

    /// <summary>
    /// Range 1 preview around MagicTargetCell, also used for Meteorshower level 2.
    /// </summary>
    public void ShowBurstMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview, also used for Meteorshower level 1 and Lightning.
    /// </summary>
    public void ShowIgniteMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// The explosive trap uses range 1, unlike the other traps.
    /// </summary>
    public void ShowExplosiveTrapMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 0: the oil barrel preview marks the placement cell.
    /// </summary>
    public void ShowOilBarrelMagicIndicator()
    {
        int range = 0;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 0 preview for the water barrel placement.
    /// </summary>
    public void ShowWaterBarrelMagicIndicator()
    {
        int range = 0;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 0 preview for the acid barrel placement.
    /// </summary>
    public void ShowAcidBarrelMagicIndicator()
    {
        int range = 0;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 0 preview for the saw trap placement.
    /// </summary>
    public void ShowSawTrapIndicator()
    {
        int range = 0;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 0 preview for the spear trap placement.
    /// </summary>
    public void ShowSpearTrapIndicator()
    {
        int range = 0;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 0 preview for the grinder trap placement.
    /// </summary>
    public void ShowGrinderTrapIndicator()
    {
        int range = 0;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 0 preview for the blade trap placement.
    /// </summary>
    public void ShowBladeTrapIndicator()
    {
        int range = 0;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 0 preview for the cutter trap, also used by every numbered spell.
    /// </summary>
    public void ShowCutterTrapIndicator()
    {
        int range = 0;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for Rain, matching the one-cell ring that UseRainMagic soaks.
    /// </summary>
    public void ShowRainMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for both Ice Cone levels.
    /// </summary>
    public void ShowIceConeMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for Ice Freeze.
    /// </summary>
    public void ShowIceFreezeMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for Ice Heal.
    /// </summary>
    public void ShowIceHealMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for Rock.
    /// </summary>
    public void ShowRockMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for Oil.
    /// </summary>
    public void ShowOilMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for Acid.
    /// </summary>
    public void ShowAcidMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for Smoke.
    /// </summary>
    public void ShowSmokeMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for Stone Spike.
    /// </summary>
    public void ShowStoneSpikeMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Range 1 preview for Swamp.
    /// </summary>
    public void ShowSwampMagicIndicator()
    {
        int range = 1;

        // Show attacking range    
        ShowMagicRangeIndicator(range);
    }

    /// <summary>
    /// Creates one marker for each cell in range plus the target cell itself and stores them for
    /// the Hide methods. Does nothing when MagicTargetCell is null.
    /// </summary>
    private void ShowMagicRangeIndicator(int range)
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        // Clear old indicators
        if (this.rainIndicatorList != null && this.rainIndicatorList.Count > 0)
        {
            // The old markers are destroyed before the list is replaced; once the list is replaced
            // they have no reference left and could not be removed.
            this.HideRainMagicIndicator();
        }

        // The target cell is added after the neighbour query, so the center is marked at every
        // range.
        var tmpList = MagicTargetCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, range, false);
        tmpList.Add(MagicTargetCell);

        // Create new indicators
        this.rainIndicatorList = new List<GameObject>();
        foreach (var cell in tmpList)
        {
            // GuiController creates each marker and returns it, and the list keeps it so
            // HideRainMagicIndicator can destroy it later.
            GameObject indicator = Singleton<GuiController>.Instance.ShowMagicRangeIndicator(cell.transform.position);
            this.rainIndicatorList.Add(indicator);
        }
    }

    /// <summary>
    /// Every named Hide method delegates to HideRainMagicIndicator, since all previews share one
    /// marker list.
    /// </summary>
    public void HideIgniteMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    /// <summary>
    /// Clears any preview. Each call below ends in HideRainMagicIndicator, so one call would have
    /// the same effect.
    /// </summary>
    public void HideIndicator()
    {
        this.HideIgniteMagicIndicator();
        this.HideIgniteMagicIndicator();
        this.HideExplosiveTrapMagicIndicator();
        this.HideOilBarrelMagicIndicator();

        this.HideBurstMagicIndicator();
        this.HideBurstMagicIndicator();

        this.HideRainMagicIndicator();
        this.HideIceConeMagicIndicator();
        this.HideIceConeMagicIndicator();
        this.HideIceFreezeMagicIndicator();
        this.HideIceHealMagicIndicator();
        this.HideRockMagicIndicator();
    }

    public void HideBurstMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideOilBarrelMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    /// <summary>
    /// Destroys every live marker but does not empty the list. Destroyed Unity objects compare
    /// equal to null, so later calls skip them, and ShowMagicRangeIndicator replaces the list on
    /// the next preview.
    /// </summary>
    public void HideRainMagicIndicator()
    {
        if (this.rainIndicatorList == null || this.rainIndicatorList.Count == 0)
        {
            return;
        }

        // Clear old indicatos
        foreach (GameObject indicator in this.rainIndicatorList)
        {
            if (indicator == null)
            {
                continue;
            }
            GameObject.Destroy(indicator);
        }
    }

    public void HideIceConeMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideIceFreezeMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideIceHealMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideRockMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideOilMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideAcidMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideLightningMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideSmokeMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideStoneSpikeMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideSwampMagicIndicator()
    {
        HideRainMagicIndicator();
    }

    public void HideExplosiveTrapMagicIndicator()
    {
        HideRainMagicIndicator();
    }
   

    /// <summary>
    /// Casts the chosen spell. It leaves magic mode, hides the panel, plays Boost and runs the
    /// relic effects for each cast, then dispatches to one Use method and returns input to normal.
    /// </summary>
    public void UseMagic()
    {
        InputManager.Instance.IsMagicMode = false;
        Singleton<GuiController>.Instance.HideMagicPanel(this.HeroName);
        this.TriggerAnimation("Boost");
        // A trap or barrel chosen for a taken cell is dropped before any relic effect runs.
        if (!this.isRainMagicApplied && !this.isIgnitMagicApplied && !this.isMeteorshowMagicApplied_lvl1
            && (this.isExplosiveTrapMagicApplied || this.isOilBarrelMagicApplied || this.isWaterBarrelMagicApplied
                || this.isAcidBarrelMagicApplied || this.isSawTrapApplied || this.isSpearTrapApplied
                || this.isGrinderTrapApplied || this.isBladeTrapApplied || this.isCutterTrapApplied)
            && this.MagicTargetCell.IsTaken)
        {
            // A trap or barrel on a taken cell returns before the cast counter moves, and its
            // Applied flag stays set, so the same trap remains chosen for another target.
            InputManager.Instance.ResetForInput();
            return;
        }
        // Counts casts for the Magic relic. From the third cast since the last turn start, every
        // cast hits all enemies for 1.
        Hero.magicCount += 1;

        //Relic - Magic
        if (isRelicMagic && magicCount >= 3)
        {
            // hurt all others -1HP
            foreach (MyUnit enemy in Singleton<GuiController>.Instance.FetchAllEnemeies())
            {
                // Enemies at exactly 0 HP are skipped. Others lose 1, and those at 0 or below go
                // through the death sequence.
                if (enemy != null && enemy.CurrentHitPoints != 0)
                {
                    enemy.CurrentHitPoints -= 1;

                    if (enemy.CurrentHitPoints <= 0)
                    {
                        enemy.TriggerAnimation("Die");
                        Singleton<GuiController>.Instance.ShowBloodAndBoneExplosionEffect(enemy.transform.position);
                        Singleton<GuiController>.Instance.ShowSkeletonSpawnEffect(enemy.transform.position);

                        enemy.gameObject.SetActive(false);
                        enemy.KillByTrap();
                    }
                    else
                    {
                        enemy.UpdateStatus();
                        Singleton<GuiController>.Instance.ShowFloatingText("-1 HP", Color.white, enemy);
                    }
                }
            }
        }

        //Relic - Blood Lose
        if (isRelicBloodLose)
        {
            // hurt all others -2HP
            foreach (MyUnit enemy in Singleton<GuiController>.Instance.FetchAllEnemeies())
            {
                // Blood Lose costs every enemy 2 HP on each cast, with no threshold.
                if (enemy != null && enemy.CurrentHitPoints != 0)
                {
                    enemy.CurrentHitPoints -= 2;

                    if (enemy.CurrentHitPoints <= 0)
                    {
                        enemy.TriggerAnimation("Die");
                        Singleton<GuiController>.Instance.ShowBloodAndBoneExplosionEffect(enemy.transform.position);
                        Singleton<GuiController>.Instance.ShowSkeletonSpawnEffect(enemy.transform.position);

                        enemy.gameObject.SetActive(false);
                        enemy.KillByTrap();
                    }
                    else
                    {
                        enemy.UpdateStatus();
                        Singleton<GuiController>.Instance.ShowFloatingText("-2 HP", Color.white, enemy);
                    }
                }
            }
        }

        // relic - magic heal
        if(isRelicMagicHeal)
        {
            // Magic Heal gives 2 HP on each cast, capped at the total; for example, 9/10 becomes
            // 10.
            this.CurrentHitPoints += 2;
            if(this.CurrentHitPoints > this.TotalHitPoints)
            {
                this.CurrentHitPoints = this.TotalHitPoints;
            }
            this.UpdateStatus();
            Singleton<GuiController>.Instance.ShowFloatingText("+2 HP", Color.white, this);
        }

        //Relic - Random
        if(isRelicRandom)
        {
            // Random picks one enemy from the full list FetchAllEnemeies returns.
            List<MyUnit> enemyList = Singleton<GuiController>.Instance.FetchAllEnemeies();
            // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
            // Count-1. An empty list skips the effect.
            MyUnit enemy = enemyList.Count > 0 ? enemyList[UnityEngine.Random.Range(0, enemyList.Count)] : null;
            if(enemy != null)
            {
                // The chosen enemy loses 3 HP and dies through the same sequence if it drops to 0
                // or below.
                enemy.CurrentHitPoints -= 3;

                if (enemy.CurrentHitPoints <= 0)
                {
                    enemy.TriggerAnimation("Die");
                    Singleton<GuiController>.Instance.ShowBloodAndBoneExplosionEffect(enemy.transform.position);
                    Singleton<GuiController>.Instance.ShowSkeletonSpawnEffect(enemy.transform.position);

                    enemy.gameObject.SetActive(false);
                    enemy.KillByTrap();
                }
                else
                {
                    enemy.UpdateStatus();
                    Singleton<GuiController>.Instance.ShowFloatingText("-3 HP", Color.white, enemy);
                }
            }
        }

        // Only one branch runs per call. Each branch clears its Applied flag and sets its Used
        // flag before casting, so a second UseMagic call casts the next Applied spell, if any.
        if(this.isRainMagicApplied)
        {
            this.isRainMagicApplied = false;
            this.isRainMagicUsed = true;
            // Coroutine spells are started but not waited on, so ResetForInput at the end runs
            // while their effects are still playing.
            Timing.RunCoroutine(UseRainMagic());
        }
        else if(this.isIgnitMagicApplied)
        {
            this.isIgnitMagicApplied = false;
            this.isIgnitMagicUsed = true;
            UseIgniteMagic();
        }
        else if(this.isMeteorshowMagicApplied_lvl1)
        {
            this.isMeteorshowMagicApplied_lvl1 = false;
            this.isMeteorshowerMagicUsed_lvl1 = true;
            UseMeteorshowMagic_lvl1();
        }
        else if(this.isExplosiveTrapMagicApplied)
        {
            // Each trap and barrel branch checks for a taken cell again; a taken cell leaves the
            // flag set and returns before casting.
            if(this.MagicTargetCell.IsTaken)
            {
                InputManager.Instance.ResetForInput();
                return;
            }
            this.isExplosiveTrapMagicApplied = false;
            this.isExplosiveTrapMagicUsed = true;
            UseExplosiveTrapMagic();

        }
        else if (this.isOilBarrelMagicApplied)
        {   
            if(this.MagicTargetCell.IsTaken)
            {
                InputManager.Instance.ResetForInput();
                return;
            }
            this.isOilBarrelMagicApplied = false;
            this.isOilBarrelMagicUsed = true;
            UseOilBarrelMagic();

        }
        else if (this.isWaterBarrelMagicApplied)
        {
            if(this.MagicTargetCell.IsTaken)
            {
                InputManager.Instance.ResetForInput();
                return;
            }
            this.isWaterBarrelMagicApplied = false;
            this.isWaterBarrelMagicUsed = true;
            UseWaterBarrelMagic();
        }
        else if (this.isAcidBarrelMagicApplied)
        {
            if(this.MagicTargetCell.IsTaken)
            {
                InputManager.Instance.ResetForInput();
                return;
            }
            this.isAcidBarrelMagicApplied = false;
            this.isAcidBarrelMagicUsed = true;
            UseAcidBarrelMagic();
        }
        else if (this.isSawTrapApplied)
        {
            if(this.MagicTargetCell.IsTaken)
            {
                InputManager.Instance.ResetForInput();
                return;
            }
            this.isSawTrapApplied = false;
            this.isSawTrapUsed = true;
            UseSawTrapMagic();
        }
        else if (this.isSpearTrapApplied)
        {
            if(this.MagicTargetCell.IsTaken)
            {
                InputManager.Instance.ResetForInput();
                return;
            }
            this.isSpearTrapApplied = false;
            this.isSpearTrapUsed = true;
            UseSpearTrapMagic();
        }
        else if (this.isGrinderTrapApplied)
        {
            if(this.MagicTargetCell.IsTaken)
            {
                InputManager.Instance.ResetForInput();
                return;
            }
            this.isGrinderTrapApplied = false;
            this.isGrinderTrapUsed = true;
            UseGrinderTrapMagic();
        }
        else if (this.isBladeTrapApplied)
        {
            if(this.MagicTargetCell.IsTaken)
            {
                InputManager.Instance.ResetForInput();
                return;
            }
            this.isBladeTrapApplied = false;
            this.isBladeTrapUsed = true;
            UseBladeTrapMagic();
        }
        else if (this.isCutterTrapApplied)
        {
            if(this.MagicTargetCell.IsTaken)
            {
                InputManager.Instance.ResetForInput();
                return;
            }
            this.isCutterTrapApplied = false;
            this.isCutterTrapUsed = true;
            UseCutterTrapMagic();
        }
        else if (this.isFire_1_Applied)
        {
            // The numbered spells have no taken-cell check and cast straight onto MagicTargetCell.
            this.isFire_1_Applied = false;
            this.isFire_1_Used = true;
            UseFire_1_Magic();
        }
        else if (this.isFire_2_Applied)
        {
            this.isFire_2_Applied = false;
            this.isFire_2_Used = true;
            UseFire_2_Magic();
        }
        else if (this.isFire_3_Applied)
        {
            this.isFire_3_Applied = false;
            this.isFire_3_Used = true;
            UseFire_3_Magic();
        }
        else if (this.isFire_4_Applied)
        {
            this.isFire_4_Applied = false;
            this.isFire_4_Used = true;
            UseFire_4_Magic();
        }
        else if (this.isFire_5_Applied)
        {
            this.isFire_5_Applied = false;
            this.isFire_5_Used = true;
            UseFire_5_Magic();
        }
        else if (this.isFire_6_Applied)
        {
            this.isFire_6_Applied = false;
            this.isFire_6_Used = true;
            UseFire_6_Magic();
        }
        else if (this.isFire_7_Applied)
        {
            this.isFire_7_Applied = false;
            this.isFire_7_Used = true;
            UseFire_7_Magic();
        }
        else if (this.isFire_8_Applied)
        {
            this.isFire_8_Applied = false;
            this.isFire_8_Used = true;
            UseFire_8_Magic();
        }
        else if (this.isFire_9_Applied)
        {
            this.isFire_9_Applied = false;
            this.isFire_9_Used = true;
            UseFire_9_Magic();
        }
        else if (this.isFire_10_Applied)
        {
            this.isFire_10_Applied = false;
            this.isFire_10_Used = true;
            UseFire_10_Magic();
        }
        else if (this.isFire_11_Applied)
        {
            this.isFire_11_Applied = false;
            this.isFire_11_Used = true;
            UseFire_11_Magic();
        }
        else if (this.isFire_12_Applied)
        {
            this.isFire_12_Applied = false;
            this.isFire_12_Used = true;
            UseFire_12_Magic();
        }
        else if (this.isIce_1_Applied)
        {
            this.isIce_1_Applied = false;
            this.isIce_1_Used = true;
            UseIce_1_Magic();
        }
        else if (this.isIce_2_Applied)
        {
            this.isIce_2_Applied = false;
            this.isIce_2_Used = true;
            UseIce_2_Magic();
        }
        else if (this.isIce_3_Applied)
        {
            this.isIce_3_Applied = false;
            this.isIce_3_Used = true;
            UseIce_3_Magic();
        }
        else if (this.isIce_4_Applied)
        {
            this.isIce_4_Applied = false;
            this.isIce_4_Used = true;
            UseIce_4_Magic();
        }
        else if (this.isIce_5_Applied)
        {
            this.isIce_5_Applied = false;
            this.isIce_5_Used = true;
            UseIce_5_Magic();
        }
        else if (this.isIce_6_Applied)
        {
            this.isIce_6_Applied = false;
            this.isIce_6_Used = true;
            UseIce_6_Magic();
        }
        else if (this.isIce_7_Applied)
        {
            this.isIce_7_Applied = false;
            this.isIce_7_Used = true;
            UseIce_7_Magic();
        }
        else if (this.isIce_8_Applied)
        {
            this.isIce_8_Applied = false;
            this.isIce_8_Used = true;
            UseIce_8_Magic();
        }
        else if (this.isIce_9_Applied)
        {
            this.isIce_9_Applied = false;
            this.isIce_9_Used = true;
            UseIce_9_Magic();
        }
        else if (this.isIce_10_Applied)
        {
            this.isIce_10_Applied = false;
            this.isIce_10_Used = true;
            UseIce_10_Magic();
        }
        else if (this.isIce_11_Applied)
        {
            this.isIce_11_Applied = false;
            this.isIce_11_Used = true;
            UseIce_11_Magic();
        }
        else if (this.isIce_12_Applied)
        {
            this.isIce_12_Applied = false;
            this.isIce_12_Used = true;
            UseIce_12_Magic();
        }
        else if (this.isStorm_1_Applied)
        {
            this.isStorm_1_Applied = false;
            this.isStorm_1_Used = true;
            UseStorm_1_Magic();
        }
        else if (this.isStorm_2_Applied)
        {
            this.isStorm_2_Applied = false;
            this.isStorm_2_Used = true;
            UseStorm_2_Magic();
        }
        else if (this.isStorm_3_Applied)
        {
            this.isStorm_3_Applied = false;
            this.isStorm_3_Used = true;
            UseStorm_3_Magic();
        }
        else if (this.isStorm_4_Applied)
        {
            this.isStorm_4_Applied = false;
            this.isStorm_4_Used = true;
            UseStorm_4_Magic();
        }
        else if (this.isStorm_5_Applied)
        {
            this.isStorm_5_Applied = false;
            this.isStorm_5_Used = true;
            UseStorm_5_Magic();
        }
        else if (this.isStorm_6_Applied)
        {
            this.isStorm_6_Applied = false;
            this.isStorm_6_Used = true;
            UseStorm_6_Magic();
        }
        else if (this.isStorm_7_Applied)
        {
            this.isStorm_7_Applied = false;
            this.isStorm_7_Used = true;
            UseStorm_7_Magic();
        }
        else if (this.isStorm_8_Applied)
        {
            this.isStorm_8_Applied = false;
            this.isStorm_8_Used = true;
            UseStorm_8_Magic();
        }
        else if (this.isStorm_9_Applied)
        {
            this.isStorm_9_Applied = false;
            this.isStorm_9_Used = true;
            UseStorm_9_Magic();
        }
        else if (this.isStorm_10_Applied)
        {
            this.isStorm_10_Applied = false;
            this.isStorm_10_Used = true;
            UseStorm_10_Magic();
        }
        else if (this.isLight_1_Applied)
        {
            this.isLight_1_Applied = false;
            this.isLight_1_Used = true;
            UseLight_1_Magic();
        }
        else if (this.isLight_2_Applied)
        {
            this.isLight_2_Applied = false;
            this.isLight_2_Used = true;
            UseLight_2_Magic();
        }
        
        else if (this.isLight_3_Applied)
        {
            this.isLight_3_Applied = false;
            this.isLight_3_Used = true;
            UseLight_3_Magic();
        }
        else if (this.isLight_4_Applied)
        {
            this.isLight_4_Applied = false;
            this.isLight_4_Used = true;
            UseLight_4_Magic();
        }
        else if (this.isLight_5_Applied)
        {
            this.isLight_5_Applied = false;
            this.isLight_5_Used = true;
            UseLight_5_Magic();
        }
        else if (this.isLight_6_Applied)
        {
            this.isLight_6_Applied = false;
            this.isLight_6_Used = true;
            UseLight_6_Magic();
        }
        else if (this.isLight_7_Applied)
        {
            this.isLight_7_Applied = false;
            this.isLight_7_Used = true;
            UseLight_7_Magic();
        }
        else if (this.isLight_8_Applied)
        {
            this.isLight_8_Applied = false;
            this.isLight_8_Used = true;
            UseLight_8_Magic();
        }
        else if (this.isLight_9_Applied)
        {
            this.isLight_9_Applied = false;
            this.isLight_9_Used = true;
            UseLight_9_Magic();
        }
        else if (this.isLight_10_Applied)
        {
            this.isLight_10_Applied = false;
            this.isLight_10_Used = true;
            UseLight_10_Magic();
        }
        else if (this.isLight_11_Applied)
        {
            this.isLight_11_Applied = false;
            this.isLight_11_Used = true;
            UseLight_11_Magic();
        }
        else if (this.isNature_1_Applied)
        {
            this.isNature_1_Applied = false;
            this.isNature_1_Used = true;
            UseNature_1_Magic();
        }
        else if (this.isNature_2_Applied)
        {
            this.isNature_2_Applied = false;
            this.isNature_2_Used = true;
            UseNature_2_Magic();
        }
        else if (this.isNature_3_Applied)
        {
            this.isNature_3_Applied = false;
            this.isNature_3_Used = true;
            UseNature_3_Magic();
        }
        else if (this.isNature_4_Applied)
        {
            this.isNature_4_Applied = false;
            this.isNature_4_Used = true;
            UseNature_4_Magic();
        }
        else if (this.isNature_5_Applied)
        {
            this.isNature_5_Applied = false;
            this.isNature_5_Used = true;
            UseNature_5_Magic();
        }
        else if (this.isNature_6_Applied)
        {
            this.isNature_6_Applied = false;
            this.isNature_6_Used = true;
            UseNature_6_Magic();
        }
        else if (this.isNature_7_Applied)
        {
            this.isNature_7_Applied = false;
            this.isNature_7_Used = true;
            UseNature_7_Magic();
        }
        else if (this.isNature_8_Applied)
        {
            this.isNature_8_Applied = false;
            this.isNature_8_Used = true;
            UseNature_8_Magic();
        }
        else if (this.isNature_9_Applied)
        {
            this.isNature_9_Applied = false;
            this.isNature_9_Used = true;
            UseNature_9_Magic();
        }
        else if (this.isNature_10_Applied)
        {
            this.isNature_10_Applied = false;
            this.isNature_10_Used = true;
            UseNature_10_Magic();
        }
        else if(this.isBurstMagicApplied)
        {
            // Burst and Meteorshower level 2 come after the numbered spells in this chain.
            this.isBurstMagicApplied = false;
            this.isBurstMagicUsed = true;
            UseBurstMagic();

        }
        else if (this.isMeteorshowMagicApplied_Lvl2)
        {
            this.isMeteorshowMagicApplied_Lvl2 = false;
            this.isMeteorshowerMagicUsed_Lvl2 = true;
            UseMeteorshowMagic_Lvl2();
        }
        else if (this.isIceConeMagicApplied)
        {
            this.isIceConeMagicApplied = false;
            this.isIceConeMagicUsed = true;
            // Ice Cone runs as a coroutine because it spaces its tiles 0.1 seconds apart.
            Timing.RunCoroutine(UseIceConeMagic());
        }
        else if (this.isIceConeMagicApplied_Lvl1)
        {
            this.isIceConeMagicApplied_Lvl1 = false;
            this.isIceConeMagicUsed_Lvl1 = true;
            UseIceConeMagic_Lvl1();
        }
        else if (this.isIceFreezeMagicApplied)
        {
            this.isIceFreezeMagicApplied = false;
            this.isIceFreezeMagicUsed = true;
            Timing.RunCoroutine(UseIceFreezeMagic());
        }
        else if (this.isIceHealMagicApplied)
        {
            this.isIceHealMagicApplied = false;
            this.isIceHealMagicUsed = true;
            Timing.RunCoroutine(UseIceHealMagic());
        }
        else if (this.isRockMagicApplied)
        {
            this.isRockMagicApplied = false;
            this.isRockMagicUsed = true;
            Timing.RunCoroutine(UseRockMagic());
        }
        else if (this.isOilMagicApplied)
        {
            this.isOilMagicApplied = false;
            this.isOilMagicUsed = true;
            Timing.RunCoroutine(UseOilMagic());
        }
        else if (this.isAcidMagicApplied)
        {
            this.isAcidMagicApplied = false;
            this.isAcidMagicUsed = true;
            Timing.RunCoroutine(UseAcidMagic());
        }
        else if (this.isLightningMagicApplied)
        {
            this.isLightningMagicApplied = false;
            this.isLightningMagicUsed = true;
            UseLightningMagic();
        }
        else if (this.isSmokeMagicApplied)
        {
            this.isSmokeMagicApplied = false;
            this.isSmokeMagicUsed = true;
            UseSmokeMagic();
        }
        else if (this.isStoneSpikeMagicApplied)
        {
            this.isStoneSpikeMagicApplied = false;
            this.isStoneSpikeMagicUsed = true;
            Timing.RunCoroutine(UseStoneSpikeMagic());
        }
        else if (this.isSwampMagicApplied)
        {
            this.isSwampMagicApplied = false;
            this.isSwampMagicUsed = true;
            Timing.RunCoroutine(UseSwampMagic());
        }

        // Returns input to normal for every path that reaches the end, whether or not a branch
        // matched.
        InputManager.Instance.ResetForInput();
    }

    /// <summary>
    /// Fire burst on the target cell: an enchant effect, burning around it with range 1, the
    /// ground-attack animation, removal of the preview and removal of the spell from the hero's
    /// list.
    /// </summary>
    public void UseBurstMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowFireEnchant(cell.transform.position);
        // This burn call differs from Ignite's only in its last argument.
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, true);
        this.TriggerAnimation("AttackGround");
        this.HideBurstMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.FIRE_BURST);
    }

    /// <summary>
    /// Burns the area like Burst but without the enchant effect, then shows the meteor shower on
    /// the same cell.
    /// </summary>
    public void UseMeteorshowMagic_Lvl2()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, true);
        this.TriggerAnimation("AttackGround");
        this.HideBurstMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.FIRE_METEORSHOWER_LVL2);
        Singleton<GuiController>.Instance.ShowMeteorshower2(cell.transform.position);
    }

    /// <summary>
    /// Ignite: enchant effect and a range 1 burn on the target, then the animation, preview removal
    /// and spell removal.
    /// </summary>
    public void UseIgniteMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowFireEnchant(cell.transform.position);
        // The last argument is false here, unlike in Burst's call.
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.TriggerAnimation("AttackGround");
        this.HideIgniteMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.FIRE_IGNITE);
    }

    /// <summary>
    /// Meteorshower level 1 plays the animation and shows the meteor effect; it starts no burn in
    /// this method.
    /// </summary>
    public void UseMeteorshowMagic_lvl1()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        this.TriggerAnimation("AttackGround");
        this.HideIgniteMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.FIRE_METEORSHOWER_LVL1);
        Singleton<GuiController>.Instance.ShowMeteorshower(cell.transform.position);
    }

    /// <summary>
    /// Places an explosion barrel. If the target is taken, a random free neighbour of the hero's
    /// own cell replaces MagicTargetCell before the barrel is placed.
    /// </summary>
    public void UseExplosiveTrapMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        if (MagicTargetCell.IsTaken)
        {
            // FindRandomCell searches around the hero, not around the target that was chosen.
            MagicTargetCell = FindRandomCell();
        }

        Cell cell = MagicTargetCell;
        // GuiController creates the barrel object on the chosen cell.
        Singleton<GuiController>.Instance.CreateExplosionBarrelOnCell(cell);
        this.HideExplosiveTrapMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.FIRE_EXPLOSIVE_TRAP);
    }

    /// <summary>
    /// Oil barrel placement, with the same taken-cell replacement as the explosion barrel.
    /// </summary>
    public void UseOilBarrelMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        if (MagicTargetCell.IsTaken)
        {
            MagicTargetCell = FindRandomCell();
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.CreateOilBarrelOnCell(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.FIRE_OIL_BARREL);
    }

    /// <summary>
    /// Water barrel placement, with the same taken-cell replacement.
    /// </summary>
    public void UseWaterBarrelMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        if (MagicTargetCell.IsTaken)
        {
            MagicTargetCell = FindRandomCell();
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.CreateWaterBarrelOnCell(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.WATER_BARREL);
    }

    /// <summary>
    /// Acid barrel placement, with the same taken-cell replacement.
    /// </summary>
    public void UseAcidBarrelMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        if (MagicTargetCell.IsTaken)
        {
            MagicTargetCell = FindRandomCell();
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.CreateAcidBarrelOnCell(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.ACID_BARREL);
    }

    /// <summary>
    /// Saw trap placement. A taken target is swapped for a free cell next to the hero.
    /// </summary>
    public void UseSawTrapMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        if (MagicTargetCell.IsTaken)
        {
            MagicTargetCell = FindRandomCell();
        }

        Cell cell = MagicTargetCell;
        // GuiController shows the trap on the chosen cell.
        Singleton<GuiController>.Instance.ShowSawTrap(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.SAW_TRAP);
    }

    /// <summary>
    /// Spear trap placement, with the same taken-cell replacement.
    /// </summary>
    public void UseSpearTrapMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        if (MagicTargetCell.IsTaken)
        {
            MagicTargetCell = FindRandomCell();
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowSpearTrap(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.SPEAR_TRAP);
    }

    /// <summary>
    /// Grinder trap placement, with the same taken-cell replacement.
    /// </summary>
    public void UseGrinderTrapMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        if (MagicTargetCell.IsTaken)
        {
            MagicTargetCell = FindRandomCell();
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowGrinderTrap(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.GRINDER_TRAP);
    }

    /// <summary>
    /// Blade trap placement, with the same taken-cell replacement.
    /// </summary>
    public void UseBladeTrapMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        if (MagicTargetCell.IsTaken)
        {
            MagicTargetCell = FindRandomCell();
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowBladeTrap(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.BLADE_TRAP);
    }

    /// <summary>
    /// Cutter trap placement, with the same taken-cell replacement.
    /// </summary>
    public void UseCutterTrapMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        if (MagicTargetCell.IsTaken)
        {
            MagicTargetCell = FindRandomCell();
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowCutterTrap(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.CUTTER_TRAP);
    }

    /// <summary>
    /// Each numbered Fire spell shows its own effect and then burns the target area with the same
    /// arguments Ignite uses.
    /// </summary>
    public void UseFire_1_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        // The effect is chosen by number; the burn call is the same for all twelve Fire spells.
        Singleton<GuiController>.Instance.ShowMagic_Fire_1(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_1);
    }

    public void UseFire_2_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_2(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_2);
    }

    public void UseFire_3_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_3(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_3);
    }

    public void UseFire_4_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_4(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_4);
    }

    public void UseFire_5_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_5(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_5);
    }

    public void UseFire_6_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_6(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_6);
    }

    public void UseFire_7_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_7(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_7);
    }

    public void UseFire_8_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_8(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_8);
    }

    public void UseFire_9_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_9(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_9);
    }

    public void UseFire_10_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_10(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_10);
    }

    public void UseFire_11_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_11(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_11);
    }

    public void UseFire_12_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Fire_12(cell);
        Singleton<GuiController>.Instance.ShowBurnFireEffectByCell(cell, 1, true, false, false);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_FIRE_12);
    }

    /// <summary>
    /// Each numbered Ice spell only calls its GuiController effect; unlike the named water spells,
    /// it puts out no fire here.
    /// </summary>
    public void UseIce_1_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        // GuiController handles the Ice effect; this method then clears the preview and the spell.
        Singleton<GuiController>.Instance.ShowMagic_Ice_1(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_1);
    }

    public void UseIce_2_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_2(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_2);
    }

    public void UseIce_3_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_3(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_3);
    }

    public void UseIce_4_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_4(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_4);
    }

    public void UseIce_5_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_5(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_5);
    }

    public void UseIce_6_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_6(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_6);
    }

    public void UseIce_7_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_7(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_7);
    }

    public void UseIce_8_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_8(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_8);
    }

    public void UseIce_9_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_9(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_9);
    }

    public void UseIce_10_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_10(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_10);
    }

    public void UseIce_11_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_11(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_11);
    }

    public void UseIce_12_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Ice_12(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_ICE_12);
    }

    /// <summary>
    /// Each numbered Storm spell calls only its GuiController effect, then clears the preview and
    /// the spell.
    /// </summary>
    public void UseStorm_1_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_1(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_1);
    }

    public void UseStorm_2_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_2(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_2);
    }

    public void UseStorm_3_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_3(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_3);
    }

    public void UseStorm_4_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_4(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_4);
    }

    public void UseStorm_5_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_5(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_5);
    }

    public void UseStorm_6_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_6(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_6);
    }

    public void UseStorm_7_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_7(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_7);
    }

    public void UseStorm_8_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_8(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_8);
    }

    public void UseStorm_9_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_9(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_9);
    }

    public void UseStorm_10_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Storm_10(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_STORM_10);
    }

    /// <summary>
    /// Each numbered Light spell calls only its GuiController effect, then clears the preview and
    /// the spell.
    /// </summary>
    public void UseLight_1_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_1(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_1);
    }

    public void UseLight_2_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_2(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_2);
    }

    public void UseLight_3_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_3(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_3);
    }

    public void UseLight_4_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_4(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_4);
    }

    public void UseLight_5_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_5(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_5);
    }

    public void UseLight_6_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_6(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_6);
    }

    public void UseLight_7_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_7(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_7);
    }

    public void UseLight_8_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_8(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_8);
    }

    public void UseLight_9_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_9(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_9);
    }

    public void UseLight_10_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_10(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_10);
    }

    public void UseLight_11_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Light_11(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_LIGHT_11);
    }

    /// <summary>
    /// Each numbered Nature spell calls only its GuiController effect, then clears the preview and
    /// the spell.
    /// </summary>
    public void UseNature_1_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_1(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_1);
    }

    public void UseNature_2_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_2(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_2);
    }

    public void UseNature_3_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_3(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_3);
    }

    public void UseNature_4_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_4(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_4);
    }

    public void UseNature_5_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_5(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_5);
    }

    public void UseNature_6_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_6(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_6);
    }

    public void UseNature_7_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_7(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_7);
    }

    public void UseNature_8_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_8(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_8);
    }

    public void UseNature_9_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_9(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_9);
    }

    public void UseNature_10_Magic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        Cell cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowMagic_Nature_10(cell);
        this.HideOilBarrelMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.MAGIC_NATURE_10);
    }

    /// <summary>
    /// Rain puts out fire around the target, then soaks the center and each neighbour in turn with
    /// 0.1 second gaps, so n neighbours take about n times 0.1 seconds.
    /// </summary>
    public IEnumerator<float> UseRainMagic()
    {
        if (MagicTargetCell == null)
        {
            yield return float.NegativeInfinity;
        }

        var centerCell = MagicTargetCell;
        // PutoffFire runs on every cell the query returns before any water appears.
        var neighbourCells = centerCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);
        foreach (var cell in neighbourCells)
        {
            if (cell == null)
            {
                continue;
            }

            // Magic - Rain
            Singleton<GuiController>.Instance.PutoffFire(cell);
        }

        neighbourCells = centerCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);

        // Center cell first
        Singleton<GuiController>.Instance.ShowWaterOnGround(centerCell);

        // The center cell is soaked first, without a pause, before the neighbours.
        foreach (var cell in neighbourCells)
        {
            if (cell == null)
            {
                continue;
            }

            // For each neighbour the splash comes first and the water tile after the pause.
            Singleton<GuiController>.Instance.ShowWaterExplosionEffect(cell.transform.position + Constant.MAGIC_EFFECT_POS_OFFSET);
            yield return Timing.WaitForSeconds(0.1f);
            Singleton<GuiController>.Instance.ShowWaterOnGround(cell);
        }

        // The preview and the spell are removed only after the last tile, so the markers stay
        // visible while the rain plays out.
        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.WATER_RAIN);
    }

    /// <summary>
    /// Level 1 Ice Cone puts out fire on the center cell only and shows the knife shower there.
    /// </summary>
    public void UseIceConeMagic_Lvl1()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        var centerCell = MagicTargetCell;
        Singleton<GuiController>.Instance.PutoffFire(centerCell);

        Singleton<GuiController>.Instance.ShowKniveshower(centerCell.transform.position);

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.WATER_ICE_CONE_LVL1);
    }

    /// <summary>
    /// Ice Cone puts out fire around the target, raises a large spike and a knife shower on the
    /// center, then an ice spike on each neighbour with 0.1 second gaps.
    /// </summary>
    public IEnumerator<float> UseIceConeMagic()
    {
        if (MagicTargetCell == null)
        {
            yield return float.NegativeInfinity;
        }

        var centerCell = MagicTargetCell;
        // The fire pass and the spike pass query the same neighbour range.
        var neighbourCells = centerCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);

        foreach (var cell in neighbourCells)
        {
            if (cell == null)
            {
                continue;
            }

            // Magic - Ice Cone
            Singleton<GuiController>.Instance.PutoffFire(cell);
        }

        neighbourCells = centerCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);

        // Show the first big ice spike
        Singleton<GuiController>.Instance.ShowIceSpikeOnGround(centerCell);
        // The knife shower plays on the center at the same moment as the first spike.
        Singleton<GuiController>.Instance.ShowKniveshower(centerCell.transform.position);

        // Each neighbour gets a splash, a 0.1 second pause, then its spike.
        foreach (var cell in neighbourCells)
        {
            Singleton<GuiController>.Instance.ShowWaterExplosionEffect(cell.transform.position + Constant.MAGIC_EFFECT_POS_OFFSET);
            yield return Timing.WaitForSeconds(0.1f);
            Singleton<GuiController>.Instance.ShowIceSpikeOnGround(cell);
        }

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.WATER_ICE_CONE);
    }

    /// <summary>
    /// Ice Freeze puts out fire around the target and shows the ice shower there.
    /// </summary>
    public IEnumerator<float> UseIceFreezeMagic()
    {
        if (MagicTargetCell == null)
        {
            yield return float.NegativeInfinity;
        }

        // The cell is read once here, so later changes to MagicTargetCell do not move this spell.
        var targetCell = MagicTargetCell;

        // remove fire
        var tmpList = targetCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);
        foreach (var cell in tmpList)
        {
            if (cell == null)
            {
                continue;
            }

            // Magic - putoff objects startting with "Fire_"
            Singleton<GuiController>.Instance.PutoffFire(cell);
        }

        // Freeze target cell
        tmpList = targetCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);

        // The ice shower is reached only when the neighbour query returns cells.
        if (tmpList == null || tmpList.Count == 0)
        {
            yield return float.NegativeInfinity;
        }
        Singleton<GuiController>.Instance.ShowIceshower(targetCell.transform.position);

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.WATER_ICE_FREEZE);
    }

    /// <summary>
    /// Ice Heal puts out fire around the target, lays ice on each neighbour with 0.1 second gaps,
    /// then places the heal tile and flower slash on the center.
    /// </summary>
    public IEnumerator<float> UseIceHealMagic()
    {
        if (MagicTargetCell == null)
        {
            yield return float.NegativeInfinity;
        }

        var centerCell = MagicTargetCell;
        var neighbourCells = centerCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);
        foreach (var cell in neighbourCells)
        {
            if (cell == null)
            {
                continue;
            }

            // Magic - Freeze
            Singleton<GuiController>.Instance.PutoffFire(cell);
        }

        neighbourCells = centerCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);

        // Each neighbour gets a splash, a pause, then an ice tile.
        foreach (var cell in neighbourCells)
        {
            Singleton<GuiController>.Instance.ShowWaterExplosionEffect(cell.transform.position + Constant.MAGIC_EFFECT_POS_OFFSET);
            yield return Timing.WaitForSeconds(0.1f);
            Singleton<GuiController>.Instance.ShowIceOnGround(cell);
        }

        // center cell as heal 
        Singleton<GuiController>.Instance.ShowIceHealOnGround(MagicTargetCell);
        // Reads MagicTargetCell again rather than centerCell, so a change to that field during the
        // pauses moves these two effects.
        Singleton<GuiController>.Instance.ShowFlowerSlashe(MagicTargetCell.transform.position);

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.WATER_ICE_HEAL);
    }

    /// <summary>
    /// Rock puts out fire around the target and shows the oil shower effect there.
    /// </summary>
    public IEnumerator<float> UseRockMagic()
    {
        if (MagicTargetCell == null)
        {
            yield return float.NegativeInfinity;
        }

        var targetCell = MagicTargetCell;

        // remove fire
        var tmpList = targetCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);
        foreach (var cell in tmpList)
        {
            if (cell == null)
            {
                continue;
            }

            // Magic - putoff objects startting with "Fire_"
            Singleton<GuiController>.Instance.PutoffFire(cell);
        }

        Singleton<GuiController>.Instance.ShowOilshower(MagicTargetCell.transform.position);

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.DIRT_ROCK);
    }

    /// <summary>
    /// Oil shows the oil shower on the target; it puts out no fire.
    /// </summary>
    public IEnumerator<float> UseOilMagic()
    {
        if (MagicTargetCell == null)
        {
            yield return float.NegativeInfinity;
        }

        var targetCell = MagicTargetCell;
        var tmpList = targetCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);
        Singleton<GuiController>.Instance.ShowOilshower(targetCell.transform.position);

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.OIL);
    }

    /// <summary>
    /// Acid puts out fire around the target, then shows the acid shower there.
    /// </summary>
    public IEnumerator<float> UseAcidMagic()
    {
        if (MagicTargetCell == null)
        {
            yield return float.NegativeInfinity;
        }

        var targetCell = MagicTargetCell;
        var tmpList = targetCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);
        foreach (var cell in tmpList)
        {
            if (cell == null)
            {
                continue;
            }

            // Magic - putoff objects startting with "Fire_"
            Singleton<GuiController>.Instance.PutoffFire(cell);
        }

        Singleton<GuiController>.Instance.ShowAcidshower(targetCell.transform.position);

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.ACID);
    }

    /// <summary>
    /// Lightning shows a single strike on the target cell, then clears the preview and the spell.
    /// </summary>
    public void UseLightningMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        var cell = MagicTargetCell;
        Singleton<GuiController>.Instance.ShowLightningstrike(cell.transform.position);
        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.LIGHTNING);
    }

    /// <summary>
    /// Smoke shows the smoke shower on the target cell, then clears the preview and the spell.
    /// </summary>
    public void UseSmokeMagic()
    {
        if (MagicTargetCell == null)
        {
            return;
        }

        var cell = MagicTargetCell;
        var tmpList = cell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);

        Singleton<GuiController>.Instance.ShowSmokeshower(cell.transform.position);

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.SMOKE);
    }

    /// <summary>
    /// Stone Spike raises a spike and an oil shower on the center, then a lava burst and a spike on
    /// each neighbour with 0.1 second gaps.
    /// </summary>
    public IEnumerator<float> UseStoneSpikeMagic()
    {
        if (MagicTargetCell == null)
        {
            yield return float.NegativeInfinity;
        }

        var targetCell = MagicTargetCell;
        var tmpList = targetCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);

        // Show the first stone spike
        Singleton<GuiController>.Instance.ShowStoneSpikeGroundByPos(targetCell);
        Singleton<GuiController>.Instance.ShowOilshower(targetCell.transform.position);

        foreach (var cell in tmpList)
        {
            Singleton<GuiController>.Instance.ShowLavaExplosionEffect(cell.transform.position + Constant.MAGIC_EFFECT_POS_OFFSET);
            yield return Timing.WaitForSeconds(0.1f);
            Singleton<GuiController>.Instance.ShowStoneSpikeGroundByPos(cell);
        }

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.STONE_SPIKE);
    }

    /// <summary>
    /// Swamp follows the Stone Spike sequence but uses the oil burst effect for each neighbour.
    /// </summary>
    public IEnumerator<float> UseSwampMagic()
    {
        if (MagicTargetCell == null)
        {
            yield return float.NegativeInfinity;
        }

        var targetCell = MagicTargetCell;
        var tmpList = targetCell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, true);

        // Show the first stone spike
        Singleton<GuiController>.Instance.ShowStoneSpikeGroundByPos(targetCell);
        Singleton<GuiController>.Instance.ShowOilshower(targetCell.transform.position);

        foreach (var cell in tmpList)
        {
            Singleton<GuiController>.Instance.ShowOilExplosionEffect(cell.transform.position + Constant.MAGIC_EFFECT_POS_OFFSET);
            yield return Timing.WaitForSeconds(0.1f);
            Singleton<GuiController>.Instance.ShowStoneSpikeGroundByPos(cell);
        }

        this.HideRainMagicIndicator();
        Singleton<GuiController>.Instance.RemoveMagic(this.HeroName, MagicEnum.SWAMP);
    }

    /// <summary>
    /// Resets the Added flags it lists; Added flags not listed here keep their values.
    /// </summary>
    public void ClearMagic()
    {
        this.isIgnitMagicAdded = false;
        this.isExplosiveTrapMagicAdded = false;
        this.isOilBarrelMagicAdded = false;
        this.isWaterBarrelMagicAdded = false;
        this.isAcidBarrelMagicAdded = false;
        this.isSawTrapAdded = false;
        this.isSpearTrapAdded = false;
        this.isGrinderTrapAdded = false;
        this.isBladeTrapAdded = false;
        this.isCutterTrapAdded = false;
        //Magic Naked
        this.isFire_1_Added = false;
        this.isFire_2_Added = false;
        this.isFire_3_Added = false;
        this.isFire_4_Added = false;
        this.isFire_5_Added = false;
        this.isFire_6_Added = false;
        this.isFire_7_Added = false;
        this.isFire_8_Added = false;
        this.isFire_9_Added = false;
        this.isFire_10_Added = false;
        this.isFire_11_Added = false;
        this.isFire_12_Added = false;
        this.isIce_1_Added = false;
        this.isIce_2_Added = false;
        this.isIce_3_Added = false;
        this.isIce_4_Added = false;
        this.isIce_5_Added = false;
        this.isIce_6_Added = false;
        this.isIce_7_Added = false;
        this.isIce_8_Added = false;
        this.isIce_9_Added = false;
        this.isIce_10_Added = false;
        this.isIce_11_Added = false;
        this.isIce_12_Added = false;
        this.isStorm_1_Added = false;
        this.isStorm_2_Added = false;
        this.isStorm_3_Added = false;
        this.isStorm_4_Added = false;
        this.isStorm_5_Added = false;
        this.isStorm_6_Added = false;
        this.isStorm_7_Added = false;
        this.isStorm_8_Added = false;
        this.isStorm_9_Added = false;
        this.isStorm_10_Added = false;
        this.isLight_1_Added = false;
        this.isLight_2_Added = false;
        this.isLight_3_Added = false;
        this.isLight_4_Added = false;
        this.isLight_5_Added = false;
        this.isLight_6_Added = false;
        this.isLight_7_Added = false;
        this.isLight_8_Added = false;
        this.isLight_9_Added = false;
        this.isLight_10_Added = false;
        this.isLight_11_Added = false;

        this.isBurstMagicAdded = false;
        this.isMeteorshowerMagicAdded_Lvl2 = false;

        this.isRainMagicAdded = false;
        this.isIceConeMagicAdded = false;
        this.isIceConeMagicAdded_Lvl1 = false;
        this.isIceFreezeMagicAdded = false;
        this.isIceHealMagicAdded = false;

        this.isRockMagicAdded = false;
    }

    /// <summary>
    /// Resets every relic flag and HasAllHeroRelic. The copies for the relics that depend on not
    /// moving, the turn counters and the static StaticInfoManager flags are left unchanged.
    /// </summary>
    public void ClearRelic()
    {
        this.isRelicShield = false;
        this.isRelicAttack = false;
        this.isRelicAction = false;
        this.isRelicMove = false;
        this.isRelicActTwiceWithoutMoving = false;
        this.isRelicDoubleDamageWithoutMoving = false;
        this.isRelicDoubleDefenseWithoutMoving = false;
        this.isRelicArmored = false;
        this.isNoDamageByFireOrLightning = false;
        this.isRelicPotion = false;
        this.isRelicWarArt = false;
        this.isRelicVulnerable = false;
        this.isRelicAnger = false;
        this.isRelicAnger_Action = false;
        this.isRelicAnger_Defense = false;
        this.isRelicFocus = false;
        this.isRelicEnergy = false;
        this.isRelicRageAttack = false;
        this.isRelicRecover = false;
        this.isRelicRedSkull = false;
        this.isRelicCure = false;
        this.isRelicGold = false;
        this.isRelicReputation = false;
        this.isRelicStrategy = false;
        this.isRelicStrategyAttack = false;
        this.isRelicStrategyDefense = false;
        this.isRelicStrategyAction = false;
        this.isRelicHealing = false;
        this.isRelicIgnore = false;
        this.isRelicSuprise = false;
        this.isRelicDoubleDamage = false;
        this.isRelicDoubleAction = false;
        this.isRelicAntiAttack = false;
        this.isRelicMagic = false;
        this.isRelicLose = false;
        this.isRelicStimulate = false;
        this.isRelicAbundant = false;
        this.isRelicAbundant_Defense = false;
        this.isRelicFortress = false;
        this.isRelicBreak = false;
        this.isRelicEvade = false;
        this.isRelicPromote = false;
        this.isRelicPromote_Elite = false;
        this.isRelicBloody = false;
        this.isRelicForesee = false;
        this.isRelicBloodLose = false;
        this.isRelicAcientCoin = false;
        this.isRelicAcient_Reputation = false;
        this.isRelicAcient_Exp = false;
        this.isRelicNoLock = false;
        this.isRelicHard = false;
        this.isRelicRandom = false;
        this.isRelicDoubleHeal = false;
        this.isRelicLower = false;
        this.isRelicMagicHeal = false;
        this.isRelicTreasure = false;
        this.isRelicTreasure_Reputation = false;

        this.HasAllHeroRelic = false;
    }

    /// <summary>
    /// Random.Range with int bounds returns 1 to 7 here, one line per case, after which MyUnit's
    /// own bark runs.
    /// </summary>
    public override void Bark()
    {
        switch (UnityEngine.Random.Range(1, 8))
        {
            case 1:
                {
                    PixelCrushers.DialogueSystem.DialogueManager.BarkString("Be ready", this.transform);
                    break;
                }
            case 2:
                {
                    PixelCrushers.DialogueSystem.DialogueManager.BarkString("I hear something", this.transform);
                    break;
                }
            case 3:
                {
                    PixelCrushers.DialogueSystem.DialogueManager.BarkString("I am in position", this.transform);
                    break;
                }
            case 4:
                {
                    PixelCrushers.DialogueSystem.DialogueManager.BarkString("Showtime", this.transform);
                    break;
                }
            case 5:
                {
                    PixelCrushers.DialogueSystem.DialogueManager.BarkString("Let's make it quick", this.transform);
                    break;
                }
            case 6:
                {
                    PixelCrushers.DialogueSystem.DialogueManager.BarkString("Don't worry, ladies", this.transform);
                    break;
                }
            case 7:
                {
                    PixelCrushers.DialogueSystem.DialogueManager.BarkString("Show yourselves", this.transform);
                    break;
                }
            default:
                break;
        }

        base.Bark();
    }

    /// <summary>
    /// Empties the hero's buff list; a null list is left as it is.
    /// </summary>
    private void ClearBuff()
    {
        if (this.Buffs != null)
        {
            this.Buffs.Clear();
        }
    }

    /// <summary>
    /// Picks a random free neighbour of the hero's own cell: not a trap, not taken, not a goal
    /// target and not about to spawn. Returns null when no cell qualifies. The hero must be on a
    /// cell.
    /// </summary>
    private Cell FindRandomCell()
    {
        var tmpList = this.Cell.GetNeighbours(Singleton<GuiController>.Instance.CellGrid.Cells, 1, false).FindAll(h => !h.GetComponent<Cell>().IsTrap && !h.GetComponent<Cell>().IsTaken && !h.GetComponent<Cell>().IsTakenByGoalTarget && !h.GetComponent<Cell>().IsAboutToSpawn);
        // The list is shuffled and then indexed at random; either step alone would already give a
        // random pick.
        tmpList = tmpList.OrderBy(h => _rnd.Next()).ToList();

        if (tmpList == null)
        {
            return null;
        }

        if (tmpList.Count == 0)
        {
            return null;
        }

        // Next(Count) returns 0 to Count-1, so the index is always inside the list.
        int index = _rnd.Next(tmpList.Count);
        return tmpList[index];
    }

    public void TriggerDefenceBuff()
    {

    }

    public void TriggerMoveBuff()
    {
    }

    /// <summary>
    /// Force attack mode blocks all movement. Otherwise, moving spends the act-twice bonus and
    /// clears the two other copies before MyUnit moves the hero.
    /// </summary>
    public override void Move(Cell destinationCell, List<Cell> path, bool doPushAway = false)
    {
        if (InputManager.Instance.ForceAttackMode)
        {
            return;
        }

        // reset IsRelicActTwiceWithoutMoving
        if (isRelicActTwiceWithoutMoving_Clone)
        {
            isRelicActTwiceWithoutMoving_Clone = false;

            // Moving takes the extra action back but never leaves fewer than 1: 2 becomes 1, and 1
            // becomes 0 and is raised back to 1.
            this.ActionPoints -= 1;
            if (this.ActionPoints <= 0)
            {
                this.ActionPoints = 1;
            }

            // Update buff panel
            if (ActionPoints <= 1)
            {
                // At 1 or fewer action points, the action buff icon is hidden.
                UpdateBuffIconDisplay(ActionBuffImgObj, 0, false);
            }
        }

        // reset IsRelicDoubleDamageWithoutMoving
        if (isRelicDoubleDamageWithoutMoving_Clone)
        {
            // Moving cancels the charge bonus for the rest of the turn.
            isRelicDoubleDamageWithoutMoving_Clone = false;
        }

        // reset IsRelicDoubleDefenseWithoutMoving
        if (isRelicDoubleDefenseWithoutMoving_Clone)
        {
            // Moving cancels the fortification copy, though the defence it already added stays.
            isRelicDoubleDefenseWithoutMoving_Clone = false;
        }

        base.Move(destinationCell, path, doPushAway);
    }

    /// <summary>
    /// Hides the rune before the walk. Once base has started the move, hovering can show hero info
    /// again.
    /// </summary>
    protected override void MovementAnimation(List<Cell> path)
    {
        Hero hero = base.gameObject.GetComponent<Hero>();
        if (hero == null)
        {
            return;
        }

        if (hero.RuneObj != null)
        {
            hero.RuneObj.SetActive(false);
        }

        base.MovementAnimation(path);

        // Clearing this flag lets OnMouseEnter show hero info panels again.
        InputManager.Instance.DoSwitchHeroMannually = false;
    }

    /// <summary>
    /// Takes the dead hero out of play for the UI: removed from the action order, HP set to 0, rune
    /// hidden, collider switched off so mouse events stop, and removed from GuiController's hero
    /// list. The object itself is not destroyed.
    /// </summary>
    public void Die()
    {
        // Turn off action button
        Singleton<HeroActionOrder>.Instance.DeactiveHero(this);
        Singleton<HeroActionOrder>.Instance.HideActionButtonByHero(this.gameObject);

        this.CurrentHitPoints = 0;
        UpdateStatus();

        if(RuneObj != null)
        {
            RuneObj.SetActive(false);
        }

        if (this.GetComponent<CapsuleCollider>() != null)
        {
            this.GetComponent<CapsuleCollider>().enabled = false;
        }

        if (Singleton<GuiController>.Instance != null && Singleton<GuiController>.Instance.Heros != null)
        {
            Singleton<GuiController>.Instance.Heros.Remove(this.gameObject);
        }
    }

    /// <summary>
    /// Shows this hero in the HUD info panel; does nothing without a HUD canvas.
    /// </summary>
    public void DisplayHeroInfo()
    {
        if (Singleton<GuiController>.Instance.HudCanvas == null)
            return;

        Singleton<GuiController>.Instance.HudCanvas.GetComponent<HudManager>().DisplayHeroInfoPanel(this.gameObject.GetComponent<Unit>());
    }

    /// <summary>
    /// Hides this hero's magic panel before MyUnit finishes the action.
    /// </summary>
    public override void FinishAction()
    {
        Singleton<GuiController>.Instance.HideMagicPanel(this.HeroName);
        base.FinishAction();
    }

    /// <summary>
    /// Applies relic effects once per battle. Attack, Action and Move add to the base stats each
    /// time this runs, so calling it twice stacks them. The first turn start resets those stats to
    /// their totals, so each also adds a one-turn buff that gives the bonus again in that turn.
    /// </summary>
    public void UpdateByRelic()
    {
        //Relic - Sword power
        if (isRelicAttack == true)
        {
            // Adds a permanent 1 attack and a one-turn buff of 1. The icon receives the whole
            // AttackFactor, not just the bonus.
            this.AttackFactor += 1;
            this.Buffs.Add(new AttackBuff(relicBuffDuration, 1));
            this.UpdateBuffIconDisplay(AttackBuffImgObj, AttackFactor);
        }

        //Relic - Speed up
        if (isRelicAction == true)
        {
            // Adds a permanent action point and a one-turn buff of 1. The icon receives the whole
            // ActionPoints value.
            this.ActionPoints += 1;
            this.Buffs.Add(new ActionPointBuff(relicBuffDuration, 1));
            this.UpdateBuffIconDisplay(ActionBuffImgObj, ActionPoints);
        }

        //Relic - Move buddy
        if (isRelicMove == true)
        {
            // Adds 4 permanent movement points and a one-turn movement buff of 4.
            this.MovementPoints += 4;
            this.Buffs.Add(new MovementBuff(relicBuffDuration, 4));
        }

        //Relic - ActionTwiceWithoutMoving
        if (isRelicActTwiceWithoutMoving == true)
        {
            // Sets the copy so the act-twice bonus is available before the first OnTurnEnd.
            this.isRelicActTwiceWithoutMoving_Clone = this.isRelicActTwiceWithoutMoving;
        }

        // RelicDoubleDamageWithoutMoving
        if (isRelicDoubleDamageWithoutMoving == true)
        {
            // Sets the charge copy for the first turn.
            this.isRelicDoubleDamageWithoutMoving_Clone = this.isRelicDoubleDamageWithoutMoving;
        }

        // RelicDoubleDefenseWithoutMoving
        if (isRelicDoubleDefenseWithoutMoving == true)
        {
            // Sets the fortification copy for the first turn.
            this.isRelicDoubleDefenseWithoutMoving_Clone = this.isRelicDoubleDefenseWithoutMoving;
        }

        //Relic - Potion
        if (isRelicPotion == true)
        {
            // Potion is one-shot: 2 HP, capped at the total, and the flag clears.
            int heal = 2;
            isRelicPotion = false;
            this.CurrentHitPoints += heal;
            if (this.CurrentHitPoints >= this.TotalHitPoints)
            {
                this.CurrentHitPoints = this.TotalHitPoints;
            }
            this.UpdateStatus();
        }

        //Relic - Vulnerable
        if (isRelicVulnerable == true)
        {
            // Vulnerable takes 1 HP from every non-null enemy on each call, with no death
            // handling.
            foreach (var enemy in Singleton<GuiController>.Instance.FetchAllEnemeies())
            {
                if (enemy == null)
                {
                    continue;
                }

                enemy.CurrentHitPoints -= 1;
                enemy.UpdateStatus();
            }
        }

        //Relic - Cure
        if (isRelicCure == true)
        {
            // Cure, Gold and Reputation only set static flags, which Initialize reads at the next
            // rest site.
            StaticInfoManager.IsRelicCure = true;
        }

        //Relic - Gold
        if (isRelicGold == true)
        {
            StaticInfoManager.isRelicGold = true;
        }

        //Relic - Reputation
        if (isRelicReputation)
        {
            StaticInfoManager.isRelicReputation = true;
        }

        //Relic - ignore
        if (this.isRelicIgnore == true)
        {
            // Ignore is one-shot: every enemy's defence is set to 0 and the flag clears. The label
            // appears over the hero once for each enemy.
            foreach (var enemy in Singleton<GuiController>.Instance.FetchAllEnemeies())
            {
                if (enemy == null)
                {
                    continue;
                }

                enemy.DefenceFactor = 0;
                Singleton<GuiController>.Instance.ShowFloatingText("0 Defence", Color.white, this);
            }

            this.isRelicIgnore = false;
        }

        //Relic - Suprise:  need to be reset at points of loosing or gameover
        if (this.isRelicSuprise == true)
        {
            // A static flag, so it outlives this hero and this scene.
            StaticInfoManager.IsRelicSuprise = true;
        }
    }

    /// <summary>
    /// Turns on the flag for one relic; flags set earlier stay on. Fortress and Hard, whose effects
    /// reach every living hero, also set HasAllHeroRelic.
    /// </summary>
    public void UpdateRelic(RelicEnum relic)
    {
        switch (relic)
        {
            // None matches no flag, so assigning it through Relic1 changes nothing.
            case RelicEnum.None:
                // Nothing to do
                break;
            case RelicEnum.NoDamageByFireOrLightning:
                isNoDamageByFireOrLightning = true;
                break;
            case RelicEnum.StartWithAttack:
                isRelicAttack = true;
                break;
            case RelicEnum.Action:
                isRelicAction = true;
                break;
            case RelicEnum.StartWithMovement:
                isRelicMove = true;
                break;
            case RelicEnum.StartWithShield:
                isRelicShield = true;
                break;
            case RelicEnum.DoubleDamageNotMoving:
                isRelicDoubleDamageWithoutMoving = true;
                break;
            case RelicEnum.DoubleDefenseNotMoving:
                isRelicDoubleDefenseWithoutMoving = true;
                break;
            case RelicEnum.ActTwiceWithoutMoving:
                isRelicActTwiceWithoutMoving = true;
                break;
            case RelicEnum.Armored:
                isRelicArmored = true;
                break;
            case RelicEnum.Potion:
                isRelicPotion = true;
                break;
            case RelicEnum.WarArt:
                isRelicWarArt = true;
                break;
            case RelicEnum.Vulnerable:
                isRelicVulnerable = true;
                break;
            case RelicEnum.Anger:
                isRelicAnger = true;
                break;
            case RelicEnum.Anger_Defense:
                isRelicAnger_Defense = true;
                break;
            case RelicEnum.Anger_Action:
                isRelicAnger_Action = true;
                break;
            case RelicEnum.Focus:
                isRelicFocus = true;
                break;
            case RelicEnum.Energy:
                isRelicEnergy = true;
                break;
            case RelicEnum.RageAttack:
                isRelicRageAttack = true;
                break;
            case RelicEnum.Recover:
                isRelicRecover = true;
                break;
            case RelicEnum.RedSkull:
                this.isRelicRedSkull = true;
                break;
            case RelicEnum.Cure:
                isRelicCure = true;
                break;
            case RelicEnum.Gold:
                isRelicGold = true;
                break;
            case RelicEnum.Reputation:
                isRelicReputation = true;
                break;
            case RelicEnum.Strategy:
                isRelicStrategy = true;
                break;
            case RelicEnum.StrategyAttack:
                isRelicStrategyAttack = true;
                break;
            case RelicEnum.StrategyDefense:
                isRelicStrategyDefense = true;
                break;
            case RelicEnum.StrategyAction:
                isRelicStrategyAction = true;
                break;
            case RelicEnum.Healing:
                isRelicHealing = true;
                break;
            case RelicEnum.Ignore:
                isRelicIgnore = true;
                break;
            case RelicEnum.Suprise:
                isRelicSuprise = true;
                break;
            case RelicEnum.DoubleDamage:
                isRelicDoubleDamage = true;
                break;
            case RelicEnum.DoubleAction:
                isRelicDoubleAction = true;
                break;
            case RelicEnum.AntiAttack:
                isRelicAntiAttack = true;
                break;
            case RelicEnum.Magic:
                isRelicMagic = true;
                break;
            case RelicEnum.Lose:
                isRelicLose = true;
                break;
            case RelicEnum.Stimulate:
                isRelicStimulate = true;
                break;
            case RelicEnum.Abundant:
                isRelicAbundant = true;
                break;
            case RelicEnum.Abundant_Defense:
                isRelicAbundant_Defense = true;
                break;
            case RelicEnum.Fortress:
                isRelicFortress = true;
                this.HasAllHeroRelic = true;
                break;
            case RelicEnum.Break:
                isRelicBreak = true;
                break;
            case RelicEnum.Evade:
                isRelicEvade = true;
                break;
            case RelicEnum.Promote:
                isRelicPromote = true;
                break;
            case RelicEnum.Promote_Elite:
                isRelicPromote_Elite = true;
                break;
            case RelicEnum.Bloody:
                isRelicBloody = true;
                break;
            case RelicEnum.Foresee:
                isRelicForesee = true;
                break;
            case RelicEnum.BloodLose:
                isRelicBloodLose = true;
                break;
            case RelicEnum.AcientCoin:
                isRelicAcientCoin = true;
                break;
            case RelicEnum.Acient_Reputation:
                isRelicAcient_Reputation = true;
                break;
            case RelicEnum.Acient_Exp:
                isRelicAcient_Exp = true;
                break;
            case RelicEnum.NoLock:
                isRelicNoLock = true;
                break;
            case RelicEnum.Hard:
                isRelicHard = true;
                this.HasAllHeroRelic = true;
                break;
            case RelicEnum.Random:
                isRelicRandom = true;
                break;
            case RelicEnum.DoubleHeal:
                isRelicDoubleHeal = true;
                break;
            case RelicEnum.Lower:
                isRelicLower = true;
                break;
            case RelicEnum.MagicHeal:
                isRelicMagicHeal = true;
                break;
            case RelicEnum.Treasure:
                isRelicTreasure = true;
                break;
            case RelicEnum.Treasure_Reputation:
                isRelicTreasure_Reputation = true;
                break;
        }
    }
}
