/*
 * Holds the game's shared tuning numbers, labels and text strings as members of one class with no
 * methods. Nothing is calculated here: each value is a literal, a constructed vector, a Unity
 * colour or a reference to another constant. Most members are const, so the C# compiler copies
 * their values into each place that uses them. The few Vector3 and Color members cannot be const,
 * so they are public static fields. They are set once, when the type is first initialised, and any
 * code can later reassign them. Many values come in FROM/TO pairs or per-level ladders, so when
 * one value changes its neighbours must be checked too.
 */
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// The class is not static but has only static and const members, so an instance gives access
    /// to nothing. Members are reached through the type name, as KNIGHT does with
    /// Constant.KNIGHT_NAME.
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// Vector3 is a struct, so reading this field gives a copy, and changing that copy's
        /// components leaves the field unchanged. Assigning a new vector to the field itself
        /// changes it for every later reader. Its y of -0.4 sits 0.1 above LOW_TILE_Y (-0.5).
        /// </summary>
        public static Vector3 LOW_TILE_OFFSET = new Vector3(0f, -0.4f, 0f);
        /// <summary>
        /// All three axes are 0.85, so proportions are kept while size shrinks by 15 percent.
        /// </summary>
        public static Vector3 MAP_SCALE = new Vector3(0.85f, 0.85f, 0.85f);
        /// <summary>
        /// Its y of -0.5 equals LOW_TILE_Y.
        /// </summary>
        public static Vector3 MAP_POS_OFFSET = new Vector3(0f, -0.5f, 0f);
        /// <summary>
        /// The y of 1.5 matches the cell offsets further down: MARKED_CELL_MOVE_EFFECT_OFFSET,
        /// HIT_OBSTACLE_EFFECT_OFFSET and DEATH_SPAWN_EFFECT_OFFSET.
        /// </summary>
        public static Vector3 MAGIC_EFFECT_POS_OFFSET = new Vector3(0f, 1.5f, 0f);
        /// <summary>
        /// Unlike MAP_SCALE this vector is not uniform: x is 1 while y and z are 1.5.
        /// </summary>
        public static Vector3 DEFAULT_HEALTHBAR_SCALE = new Vector3(1f, 1.5f, 1.5f);

        /// <summary>
        /// Color.white and Color.red are read once, when the static fields are initialised. NORMAL
        /// and BLOCK both start as white, so those two cases look the same until one of the fields
        /// is reassigned.
        /// </summary>
        public static Color NORMAL_FLOATING_TEXT_COLOR = Color.white;
        public static Color RED_FLOATING_TEXT_COLOR = Color.red;
        public static Color BLOCK_FLOATING_TEXT_COLOR = Color.white;
        // Public number

        public const float SPAWN_EFFECT_DISAPEAR_TIME = 0.5f;
        /// <summary>
        /// These are const, so a changed value only reaches code that uses it once that code is
        /// recompiled against this class. Counts and distances are ints, while times and factors
        /// are floats.
        /// </summary>
        public const int TRIGGER_INSTANT_SPAWN_THRESHHOLD = 1;
        public const int MELEE_ATTACK_CELLS_COUNT = 6;
        public const int ENEMY_ATTACK_RANGE = 1;
        public const float CAMERA_SHAKE_FACTOR = 0.1f;
        public const float CAMERA_SHAKE_TIMER = 0.5f;
        /// <summary>
        /// The world pair (35, 40) and the UI pair (40, 45) both differ by 5, and each UI value is
        /// 5 above its world counterpart. Changing one side alone breaks that spacing.
        /// </summary>
        public const int ZOOM_IN_FOV = 35;
        public const int ZOOM_OUT_FOV = 40;
        public const int ZOOM_IN_UI_FOV = 40;
        public const int ZOOM_OUT_UI_FOV = 45;
        /// <summary>
        /// The float alpha is on a 0 to 1 scale, while the two *32 values are ints. On a 0 to 255
        /// byte scale, 50 is about 0.196 and 100 about 0.392, so the float and byte variants are
        /// different strengths.
        /// </summary>
        public const float ALPHA_CELL_COLOR = 0.3f;
        public const int ALPHA_CELL_COLOR32 = 50;
        public const int ALPHA_FLASH_CELL_COLOR32 = 100;
        /// <summary>
        /// With HERO_MOVE_POINTS at 4, a cost of 2 per high tile would cover 4 / 2 = 2 such tiles
        /// if all points went on them.
        /// </summary>
        public const int HIGH_TILE_MOVEMENT_COST = 2;
        /// <summary>
        /// The three tile heights step by 0.5: low -0.5, normal 0 and high 0.5.
        /// </summary>
        public const float LOW_TILE_Y = -0.5f;
        public const float NORMAL_TILE_Y = 0f;
        public const float HIGH_TILE_Y = 0.5f;
        public const int BARBARIAN_PUNCH_BLOOD_RANGE = 1;
        public const int TRAP_BLOOD_RANGE = 1;
        /// <summary>
        /// Lava, acid, spear and grave all hold 100, while FIRE_CELL_DAMAGE is 1.
        /// </summary>
        public const int LAVA_CELL_DAMAGE = 100;
        public const int FIRE_CELL_DAMAGE = 1;
        public const int ACID_CELL_DAMAGE = 100;
        public const int SPEAR_CELL_DAMAGE = 100;
        public const int GRAVE_CELL_DAMAGE = 100;
        public const float BOMB_DELAY_TIME_AFTER_KNOCK_BACK = 1.5f;
        /// <summary>
        /// Default best records rise from minor (4) through treasure (5) and elite (6) to boss (8).
        /// </summary>
        public const int MINOR_LEVEL_DEAULT_BEST_RECORD = 4;
        public const int ELITE_LEVEL_DEAULT_BEST_RECORD = 6;
        public const int TREASURE_LEVEL_DEAULT_BEST_RECORD = 5;
        public const int BOSS_LEVEL_DEAULT_BEST_RECORD = 8;
        public const float ENERGY_FLASHING = 0.5f;
        public const int EQUIP_NUMBER_FACTOR = 20;
        /// <summary>
        /// Default C# string equality is ordinal and case-sensitive, so a string compared with this
        /// one must be exactly "Potion".
        /// </summary>
        public const string POTION_NAME = "Potion";
        /// <summary>
        /// Both warning thresholds are 25. That is a quarter of MAX_TOTAL_REPUTATION (100) and half
        /// of DEFAULT_REPUTATION (50).
        /// </summary>
        public const int REPUTATION_WARNING_THRESHOLD = 25;
        public const int DARK_ENERGY_WARNING_THRESHOLD = 25;
        // Event name
        public const string EVENT_APPLY_ATTACK_MODE = "PrepareAttack";
        /// <summary>
        /// Event values differ from their field names; for example, EVENT_APPLY_ATTACK_MODE holds
        /// "PrepareAttack". Any match is therefore by the string value, and two events given the
        /// same text could not be told apart.
        /// </summary>
        public const string EVENT_CANCEL_ATTACK_MODE = "CancelAttack";
        public const string EVENT_FINISH_EQUIP = "FinishEquip";
        public const string EVENT_FINISH_LEVELBUILD = "FinishLevelBuild";
        public const string EVENT_HERO_IN_POSITION = "HeroesInPosition";
        public const string EVENT_ENEMY_IN_POSITION = "EnemyInPosition";
        public const string EVENT_AI_FINISH = "AIFinish";
        public const string EVENT_ONLY_ONE_PLAYER = "OnlyOnePlayerLeft";

        // Dark energy

        public const int MINOR_LEVEL_DARK_ENERGY_FROM = 60;
        /// <summary>
        /// The bands are: minor 60 to 70, treasure 70 to 80, elite 90 to 100 and boss 150 to 170.
        /// Minor's upper bound equals treasure's lower bound. The boss band is 20 wide, while the
        /// others are 10.
        /// </summary>
        public const int MINOR_LEVEL_DARK_ENERGY_TO = 70;
        public const int ELITE_LEVEL_DARK_ENERGY_FROM = 90;
        public const int ELITE_LEVEL_DARK_ENERGY_TO = 100;
        public const int TREASURE_LEVEL_DARK_ENERGY_FROM = 70;
        public const int TREASURE_LEVEL_DARK_ENERGY_TO = 80;
        public const int BOSS_LEVEL_DARK_ENERGY_FROM = 150;
        public const int BOSS_LEVEL_DARK_ENERGY_TO = 170;

        public const string IS_GAME_OVER = "isGameOver";
        /// <summary>
        /// The version appears twice: once bare and once with a leading "v" for display. A version
        /// change must update both literals to keep them matching.
        /// </summary>
        public const string GAME_VERSION = "1.0.0";
        public const string GAME_VERSION_DISPLAY = "v1.0.0";
        public const int DEFAULT_COINS = 0;
        /// <summary>
        /// Starting reputation is 50, exactly half of MAX_TOTAL_REPUTATION (100).
        /// </summary>
        public const int DEFAULT_REPUTATION = 50;
        public const int MAX_TOTAL_REPUTATION = 100;
        /// <summary>
        /// Hero (5) and hostage (7) values are separate from, and far below, DEFAULT_REPUTATION
        /// (50).
        /// </summary>
        public const int HERO_DEFAULT_REPUTATION = 5;
        public const int HOSTAGE_DEFAULT_REPUTATION = 7;
        public const string CONTINUE_LEVEL_INDEX = "savedSceneIndex";
        /// <summary>
        /// The nine factors rise in steps of 0.2 from 1.2 to 2.8, so factor n equals 1 + 0.2 × n.
        /// Multiplied by LEVEL_UP_EXP_DEFAULT (1000), they would give 1200 at n = 1 and 2800 at n =
        /// 9.
        /// </summary>
        public const float LEVEL_UP_1_FACTOR = 1.2f;
        public const float LEVEL_UP_2_FACTOR = 1.4f;
        public const float LEVEL_UP_3_FACTOR = 1.6f;
        public const float LEVEL_UP_4_FACTOR = 1.8f;
        public const float LEVEL_UP_5_FACTOR = 2f;
        public const float LEVEL_UP_6_FACTOR = 2.2f;
        public const float LEVEL_UP_7_FACTOR = 2.4f;
        public const float LEVEL_UP_8_FACTOR = 2.6f;
        public const float LEVEL_UP_9_FACTOR = 2.8f;
        /// <summary>
        /// The ancient relic pairs 20 reputation with 1000 experience, the same as
        /// LEVEL_UP_EXP_DEFAULT. The treasure relic gives 10 coins and 5 reputation, and the gold
        /// relic gives 25 coins.
        /// </summary>
        public const int RELIC_ACIENT_REPUTATION = 20;
        public const int RELIC_ACIENT_EXP = 1000;
        public const int LEVEL_UP_EXP_DEFAULT = 1000;
        public const int RELIC_TREASURE_COINS = 10;
        public const int RELIC_TREASURE_REPUTATION = 5;
        public const int RELIC_GOLD_COINS = 25;
        public const int RELIC_REPUTATION_NUM = 5;
        /// <summary>
        /// "GameMusicVolume" here and "volumn" in VOLUMN are different strings, so neither ever
        /// equals the other.
        /// </summary>
        public const string GAME_MUSIC_VOLUME = "GameMusicVolume";
        public const int HERO_BUFF_TRIGGER_DURATION = 1; // apply to abilities that keep on boosting until heroes's turn is started
        public const int TRAP_BUFF_DURATION = 1; // apply to trap that keep on boosting until the attacking player's turn is started
        /// <summary>
        /// These play-count texts do not follow one pattern. The first three contain "NumOf", while
        /// the miniboss and boss entries use "Num" alone, so each must be copied exactly rather
        /// than built from a pattern.
        /// </summary>
        public const string PLAYED_NUM_MINOR_ENEMY_LEVEL = "PlayedNumOfMinorEnemyLevel";
        public const string PLAYED_NUM_ELITE_ENEMY_LEVEL = "PlayedNumOfEliteEnemyLevel";
        public const string PLAYED_NUM_TREASURE_ENEMY_LEVEL = "PlayedNumOfTreasureEnemyLevel";
        public const string PLAYED_NUM_MINIBOSS_LEVEL = "PlayedNumMiniBossLevel";
        public const string PLAYED_NUM_BOSS_LEVEL = "PlayedNumBossLevel";
        public const string ENEMY_LEVEL = "EnemyLevel";

        /// <summary>
        /// Freeze damage is 1, the same as FIRE_CELL_DAMAGE.
        /// </summary>
        public const int FREEZE_DAMAGE = 1;

        public const string LEVEL_OBJ_NAME = "Level";
        public const string CANVAS_NAME = "Canvas_v2";

        /// <summary>
        /// The reward index bands are: coin 0 to 1, equipment 1 to 7, potion 7 to 10, magic 10 to
        /// 20 and relic 20 to 26. Each TO equals the next band's FROM. Read as half-open ranges
        /// [FROM, TO), they cover 0 through 25 with no gap or overlap; for example, index 7 falls
        /// in potion, not equipment. Read inclusively, each boundary index would belong to two
        /// bands. COIN_REWARD_INDEX equals COIN_REWARD_INDEX_FROM.
        /// </summary>
        public const int COIN_REWARD_INDEX = 0;
        public const int COIN_REWARD_INDEX_FROM = 0;
        public const int COIN_REWARD_INDEX_TO = 1;
        public const int EQUIP_REWARD_INDEX_FROM = 1;
        public const int EQUIP_REWARD_INDEX_TO = 7;
        /// <summary>
        /// The chest band, 3 to 5, lies inside the equipment band, 1 to 7.
        /// </summary>
        public const int EQUIP_REWARD_CHEST_INDEX_FROM = 3;
        public const int EQUIP_REWARD_CHEST_INDEX_TO = 5;
        public const int POTION_REWARD_INDEX_FROM = 7;
        public const int POTION_REWARD_INDEX_TO = 10;
        public const int MAGIC_REWARD_INDEX_FROM = 10;
        public const int MAGIC_REWARD_INDEX_TO = 20;
        public const int RELIC_INDEX_FROM = 20;
        public const int RELIC_INDEX_TO = 26;
        /// <summary>
        /// The common (20 to 24) and rare (24 to 26) relic bands split RELIC_INDEX_FROM/TO at 24.
        /// Moving that split means changing RELIC_COMMON_INDEX_TO and RELIC_RARE_INDEX_FROM
        /// together.
        /// </summary>
        public const int RELIC_COMMON_INDEX_FROM = 20;
        public const int RELIC_COMMON_INDEX_TO = 24;
        public const int RELIC_RARE_INDEX_FROM = 24;
        public const int RELIC_RARE_INDEX_TO = 26;

        // Magic Data
        public const int FIRE_BURST_MAGIC_RANGE_Lvl_1 = 1;
        /// <summary>
        /// Every level-1 range is 1. Among the level-2 entries, fire burst, ignite and explosive
        /// trap are 2, while oil barrel stays at 1, the same as its level 1.
        /// </summary>
        public const int ICE_BURST_MAGIC_RANGE_Lvl_1 = 1;
        public const int FIRE_BURST_MAGIC_RANGE_Lvl_2 = 2;
        public const int FIRE_IGNITE_MAGIC_RANGE_Lvl_1 = 1;
        public const int FIRE_IGNITE_MAGIC_RANGE_Lvl_2 = 2;
        public const int FIRE_EXPLOSIVE_TRAP_MAGIC_RANGE_Lvl_1 = 1;
        public const int FIRE_EXPLOSIVE_TRAP_MAGIC_RANGE_Lvl_2 = 2;
        public const int FIRE_OIL_BARREL_MAGIC_RANGE_Lvl_1 = 1;
        public const int FIRE_OIL_BARREL_MAGIC_RANGE_Lvl_2 = 1;
        public const int WATER_RAIN_MAGIC_RANGE_Lvl_1 = 1;
        public const int WATER_ICE_CONE_MAGIC_RANGE_Lvl_1 = 1;
        public const int WATER_ICE_FREEZE_MAGIC_RANGE_Lvl_1 = 1;
        public const int WATER_ICE_HEAL_MAGIC_RANGE_Lvl_1 = 1;
        public const int DIRT_ROCK_MAGIC_RANGE_Lvl_1 = 1;
        public const int OIL_MAGIC_RANGE_Lvl_1 = 1;
        public const int ACID_MAGIC_RANGE_Lvl_1 = 1;
        public const int LIGHTNING_MAGIC_RANGE_Lvl_1 = 1;
        public const int SMOKE_MAGIC_RANGE_Lvl_1 = 1;
        public const int STONE_SPIKE_MAGIC_RANGE_Lvl_1 = 1;
        public const int SWAMP_MAGIC_RANGE_Lvl_1 = 1;
        public const int MAX_GROUND_EFFECT_LAST_COUNT = 100;

        // Enemy Spawn threshold
        public const int GROUND_EFFECT_COUNT = 1; // Every n turn for spawn ground magic

        /// <summary>
        /// Other and minor levels are 6, while treasure, elite and boss are 7. The opening range
        /// runs from 3 to 4.
        /// </summary>
        public const int OTHER_ENEMY_SPAWN_THRESHHOLD = 6;
        public const int TREASURE_ENEMY_SPAWN_THRESHHOLD = 7;
        public const int MINOR_ENEMY_SPAWN_THRESHHOLD = 6;
        public const int ELITE_ENEMY_SPAWN_THRESHHOLD = 7;
        public const int BOSS_ENEMY_SPAWN_THRESHHOLD = 7;
        public const int ENEMY_BEGINNING_SPAWN_THRESHHOLD_MIN = 3;
        public const int ENEMY_BEGINNING_SPAWN_THRESHHOLD_MAX = 4;

        // Hostage Spawn threshold
        public const int OTHER_HOSTAGE_SPAWN_THRESHHOLD = 8;
        /// <summary>
        /// All five hostage thresholds are 8, so the level type makes no difference here. A
        /// per-type change means editing just the matching line.
        /// </summary>
        public const int TREASURE_HOSTAGE_SPAWN_THRESHHOLD = 8;
        public const int MINOR_HOSTAGE_SPAWN_THRESHHOLD = 8;
        public const int ELITE_HOSTAGE_SPAWN_THRESHHOLD = 8;
        public const int BOSS_HOSTAGE_SPAWN_THRESHHOLD = 8;

        public const float MAGIC_DURATION_TIME = 5f;
        public const string LOCK_HERO_EFFECT_NAME = "LockHeroEffect";
        /// <summary>
        /// Both move-range alphas are 0.1, a third of ALPHA_CELL_COLOR (0.3).
        /// </summary>
        public const float HERO_MOVE_RANGE_COLOR_ALPHA = 0.1f;
        public const float ENEMY_MOVE_RANGE_COLOR_ALPHA = 0.1f;

        // Level reward
        public const int MINOR_ENEMY_LEVEL_COIN_FROM = 10;
        /// <summary>
        /// Minor and treasure coin bands are both 10 to 20, elite is 20 to 30 and boss is 40 to 50,
        /// each 10 wide.
        /// </summary>
        public const int MINOR_ENEMY_LEVEL_COIN_TO = 20;
        public const int TREASURE_ENEMY_LEVEL_COIN_FROM = 10;
        public const int TREASURE_ENEMY_LEVEL_COIN_TO = 20;
        public const int ELITE_ENEMY_LEVEL_COIN_FROM = 20;
        public const int ELITE_ENEMY_LEVEL_COIN_TO = 30;
        public const int BOSS_ENEMY_LEVEL_COIN_FROM = 40;
        public const int BOSS_ENEMY_LEVEL_COIN_TO = 50;

        /// <summary>
        /// Minor and treasure reputation bands are 3 to 5, elite is 5 to 7 and boss is 7 to 15.
        /// Boss's 8-wide band is the only one wider than 2.
        /// </summary>
        public const int MINOR_ENEMY_LEVEL_REPUTATION_FROM = 3;
        public const int MINOR_ENEMY_LEVEL_REPUTATION_TO = 5;
        public const int TREASURE_ENEMY_LEVEL_REPUTATION_FROM = 3;
        public const int TREASURE_ENEMY_LEVEL_REPUTATION_TO = 5;
        public const int ELITE_ENEMY_LEVEL_REPUTATION_FROM = 5;
        public const int ELITE_ENEMY_LEVEL_REPUTATION_TO = 7;
        public const int BOSS_ENEMY_LEVEL_REPUTATION_FROM = 7;
        public const int BOSS_ENEMY_LEVEL_REPUTATION_TO = 15;

        public const string FIRE = "Fire";
        public const string LIGHTNING = "Lightning";

        /// <summary>
        /// Elite factors grow by 0.1 per level type: minor 0.2, treasure 0.3, elite 0.4 and boss
        /// 0.5. Both high-priority factors are 0.8.
        /// </summary>
        public const float HIGH_PRIORITY_ENEMY_SPAWN_FACTOR = 0.8f;
        public const float MINOR_LEVEL_ELITE_ENEMY_FACTOR = 0.2f;
        public const float TREASURE_LEVEL_ELITE_ENEMY_FACTOR = 0.3f;
        public const float ELITE_LEVEL_ELITE_ENEMY_FACTOR = 0.4f;
        public const float BOSS_LEVEL_ELITE_ENEMY_FACTOR = 0.5f;

        public const float HIGH_PRIORITY_GROUND_EFFECT_SPAWN_FACTOR = 0.8f;

        /// <summary>
        /// Counted in turns: most effects last 1, the explosive bomb trap 2, and ice, blood and
        /// water 3.
        /// </summary>
        public const int POWER_UP_LAST_TURN = 1;
        public const int EXPLOSIVE_BOMB_TRAP_LAST_TURN = 2;
        public const int FIRE_BURN_LAST_TURN = 1;
        public const int LIGHTENING_LAST_TURN = 1;
        public const int ACID_LAST_TURN = 1;
        public const int SWAMP_LAST_TURN = 1;
        public const int SMOKE_LAST_TURN = 1;
        public const int BLACKHOLE_LAST_TURN = 1;
        public const int ICE_EFFECT_LAST_TURN = 3;
        public const int BLOOD_EFFECT_LAST_TURN = 3;
        public const int WATER_EFFECT_LAST_TURN = 3;

        // Level name
        public const string MINOR_ENEMY_LEVEL = "minor";
        /// <summary>
        /// These level names are lower case, unlike ENEMY_BOSS, which is "Boss". Under
        /// case-sensitive comparison, "boss" and "Boss" are different strings.
        /// </summary>
        public const string TREASURE_ENEMY_LEVEL = "treasure";
        public const string ELITE_ENEMY_LEVEL = "elite";
        public const string BOSS_LEVEL = "boss";

        public const string ENEMY_BOSS = "Boss";

        public const int MAX_LEVEL_SELECT_LOOP_COUNT = 1000;
        /// <summary>
        /// The scene indices are 0 for MAIN_MENU_SCENE and 1 for LEVEL_SELECTION_SCENE_INDEX.
        /// </summary>
        public const int LEVEL_SELECTION_SCENE_INDEX = 1;
        public const int MAIN_MENU_SCENE = 0;

        //Camera Priority

        public const int DEFAULT_VIRTUAL_CAMERA_PRIORITY = 10;
        /// <summary>
        /// The live priority of 20 is above the default of 10. The target-group weight of 3
        /// likewise exceeds its default of 1.
        /// </summary>
        public const int LIVE_VIRTUAL_CAMERA_PRIORITY = 20;
        public const float TARGET_GROUP_WEIGHT = 3f;
        public const float DEFAULT_TARGET_GROUP_WEIGHT = 1f;

        public const float ZOOM_WAIT_TIME = 1f;
        public const float DELAY_ZOOM_OUT_WAIT_TIME = 2f;
        public const float MAGIC_COLLIDER_DISABLE_WAIT_TIME = 2f;
        public const float CROUCH_WAIT_TIME = 2f;
        public const float CRYSTAL_UPDATE_WAIT_TIME = 1.5f;
        public const float TRAP_WAIT_TIME = 0.5f;

        /// <summary>
        /// Dark energy and reputation damage are both 5.
        /// </summary>
        public const int DARK_ENERGY_DAMAGE = 5;
        public const int REPUTATION_ENERGY_DAMAGE = 5;
        /// <summary>
        /// EXPLOSION_DAMAGE_FACTOR equals PUSH_AWAY_EXPLOSION_DAMAGE (200). BOMB_BURN_FACTOR is 0,
        /// so any product with it is 0.
        /// </summary>
        public const int EXPLOSION_DAMAGE_FACTOR = 200;
        public const float BOMB_BURN_FACTOR = 0f;

        public const int PUSH_AWAY_MOVEMENT_SPEED = 3;
        /// <summary>
        /// Push-away speed and normal movement speed are both 3.
        /// </summary>
        public const int MOVEMENT_SPEED = 3;

        public const int HERO_MOVE_POINTS = 4;

        // Animation offset
        public const int FIRE_GRID_WIDTH = 2;
        /// <summary>
        /// The fire grid is 2 by 2, which is 4 cells.
        /// </summary>
        public const int FIRE_GRID_HEIGHT = 2;
        /// <summary>
        /// Acid, lightning, stone spike, swamp and oil run from 0.6 to 0.67, while blood and ice
        /// run from 0.6 to 0.65. Water runs from 0 to 0.7, and smoke is the only pair below zero,
        /// from -2.5 to -1.5. In every pair, END is greater than START.
        /// </summary>
        public const float ACID_ON_GROUND_START_POS = 0.6f;
        public const float ACID_ON_GROUND_END_POS = 0.67f;
        public const float LIGHTNING_ON_GROUND_START_POS = 0.6f;
        public const float LIGHTNING_ON_GROUND_END_POS = 0.67f;
        public const float SMOKE_ON_GROUND_START_POS = -2.5f;
        public const float SMOKE_ON_GROUND_END_POS = -1.5f;
        public const float STONE_SPIKE_ON_GROUND_START_POS = 0.6f;
        public const float STONE_SPIKE_ON_GROUND_END_POS = 0.67f;
        public const float SWAMP_ON_GROUND_START_POS = 0.6f;
        public const float SWAMP_ON_GROUND_END_POS = 0.67f;
        public const float OIL_ON_GROUND_START_POS = 0.6f;
        public const float OIL_ON_GROUND_END_POS = 0.67f;
        public const float BLOOD_ON_GROUND_START_POS = 0.6f;
        public const float BLOOD_ON_GROUND_END_POS = 0.65f;
        public const float WATER_ON_GROUND_START_POS = 0f;
        public const float WATER_ON_GROUND_END_POS = 0.7f;
        /// <summary>
        /// Level-build water ends at 0.7, equal to WATER_ON_GROUND_END_POS, while rain water ends
        /// at 0.75.
        /// </summary>
        public const float LEVEL_BUILD_WATER_ON_GROUND_END_POS = 0.7f;
        public const float RAIN_WATER_ON_GROUND_END_POS = 0.75f;
        public const float ICE_ON_GROUND_START_POS = 0.6f;
        public const float ICE_ON_GROUND_END_POS = 0.65f;
        public const float LIQUID_MOVE_DURATION = 0.5f;
        public const float LIQUID_SINK_OFFSET = 0f;

        // Turns

        public const string SLAYER_TURN = "Your Turn";
        /// <summary>
        /// The player and enemy texts are phrases ("Your Turn", "Enemy Turn"), while ally and
        /// hostage are single upper-case words. All four are separate literals.
        /// </summary>
        public const string ENEMY_TURN = "Enemy Turn";
        public const string ALLY_TURN = "ALLY";
        public const string HOSTAGE_TURN = "HOSTAGE";

        // Skeleton in coffin movement.
        public const int SKELETON_IN_COFFIN_TOTAL_MOVEMENT_POINTS = 10;
        /// <summary>
        /// The wizard, barbarian and knight push-away distances are all 1.
        /// </summary>
        public const int WIZARD_PUSH_AWAY_DIST = 1;
        public const int BARBARIAN_MELEE_PUSH_AWAY_DIST = 1;

        public const int KNIGHT_MELEE_PUSH_AWAY_DIST = 1;

        /// <summary>
        /// Defence mode's factor of 3 stands against attack mode's 0, and the luck factor defaults
        /// to 100.
        /// </summary>
        public const int DEFENSE_MODE_EXSTRA_FACTOR = 3;
        public const int ATTACK_MODE_EXSTRA_FACTOR = 0;
        public const int DEFAULT_LUCK_ATTACK_FACTOR = 100;
        public const int SHOW_NUM_BEZIERLINE = 1;

        /// <summary>
        /// BOMB_DAMAGE (1000) is ten times the 100 cell damages and a thousand times
        /// FIRE_CELL_DAMAGE.
        /// </summary>
        public const int BOMB_DAMAGE = 1000;

        public const int BOMB_DAMAGE_FACTOR = 4;
        public const int BOMB_DAMAGE_DISTANCE = 1;
        public const int KNIGHT_FREEZE_DISTANCE = 1;
        public const int EXPLOSIVE_BARREL_BURN_DIST = 1;
        public const int GRASS_ON_GROUND_BURN_DIST = 1;

        public const int MELEE_ATTACK_DIST = 1;
        /// <summary>
        /// The explosion chance is 0.5 and the hostage chance is 1.
        /// </summary>
        public const float ENEMY_HIT_EXPLOSION_CHANCE = 0.5f;
        public const float ENEMY_HIT_HOSTAGE_CHANCE = 1f;

        public const float ENEMY_AI_FACTOR = 0.2f;
        public const float ENEMY_AI_ATTACK_FACTOR_NEXT_TURN = 1f;
        public const float HIT_FLOATING_TEXT_WAIT_TIME = 0.5f;
        public const float SINK_WAIT_TIME = 3f;
        public const float HIDE_TRAP_BODY_WAITTIME = 0.25f;
        public const float CAMERA__BACK_TO_HERO_WAIT_TIME = 3f;

        /// <summary>
        /// At 120, this is far above every other time in the class; the next largest are
        /// MAGIC_DURATION_TIME and DESTROY_UNIT_WAIT at 5.
        /// </summary>
        public const float BURN_EFFECT_DURATION_TIME = 120f;

        public const int PUSH_BACK_BLOCK_DAMAGE = 1;
        public const string TERRAIN_TAG = "Terrain";

        public const float BAR_UPDATE_TIME = 0.5f;

        /// <summary>
        /// At 10000, this is the largest int in the class, ten times BOMB_DAMAGE.
        /// </summary>
        public const int NEAR_FALLOFF_MELEE_ATTACK_FACTOR = 10000;

        public const float LADDER_HEIGH = 4f;

        public const int ATTACK_RANGE_INCREASE = 2;

        public const int PUSH_AWAY_EXPLOSION_DAMAGE = 200;
        public const string EVIL_GOD_NAME = "EvilGod_Boss";

        /// <summary>
        /// PLAYER_NUMBER is 0 and ENEMY_PLAYER_NUMBER is 1, while ALLY_PLAYER_NUMBER and
        /// HOSTAGE_PLAYER_NUMBER are both 2. A test against either of those two also matches the
        /// other.
        /// </summary>
        public const int ALLY_PLAYER_NUMBER = 2;
        public const int PLAYER_NUMBER = 0;
        public const int ENEMY_PLAYER_NUMBER = 1;
        public const int HOSTAGE_PLAYER_NUMBER = 2;
        public const float SHOW_NUM_OF_KILL_WAIT_TIME = 3f;
        public const float ACTION_FINISHED_MATERIAL_CHANGE_TIME = 0.2f;
        public const float FLY_CAMERA_WAIT_TIME = 0.5f;

        //Cell offset
        public const float MARKED_CELL_OFFSET = 0f;
        /// <summary>
        /// MARKED_CELL_OFFSET is 0, while the move-effect, hit-obstacle and death-spawn offsets
        /// share 1.5.
        /// </summary>
        public const float MARKED_CELL_MOVE_EFFECT_OFFSET = 1.5f;
        public const float HIT_OBSTACLE_EFFECT_OFFSET = 1.5f;
        public const float DEATH_SPAWN_EFFECT_OFFSET = 1.5f;

        public const string FIRE_MEGA_OBJ = "FireMega";
        public const string FROST_MEGA_OBJ = "FrostMega";

        // Tag and Name constants
        public const string PLAYER_TAG = "Player";
        /// <summary>
        /// If these values are used as Unity tags, each must exactly match a tag defined in the
        /// project, including case.
        /// </summary>
        public const string HOSTAGE_TAG = "Hostage";
        public const string ENEMY_TAG = "Enemy";
        public const string ENEMY_SPAWN_TAG = "EnemySpawn";
        public const string LIGHTS_TAG = "Lights";
        public const string DESTRUCTIBLE_TAG = "Destructible";
        public const string EXPLOSION_BARREL_TAG = "ExplosionBarrel";
        public const string OIL_TAG = "Oil";
        public const string INTERACTABLE_TAG = "Interactable";
        public const string TREASURE_TAG = "Treasure";
        public const string CELLGRID_TAG = "CellGrid";
        public const string CELL_TAG = "Cell";
        public const string UNITS_PARENT_TAG = "UnitsParent";
        /// <summary>
        /// "MainCamera" is one of Unity's built-in tags, the one Camera.main looks for. "UICamera"
        /// is not built in.
        /// </summary>
        public const string MAIN_CAMERA_TAG = "MainCamera";
        public const string UI_CAMERA_TAG = "UICamera";

        // Setting constants
        public const string VOLUMN = "volumn";

        // Animation names
        public const string ANIMATION_IDLE = "Idle";
        /// <summary>
        /// The three ClimbOutGround variants are numbered 1 to 3 next to an unnumbered base, and
        /// taunt and cheer each come in 1 to 3.
        /// </summary>
        public const string ANIMATION_RUN = "Run";
        public const string ANIMATION_GETHIT = "GetHit";
        public const string ANIMATION_DIE = "Die";
        public const string ANIMATION_BLOCK = "Block";
        public const string ANIMATION_ATTACK01 = "Attack01";
        public const string ANIMATION_ATTACK_No_Target = "AttackNoTarget";
        public const string ANIMATION_ATTACKGround = "AttackGround";
        public const string ANIMATION_BOOST = "Boost";
        /// <summary>
        /// The field is named for melee attack, but its value is "Kick".
        /// </summary>
        public const string ANIMATION_MELEE_ATTACK = "Kick";
        public const string ANIMATION_SUMMON = "Summon";
        public const string ANIMATION_CLIMB = "Climb";
        public const string ANIMATION_CLIMB_DOWN = "ClimbDown";
        public const string ANIMATION_CLIMB_OUT_GROUND = "ClimbOutGround";
        public const string ANIMATION_CLIMB_OUT_GROUND1 = "ClimbOutGround1";
        public const string ANIMATION_CLIMB_OUT_GROUND2 = "ClimbOutGround2";
        public const string ANIMATION_CLIMB_OUT_GROUND3 = "ClimbOutGround3";
        public const string ANIMATION_TAUNT1 = "Taunt1";
        public const string ANIMATION_TAUNT2 = "Taunt2";
        public const string ANIMATION_TAUNT3 = "Taunt3";
        public const string ANIMATION_CHEER1 = "Cheer1";
        public const string ANIMATION_CHEER2 = "Cheer2";
        public const string ANIMATION_CHEER3 = "Cheer3";
        public const string ANIMATION_CROUCH = "Crouch";
        public const string ANIMATION_GETUP = "Getup";
        public const string ANIMATION_STAND_UP = "Standup";
        public const string ANIMATION_JUMP = "Jump";
        public const string ANIMATION_DANCE = "Dance";
        public const string ANIMATION_TRAP_SPEAR_MOVE = "Trap_Spear_Move";

        // HUD constants
        public const string TAG_HUD_MANAGER = "HudManager";
        public const string HEALTH_BAR = "HealthBar";
        public const string HEALTH_BAR_BG = "HealthBar_BG";
        public const string LUCK_BAR = "LuckBar";
        public const string LUCK_NUMBER_TEXT = "LuckNumberText";
        public const string HEALTH_NUMBER_TEXT = "HealthNumberText";
        public const string ATTACKABLE_INDICATOR = "AttackableImage";
        /// <summary>
        /// FLOATING_TEXT_MISS shows "BLOCK", the upper-case form of the ANIMATION_BLOCK value.
        /// </summary>
        public const string FLOATING_TEXT_MISS = "BLOCK";
        public const string FLOATING_TEXT_KILLED = "KILLED";
        /// <summary>
        /// The longest waits in this group are 3: ENEMY_FIRST_MOVE_WAIT_TIME, AI_MOVE_WAIT_TIME,
        /// GAME_WIN_WAIT_TIME and HIDE_DEAD_BODY_WAIT_TIME.
        /// </summary>
        public const float NAIVE_PLAYER_END_TURN_WAIT_TIME = 1f;
        public const float END_TURN_WAIT_TIME = 1.5f;
        public const float ENEMY_FIRST_MOVE_WAIT_TIME = 3f;
        public const float ATTACK_WAIT_TIME = 1.5f;
        public const float AI_MOVE_WAIT_TIME = 3f;
        public const float ATTACK_EFFECT_WAIT_TIME = 0.25f;
        public const float MAGIC_EFFECT_WAIT_TIME = 0.1f;
        public const float ENEMY_SPAWN_WAIT_TIME = 1f;
        public const float ATTACK_TIME = 0.5f;
        public const float ATTACK_NO_TARGET_TIME = 0.5f;
        public const float ATTACK_NO_TARGET_EFFECT_TIME = 0.2f;
        public const float MOVE_WAIT_TIME = 0.5f;
        public const float SHOW_FLEE_GATE_WAIT_TIME = 2f;
        public const float FLEE_WAIT_TIME = 2f;
        public const float FLEE_BARK_WAIT_TIME = 2f;
        public const float MISSION_START_BARK_WAIT_TIME = 2f;
        public const float HIDE_FLEE_WAIT_TIME = 0.25f;
        public const float CHEER_WAIT_TIME = 0.25f;
        public const float ACTION_FINISHED_END_TURN_WAIT_TIME = 1.5f;
        public const float ACTION_FINISHED_SWITCH_PLAYER_WAIT_TIME = 1f;
        public const float GAME_WIN_WAIT_TIME = 3f;
        public const float GAME_FAIL_WAIT_TIME = 2f;
        public const float HIDE_DEAD_BODY_WAIT_TIME = 3f;
        public const float SINK_DEAD_BODY_WAIT_TIME = 1f;

        // Hero name
        public const string KNIGHT = Constant.KNIGHT_NAME;
        public const string WIZARD = Constant.WIZARD_NAME;
        public const string DWARF = "Dwarf";
        public const string BARBARIAN = "Barbarian";
        public const string ENEMY = "Enemy";

        public const string GOBLIN = "Goblin";
        public const string SOUL = "Soul";
        public const string SKELETON = "Skeleton";
        public const string GOLEM = "Golem";
        public const string SLIME = "Slime";

        // Slayer name
        public const string KNIGHT_NAME = "Knight";
        public const string WIZARD_NAME = "Wizard";

        // Unit index keys
        public const string EXPERIENCE = "Experience";
        /// <summary>
        /// LEVEL's value is all upper case, while the other values here are PascalCase, so each
        /// text must be copied exactly.
        /// </summary>
        public const string COINS = "Coins";
        public const string REPUTATION = "Reputation";
        public const string LEVEL = "LEVEL";
        public const string TOTAL_HIT_POINTS = "TotalHitPoints";
        public const string CURRENT_HIT_POINTS = "CurrentHitPoints";
        public const string CURRENT_ATTACK_FACTOR = "CurrentAttackFactor";
        public const string CURRENT_DEFENSE_FACTOR = "CurrentDefenseFactor";
        public const string CURRENT_MOVEMENT_POINTS = "CurrentMovementPoints";
        public const string DIFFICULTYLEVEL = "DifficultyLevel";

        // Save file
        public const string ES3_FILE = "elvabex.es3";

        // Optional file
        public const string OPTION_ES3_FILE = "elvabex.opt.es3";
        /// <summary>
        /// The longest waits here are SWITCH_CLOSEUP_CAMERA_WAIT at 3 and DESTROY_UNIT_WAIT at 5.
        /// STRAIGHT_MOVING_CELL_COUNT is an int count placed among these float times.
        /// </summary>
        public const float DISPLAY_LEVEL_UP_WAIT_TIME = 1.5f;
        public const float DISPLAY_EXP_WAIT_TIME = 1f;
        public const float DISPLAY_EXP_DURATION_TIME = 0.5f;
        public const float ATTACK_RANGE_MARK_DURATION = 0.25f;
        public const float SWITCH_CAMERA_WAIT = 0.5f;
        public const float SWITCH_CLOSEUP_CAMERA_WAIT = 3f;
        public const float DESTROY_UNIT_WAIT = 5f;
        public const int STRAIGHT_MOVING_CELL_COUNT = 5;

        // Hero upgrade
        public const string MOVEMENT_POINTS = "MovementPoints";
        /// <summary>
        /// These texts are the CURRENT_ texts above without the "Current" prefix, for example
        /// "AttackFactor" beside "CurrentAttackFactor".
        /// </summary>
        public const string ATTACK_FACTOR = "AttackFactor";
        public const string DEFENSE_FACTOR = "DefenseFactor";

        //Barbarian
        public const string ABILITY_RAGE = "RAGE";
        /// <summary>
        /// Each ability has three tiers: a base label, then the same label with ": WILD" and ":
        /// MAX" added. For RAGE, the descriptions state +2, +3 and +4 damage. Those numbers are
        /// plain text, so they stay the same if a damage value changes.
        /// </summary>
        public const string ABILITY_RAGE_DESC = "Deal bonus +2 damage";

        public const string ABILITY_RAGE_WILD = "RAGE: WILD";
        public const string ABILITY_RAGE_WILD_DESC = "Deal bonus +3 damage";

        public const string ABILITY_RAGE_MAX = "RAGE: MAX";
        public const string ABILITY_RAGE_MAX_DESC = "Deal bonus +4 damage";

        /// <summary>
        /// The tier levels 1, 7 and 9 repeat for SKILL_, INSPIRE_, RED_BLOOD_ and LAST_STAND_, each
        /// as its own constant. Keeping them aligned means editing every set.
        /// </summary>
        public const int SKILL_NORMAL_LEVEL = 1;
        public const int SKILL_WILD_LEVEL = 7;
        public const int SKILL_MAX_LEVEL = 9;

        /// <summary>
        /// The health levels 2, 4 and 8 double at each step, and the long-run level, 6, falls
        /// between the last two. The same four numbers repeat for wizard, giant and dwarf.
        /// </summary>
        public const int KNIGHT_HEATH_LEVEL_2 = 2;
        public const int KNIGHT_HEATH_LEVEL_4 = 4;
        public const int KNIGHT_HEATH_LEVEL_8 = 8;
        public const int KNIGHT_LONG_RUN_LEVEL = 6;

        public const int KNIGHT_HEALTH_INCREASE = 1;



        // SKILL
        public const string ABILITY_INSPIRE = "INSPIRE";
        /// <summary>
        /// The INSPIRE descriptions give allies +1, +2 and +3, one less than the RAGE tier at each
        /// step.
        /// </summary>
        public const string ABILITY_INSPIRE_DESC = "Allies deal bonus +1 damage";

        public const string ABILITY_INSPIRE_WILD = "INSPIRE: WILD";
        public const string ABILITY_INSPIRE_WILD_DESC = "Allies deal bonus +2 damage";

        public const string ABILITY_INSPIRE_MAX = "INSPIRE: MAX";
        public const string ABILITY_INSPIRE_MAX_DESC = "Allies deal bonus +3 damage";

        public const int WIZARD_LONG_RUN_LEVEL = 6;
        public const int WIZARD_HEATH_LEVEL_2 = 2;
        public const int WIZARD_HEATH_LEVEL_4 = 4;
        public const int WIZARD_HEATH_LEVEL_8 = 8;


        public const int INSPIRE_LEVEL = 1;
        public const int INSPIRE_WILD_LEVEL = 7;
        public const int INSPIRE_MAX_LEVEL = 9;

        public const int WIZARD_HEALTH_INCREASE = 1;



        // BOCK SKILL
        public const string ABILITY_REDBLOOD = "REDBLOOD";
        /// <summary>
        /// The REDBLOOD descriptions run +1, +3 and +4 defence, so the base-to-WILD step is 2,
        /// while each RAGE and INSPIRE step is 1.
        /// </summary>
        public const string ABILITY_REDBLOOD_DESC = "Deal bonus +1 defence";

        public const string ABILITY_REDBLOOD_WILD = "REDBLOOD: WILD";
        public const string ABILITY_REDBLOOD_WILD_DESC = "Deal bonus +3 defence";

        public const string ABILITY_REDBLOOD_MAX = "REDBLOOD: MAX";
        public const string ABILITY_REDBLOOD_MAX_DESC = "Deal bonus +4 defence";

        public const int RED_BLOOD_LEVEL = 1;
        public const int RED_BLOOD_WILD_LEVEL = 7;
        public const int RED_BLOOD_MAX_LEVEL = 9;

        public const int GIANT_HEATH_LEVEL_2 = 2;
        public const int GIANT_HEATH_LEVEL_4 = 4;
        public const int GIANT_HEATH_LEVEL_8 = 8;
        public const int GIANT_LONG_RUN_LEVEL = 6;

        /// <summary>
        /// The giant's health increase is 2, double the 1 used by the knight, wizard and dwarf.
        /// </summary>
        public const int GIANT_HEALTH_INCREASE = 2;


        // Dwarf
        public const int LAST_STAND_LEVEL = 1;
        public const int LAST_STAND_WILD_LEVEL = 7;
        public const int LAST_STAND_MAX_LEVEL = 9;

        public const int DWARF_HEATH_LEVEL_2 = 2;
        public const int DWARF_HEATH_LEVEL_4 = 4;
        public const int DWARF_HEATH_LEVEL_8 = 8;
        public const int DWARF_LONG_RUN_LEVEL = 6;

        public const int DWARF_HEALTH_INCREASE = 1;

        public const int MOVEMENT_INCREASE = 1;

        public const string BEST_RECORD = "bestRecord";

        public const string OUT_OF_RANGE = "Out of range!";

        /// <summary>
        /// Run one after the other, the 0.25 delay and 0.5 display total 0.75. The y offset of 5 is
        /// the largest value named OFFSET in the class.
        /// </summary>
        public const float BEZIER_LINE_DELAY_DURATION = 0.25f;
        public const float BEZIER_LINE_DISPLAY_DURATION = 0.5f;
        public const float BEZIER_Y_OFFSET = 5f;
    }
}
