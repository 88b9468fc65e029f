using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Dungeon is 0, so an unset theme reads as Dungeon.
    /// </summary>
    public enum LevelTheme
    {
        Dungeon,
        GrassLand,
        Swamp,
        Desert,
        Cave,
        Forest,
        Graveyard,
        InsideMonster,
        BottomLand,
    }

    /// <summary>
    /// Attack is 0, so an unset mode reads as Attack.
    /// </summary>
    public enum ActionMode
    {
        Attack,
        Defense,
        Magic,
        Random,
    }

    /// <summary>
    /// Values rise with difficulty, from Easy = 0 to Boss = 3. An unset field reads as Easy.
    /// </summary>
    public enum GameDifficulty
    {
        Easy,
        Normal,
        Elite,
        Boss,
    }

    /// <summary>
    /// BeatAllEnemy is 0, so an unset win condition reads as BeatAllEnemy.
    /// </summary>
    public enum GameMode
    {
        BeatAllEnemy,
        SaveHostage,
        CollectChests,
        Defend,
        ReachDestination,
    }

    /// <summary>
    /// Grades count up from the best. Excellent is 0 and Poor is 3, so a smaller integer means a
    /// better grade.
    /// </summary>
    public enum PerformanceLevel
    {
        Excellent,
        Good,
        Average,
        Poor,
    }

    /// <summary>
    /// None is 0, so the default value of a CellType field means a cell with no effect. Obstacle
    /// sits among the ground effects, so anything that loops over a range of values will include
    /// it.
    /// </summary>
    public enum CellType
    {
        None,
        OnFire,
        Obstacle,
        OnLava,
        OnWater,
        OnOil,
        OnIce,
        OnBlood,
        OnStoneSpike,
        OnAcid,
        OnSwamp,
        OnTrap,//陷阱 每回合造成伤害
        OnRandomSpecials,
        OnGrass,
        OnSpear,
        OnGrave,
        OnBone,
        OnSmoke,
    }
    /// <summary>
    /// Normal is 0, so a cell with no height set counts as Normal.
    /// </summary>
    public enum CellPosType
    {
        Normal,
        Low,
        High,
    }

    /// <summary>
    /// All is 0, so a trap whose scope is never set damages both heroes and enemies.
    /// </summary>
    public enum TrapDamageScope
    {
        All,
        Hero,
        Enemy,
    }




    /// <summary>
    /// Numbers do not line up with Map.NodeType. None takes 0 here, so MinorEnemy is 1 here but 0
    /// there, and Boss is 4 here but 5 there. Two names also differ: Mistery against Mystery, and
    /// Rest against RestSite. Converting between the two enums has to use an explicit mapping, not
    /// an int cast or a name lookup.
    /// </summary>
    public enum LevelType
    {
        None,
        MinorEnemy, // 小怪
        EliteEnemy, // 精英怪
        Treasure, // 宝藏
        Boss, // BOSS
        Mistery, //神秘事件
        Rest, // 休整
        Store, // 商店
        MiniBoss,//小BOSS
    }



    /// <summary>
    /// Acid, Swamp, StoneSpike and Smoke also exist in CellType, but with other numbers. For
    /// example, Acid is 1 here and OnAcid is 9 there. The stat boosts do not line up with
    /// PowerUpType either: HealthUp is 7 while PowerUpType.Health is 1.
    /// </summary>
    public enum GroundEffectType
    {
        None,
        Acid,
        Swamp,
        StoneSpike,
        Lightening,
        Blackhole,
        Smoke,
        HealthUp,
        AttackUp,
        DefenceUp,
        MoveUp,
    }

    /// <summary>
    /// None is 0 and LevelUp1 to LevelUp9 follow in order, so the integer equals the stage number.
    /// For example, (int)LevelUp3 == 3, and the highest value is 9.
    /// </summary>
    public enum EnemyLevelUp
    {
        None,
        LevelUp1,//小关卡战力提升1阶段
        LevelUp2,
        LevelUp3,
        LevelUp4,
        LevelUp5,
        LevelUp6,
        LevelUp7,
        LevelUp8,
        LevelUp9,
    }

    /// <summary>
    /// Rarity rises with the integer, from Common = 0 to Boss = 3.
    /// </summary>
    public enum EquipmentType
    {
        Common,
        UnCommon,
        Rare,
        Boss,
    }

    public enum MagicType
    {
        Common,
        UnCommon,
    }

    /// <summary>
    /// Sizes rise with the integer, from Small = 0 to Large = 2.
    /// </summary>
    public enum TreasureBoxType
    {
        Small,
        Medium,
        Large
    }



    /// <summary>
    /// Coin is 0, so an unset reward reads as Coin.
    /// </summary>
    public enum RewardType
    {
        Coin,
        Potion,
        Relic,
        Magic,
        Equipment,
    }

    /// <summary>
    /// Default is 0, so an unset power-up field reads as Default rather than any stat.
    /// </summary>
    public enum PowerUpType
    {
        Default,
        Health,
        Attack,
        Defense,
        Move
    }

    /// <summary>
    /// This is a separate enum from the RelicEnum block numbers, so a RelicType cannot be cast to
    /// find a block start. Rare is 3 here, for example, while no RelicEnum block starts at 3.
    /// </summary>
    public enum RelicType
    {
        Starter,
        Common,
        UnCommon,
        Rare,
        Boss,
        Event,
        Shop,
        Special,
    }

    /// <summary>
    /// Members take the integer after the last explicit value, so each block holds consecutive
    /// numbers: 0–11, 20–32, 50–61, 100–103, 120–124, 130–134, 200–204 and 220–227. The gaps let a
    /// block grow without shifting the blocks after it. C# accepts two names with the same value
    /// without complaint. Adding nine members after Vulnerable would give the last one 20, the same
    /// as Anger.
    /// </summary>
    public enum RelicEnum
    {
        /// <summary>
        /// Default relic
        /// whenever it appears, hero will act twice without moving.
        /// </summary>
        None = 0,

        /// <summary>
        /// general relic
        /// one time of no damage for every battle.
        /// </summary>
        NoDamageByFireOrLightning,

        /// <summary>
        /// general relic
        /// prepare starting attack howerver hero can move onto spear
        /// </summary>
        StartWithAttack,

        /// <summary>
        /// general relic
        /// action +1，to start with two attacks
        /// </summary>
        Action,

        /// <summary>
        /// general relic 
        /// move +1，but can move of spear without taking damage
        /// </summary>
        StartWithMovement,

        /// <summary>
        /// general relic
        /// prepare starting defense
        /// </summary>
        StartWithShield,

        /// <summary>
        /// general relic
        /// action +2 without moving, but taking one damage after moving
        /// </summary>
        ActTwiceWithoutMoving,

        /// <summary>
        /// general relic
        /// health +2
        /// </summary>
        Armored,

        /// <summary>
        /// general relic
        /// after attacking, move for 2 boxes
        /// </summary>
        Move2CellAfterAttacking,

        /// <summary>
        /// general relic
        /// recover 5 health during rest
        /// </summary>
        Potion,

        /// <summary>
        /// general relic
        /// after ambushed, act+1
        /// </summary>
        WarArt,


        /// <summary>
        /// elite relic
        /// vulnerable +3
        /// </summary>
        Vulnerable,




        /// <summary>
        /// buff relic
        /// attack twice
        /// </summary>
        Anger = 20,
        /// <summary>
        /// buff relic
        /// defense +1, act = 0
        /// </summary>
        Anger_Defense,
        /// <summary>
        /// buff relic
        /// attack +1, defense = 0
        /// </summary>
        Anger_Action,
        /// <summary>
        /// buff relic
        /// if moved, act+2
        /// </summary>
        Focus,
        /// <summary>
        /// buff relic
        ///>6action +1， >6move+1, >6health+1
        /// </summary>
        Energy,
        /// <summary>
        /// buff relic
        /// each attack +1
        /// </summary>
        RageAttack,
        /// <summary>
        /// buff relic
        /// health+2
        /// </summary>
        Recover,
        /// <summary>
        /// buff relic
        /// attack enemy+1, but hero vulnerable+1
        /// </summary>
        RedSkull,
        /// <summary>
        /// buff relic
        /// each rest gain 15 health
        /// </summary>
        Rest,
        /// <summary>
        /// buff relic
        /// health+3, next time losing health +2
        /// </summary>
        HealPotion,
        /// <summary>
        /// buff relic
        /// rest and recover 10 health, recover 2 health every battle. can not gain other relic in future
        /// </summary>
        Strawberry,
        /// <summary>
        /// buff relic
        /// extra 10 coins o kill
        /// </summary>
        Treasure,
        /// <summary>
        /// buff relic
        /// extra 2 reputation o kill
        /// </summary>
        Treasure_Reputation,


        /// <summary>
        /// legendary relic
        /// each rest to recover all health
        /// </summary>
        Cure = 50,
        /// <summary>
        /// legendary relic
        /// no gold to hero,but gain 500 gold reward
        /// </summary>
        Gold,
        /// <summary>
        /// legendary relic
        /// no reputation to hero, but gain 200 gold reward
        /// </summary>
        Reputation,
        /// <summary>
        /// legendary relic
        /// available to equip two artifacts
        /// </summary>
        Strategy,
        /// <summary>
        /// legendary relic
        /// consider as attack artifact, reduce attack when losing health
        /// </summary>
        StrategyAttack,
        /// <summary>
        /// legendary relic
        /// consider as defense artifact, reduce defense when losing health
        /// </summary>
        StrategyDefense,
        /// <summary>
        /// legendary relic
        /// consider as action artifact, reduce action when losing health
        /// </summary>
        StrategyAction,
        /// <summary>
        /// legendary relic
        /// rest to recover all health
        /// </summary>
        Healing,
        /// <summary>
        /// Ignore,
        /// </summary>
        Ignore,
        /// <summary>
        /// legendary relic
        /// ack = 100
        /// </summary>
        Suprise,
        /// <summary>
        /// legendary relic
        /// damage*2
        /// </summary>
        DoubleDamage,
        /// <summary>
        /// legendary relic
        /// attack*2
        /// </summary>
        DoubleAction,

        /// <summary>
        /// boss relic
        /// vulnerable +5
        /// </summary>
        AntiAttack = 100,
        /// <summary>
        /// boss relic
        /// act = 100, but end turns after acting
        /// </summary>
        Magic,
        /// <summary>
        /// boss relic
        /// lose 50 health, act+3, move+3, vulnerable+1
        /// </summary>
        Lose,
        /// <summary>
        /// boss relic
        /// lose 50 health, attack twice, vulnerable+1
        /// </summary>
        Stimulate,

        /// <summary>
        /// boss relic
        /// first time taking damage, act+100
        /// </summary>
        Abundant = 120,
        /// <summary>
        /// boss relic
        /// first time taking damage, defend+2
        /// </summary>
        Abundant_Defense,
        /// <summary>
        /// boss relic
        /// first time taking damage, health+10
        /// </summary>
        Fortress,
        /// <summary>
        /// boss relic
        /// first time taking damage, break
        /// </summary>
        Break,
        /// <summary>
        /// boss relic
        /// first time taking damage, evade
        /// </summary>
        Evade,


        /// <summary>
        /// shop relic
        /// health+5,vulnerable+3
        /// </summary>
        Promote = 130,
        /// <summary>
        /// shop relic
        /// get 1 potion and 50 gold if kill an elite enemy every day
        /// </summary>
        Promote_Elite,
        /// <summary>
        /// shop relic
        /// reduce 10 gold each store
        /// </summary>
        Fit,
        /// <summary>
        /// shop relic
        /// shop becomes sale store
        /// </summary>
        Discount,
        /// <summary>
        /// shop relic
        /// attck enemy = 100, but hero health - 20 / battle
        /// </summary>
        Bloody,


        /// <summary>
        /// event relic
        /// select opening piece when open a mystery event
        /// </summary>
        Foresee = 200,
        /// <summary>
        /// event relic
        /// health-10, attack enemy + 10
        /// </summary>
        BloodLose,
        /// <summary>
        /// event relic
        /// gain 300 gold, lose 20 reputation every battle 
        /// </summary>
        AcientCoin,
        /// <summary>
        /// event relic
        /// gain 100 reputation, lose 150 gold every battle
        /// </summary>
        Acient_Reputation,
        /// <summary>
        /// event relic
        /// gain 1500 exp, reduce 50 gold each battle
        /// </summary>
        Acient_Exp,


        /// <summary>
        /// The event block ends at Acient_Exp = 204, so this anchor at 220 leaves 205–219 free for
        /// it. Members below run on from here: Hard is 221 and DoubleDefenseNotMoving is 227.
        /// </summary>
        NoLock = 220,//默认解除模式
        Hard,
        Random,
        DoubleHeal,
        Lower,
        MagicHeal,
        DoubleDamageNotMoving,
        DoubleDefenseNotMoving,
    }

    /// <summary>
    /// No member has an explicit value, so each number comes from its position. Inserting or
    /// removing a spell anywhere renumbers every spell after it. Unity stores enum fields by their
    /// integer value, so any saved or inspector-set spell would then read back as a different
    /// spell.
    /// </summary>
    public enum MagicEnum
    {
        /// <summary>
        /// The default of any MagicEnum field is 0, so an unassigned spell slot reads as DEFAULT.
        /// </summary>
        DEFAULT,

        /// <summary>
        /// 火 点燃
        /// 点击将火烧过的周围两格点燃 回合结束火焰 地面伤害条件都会被触发，点燃两回合 #013001
        /// </summary>
        FIRE_IGNITE,
        /// <summary>
        /// 火 爆炸陷阱陷
        /// 指定位置进入爆炸警告，下回合对该位置及周围一圈1-3伤害
        /// 每回合填充一个指定位置 #02400102300224
        /// </summary>
        FIRE_EXPLOSIVE_TRAP,
        /// <summary>
        /// 火 爆炸
        /// 指定一个空位置，该位置十字方向四格进入爆炸警告 #04300222
        /// 下回合十字方向四格爆炸，相邻格子到达终点减一移动 #04411229
        /// </summary>
        FIRE_BURST,
        /// <summary>
        /// 火 油桶
        /// 指定一个空位置，放置一个油桶，之后该位置为火源，即回合结束会将火烧过的8格点燃 回合结束火焰 地面伤害条件都会被触发，点燃两回合 #049002130014
        /// </summary>
        FIRE_OIL_BARREL,


        /// <summary>
        /// 水 降雨
        /// 指定一片位置模型不变地面全部变成湿地 湿地使火焰团无效，火逃攻击和魔法伤害视为无效 #066003*2
        /// </summary>
        WATER_RAIN,
        /// <summary>
        /// 水 冰锥placing……
        /// 指定一个位置，点燃并冻结指定区域对火焰团，冰锥无效 #084002130214
        /// </summary>
        WATER_ICE_CONE,
        /// <summary>
        /// 水 冰冻
        /// 指定本回合有卡牌的位置为冰块
        /// 只有冰锥能破坏 #100006
        /// </summary>
        WATER_ICE_FREEZE,
        /// <summary>
        /// 水 冰祝福
        /// 指定一个无伤法的位置，可以过该位置造成的效果被消除 #116007
        /// </summary>
        WATER_ICE_HEAL,

        /// <summary>
        /// 岩 堆积土山
        /// 在一片整看位置格子浮起抛物线，盖印后地面效果使火焰团无效，为岩无效 #134009*2
        /// </summary>
        DIRT_ROCK,

        /// <summary>
        /// 综 流油
        /// 昂贵的装饰品
        /// 1-6长方形（多选，武器魔法选择第一个计算距离），盖印动画 回合结束火焰 地面伤害条件都会被触发 黑洞抵消，-2移动 #151010
        /// </summary>
        OIL,
        /// <summary>
        /// 综 萨满召唤
        /// 1-6长方形（多选，武器魔法选择第一个计算距离），盖印动画 回合结束火焰 地面伤害条件都会被触发 地刺抵消，附加-1行动和移动 #172005
        /// </summary>
        ACID,
        /// <summary>
        /// 综 雷神
        /// 1-7长方形（多选，武器魔法选择第一个计算距离），盖印动画 回合结束火焰 地面伤害条件都会被触发 酸液、油抵消，问附加麻痹 #168004
        /// </summary>
        LIGHTNING,
        /// <summary>
        /// 综 烟雾 
        /// 1-7长方形（多选，武器魔法选择第一个计算距离），盖印动画 禁用最上方卡牌 #184013
        /// </summary>
        SMOKE,
        /// <summary>
        /// 综 地刺
        /// 1-7长方形（多选，武器魔法选择第一个计算距离），盖印动画 回合结束 地面伤害条件都会被触发 松脂可以抵消，-2移动 #200008
        /// </summary>
        STONE_SPIKE,
        /// <summary>
        /// 综 沼泽
        /// 1-12当前行，盖印动画 回合结束火焰 地面伤害条件都会被触发 地刺抵消，附加-1行动和移动 #216015
        /// </summary>
        SWAMP,

        /// <summary>
        /// 1火 火流星雨
        /// 只可以选择玩家的上下左右五格
        /// 玩家相邻4格外加玩家上一格下一格
        /// 下两回合火
        /// </summary>
        FIRE_METEORSHOWER_LVL1,
        /// <summary>
        /// 2火 火焰雨
        /// 全方位，不含玩家本格
        /// 下两回合火
        /// </summary>
        FIRE_METEORSHOWER_LVL2,

        /// <summary>
        /// 1水 冰锥
        /// 选定位置一列一行
        /// </summary>
        WATER_ICE_CONE_LVL1,
        /// <summary>
        /// 水桶
        /// 方向卡两次
        /// 解除当前方向隐藏引导
        /// 两下回合点燃
        /// </summary>
        WATER_BARREL,
        /// <summary>
        /// 酸桶
        /// 方向卡两次
        /// 解除当前方向隐藏引导
        /// 两下回合酸液
        /// </summary>
        ACID_BARREL,

        /// <summary>
        /// 地图机关：陷阱锯片 LONG TREAP
        /// </summary>
        SAW_TRAP,
        /// <summary>
        /// 地图机关：长矛 SPEARS
        /// </summary>
        SPEAR_TRAP,
        /// <summary>
        /// 地图机关：绞肉机 MEAT GRINDER
        /// </summary>
        GRINDER_TRAP,
        /// <summary>
        /// 地图机关：切肉机 MEAT CUTTER
        /// </summary>
        CUTTER_TRAP,
        /// <summary>
        /// 地图机关：上下左右的刀锋 BLADE
        /// </summary>
        BLADE_TRAP,

        /// <summary>
        /// 火1 永燃火种
        /// </summary>
        MAGIC_FIRE_1,
        /// <summary>
        /// 火2 星落
        /// 地刺无效
        /// </summary>
        MAGIC_FIRE_2,
        /// <summary>
        /// 火3 红莲恩惠
        /// </summary>
        MAGIC_FIRE_3,
        /// <summary>
        /// 火4 蔓延余烬
        /// </summary>
        MAGIC_FIRE_4,
        /// <summary>
        /// 火5 殉难之火
        /// </summary>
        MAGIC_FIRE_5,
        /// <summary>
        /// 火6 灼热源质
        /// </summary>
        MAGIC_FIRE_6,
        /// <summary>
        /// 火7 瞬时火焰
        /// </summary>
        MAGIC_FIRE_7,
        /// <summary>
        /// 火8 红莲之阵
        /// </summary>
        MAGIC_FIRE_8,
        /// <summary>
        /// 火9 炎狱气息
        /// </summary>
        MAGIC_FIRE_9,
        /// <summary>
        /// 火10 火神降临
        /// </summary>
        MAGIC_FIRE_10,
        /// <summary>
        /// 火11 时空烈火
        /// </summary>
        MAGIC_FIRE_11,
        /// <summary>
        /// 火12 焚灭
        /// 团燃
        /// </summary>
        MAGIC_FIRE_12,

        /// <summary>
        /// 冰1 冰霜身躯
        /// </summary>
        MAGIC_ICE_1,
        /// <summary>
        /// 冰2 冰锥
        /// </summary>
        MAGIC_ICE_2,
        /// <summary>
        /// 冰3 冰霜行军
        /// </summary>
        MAGIC_ICE_3,
        /// <summary>
        /// 冰4 冰渊气息
        /// </summary>
        MAGIC_ICE_4,
        /// <summary>
        /// 冰5 海啸将至
        /// </summary>
        MAGIC_ICE_5,
        /// <summary>
        /// 冰6 冰封王座
        /// </summary>
        MAGIC_ICE_6,
        /// <summary>
        /// 冰7 冻海
        /// </summary>
        MAGIC_ICE_7,
        /// <summary>
        /// 冰8 雪葬之握
        /// 团冰
        /// </summary>
        MAGIC_ICE_8,
        /// <summary>
        /// 冰9 暴风雪后的冰阵
        /// </summary>
        MAGIC_ICE_9,
        /// <summary>
        /// 冰10 冰霜狂暴巨兽
        /// </summary>
        MAGIC_ICE_10,
        /// <summary>
        /// 冰11 雪狼嚎月
        /// </summary>
        MAGIC_ICE_11,
        /// <summary>
        /// 冰12 海啸余味
        /// </summary>
        MAGIC_ICE_12,

        /// <summary>
        /// 风暴1  霜羽之翼
        /// </summary>
        MAGIC_STORM_1,
        /// <summary>
        /// 风暴2  风起云涌
        /// </summary>
        MAGIC_STORM_2,
        /// <summary>
        /// 风暴3  雷霆引导
        /// 火却攻击 +2
        /// </summary>
        MAGIC_STORM_3,
        /// <summary>
        /// 风暴4  飓风之跃
        /// 冷光封路
        /// </summary>
        MAGIC_STORM_4,
        /// <summary>
        /// 风暴5  灰烬飞扬
        /// </summary>
        MAGIC_STORM_5,
        /// <summary>
        /// 风暴6  雷霆之怒
        /// </summary>
        MAGIC_STORM_6,
        /// <summary>
        /// 风暴7 变幻风霜
        /// </summary>
        MAGIC_STORM_7,
        /// <summary>
        /// 风暴8 雷霆突袭
        /// </summary>
        MAGIC_STORM_8,
        /// <summary>
        /// 风暴9 调谐
        /// 每10秒增幅
        /// </summary>
        MAGIC_STORM_9,
        /// <summary>
        /// 风暴10 法则之静
        /// </summary>
        MAGIC_STORM_10,

        /// <summary>
        /// 光1 黎明复苏
        /// </summary>
        MAGIC_LIGHT_1,
        /// <summary>
        /// 光2 光的荣耀
        /// </summary>
        MAGIC_LIGHT_2,
        /// <summary>
        /// 光3 泛光万物
        /// </summary>
        MAGIC_LIGHT_3,
        /// <summary>
        /// 光4 深渊之光
        /// </summary>
        MAGIC_LIGHT_4,
        /// <summary>
        /// 光5 光的诺言
        /// </summary>
        MAGIC_LIGHT_5,
        /// <summary>
        /// 光6 壁垒之盾
        /// </summary>
        MAGIC_LIGHT_6,
        /// <summary>
        /// 光7 黄昏银辉
        /// </summary>
        MAGIC_LIGHT_7,
        /// <summary>
        /// 光8 光明终焉
        /// </summary>
        MAGIC_LIGHT_8,
        /// <summary>
        /// 光9 星闪花火
        /// </summary>
        MAGIC_LIGHT_9,
        /// <summary>
        /// 光10 崩塌之影
        /// </summary>
        MAGIC_LIGHT_10,
        /// <summary>
        /// 光11 湛蓝之力
        /// 每10秒占本格
        /// </summary>
        MAGIC_LIGHT_11,

        /// <summary>
        /// 自然1 荆棘束缚
        /// </summary>
        MAGIC_NATURE_1,
        /// <summary>
        /// 自然2 野兽群聚
        /// </summary>
        MAGIC_NATURE_2,
        /// <summary>
        /// 自然3 再生光环
        /// 3秒一次
        /// </summary>
        MAGIC_NATURE_3,
        /// <summary>
        /// 自然4 远古之匣
        /// 解锁本级隐藏
        /// </summary>
        MAGIC_NATURE_4,
        /// <summary>
        /// 自然5 自然再生
        /// 10秒给一个随机箱子加2hp
        /// </summary>
        MAGIC_NATURE_5,
        /// <summary>
        /// 自然6 荆棘爆发
        /// </summary>
        MAGIC_NATURE_6,
        /// <summary>
        /// 自然7 绿光庇护
        /// </summary>
        MAGIC_NATURE_7,
        /// <summary>
        /// 自然8 巨兽怒吼
        /// </summary>
        MAGIC_NATURE_8,
        /// <summary>
        /// 自然9 周而复始
        /// 禁用插卡位置下一张插卡位置
        /// </summary>
        MAGIC_NATURE_9,
        /// <summary>
        /// 自然10 森林深处的守望
        /// 每个有重合的宝箱会闪耀
        /// </summary>
        MAGIC_NATURE_10
    }

    public enum HeroEnum
    {
        Wizard,
        Knight,
        Barbarian,
        Dwarf,
    }
}
