using System;
using System.Collections.Generic;
using ELVABEX;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The enemy kinds and the spawner that brings them into a battle. EnemySpawn tells bosses
    /// and souls apart by name ("Boss", "Soul"), so their names hold those words.
    /// </summary>
    internal static class Enemies
    {
        const string Minor = "Minor";
        const string Soul = "Soul";
        const string Elite = "Elite";
        const string Treasure = "Treasure";
        const string Boss = "Boss";
        const string FinalBoss = "FinalBoss";

        /// <summary>
        /// Name, the spawner's list it stands in ("Boss" for the mini-boss levels, "FinalBoss" for
        /// the final level), hit points, attack, range, movement, dark-energy level, then the
        /// game's scripts its prefab carries.
        /// </summary>
        static readonly object[][] Kinds =
        {
            new object[] { "Skeleton", Minor, 3, 1, 1, 2, DarkEnergyLevel.Minor_1, typeof(Skeleton) },
            new object[] { "SkeletonArcher", Minor, 2, 1, 3, 2, DarkEnergyLevel.Minor_2 },
            new object[] { "SkeletonKnight", Minor, 4, 1, 1, 2, DarkEnergyLevel.Minor_2, typeof(SkeletonKnight) },
            new object[] { "CoffinSkeleton", Minor, 3, 1, 1, 2, DarkEnergyLevel.Minor_1, typeof(Skeleton), typeof(SkeletonInCoffin) },
            new object[] { "Jailer", Minor, 3, 1, 2, 2, DarkEnergyLevel.Minor_2, typeof(LockTargetUnit) },
            new object[] { "ExplosiveSoldier", Minor, 2, 1, 1, 2, DarkEnergyLevel.Minor_2, typeof(ExplosiveSoldier) },
            new object[] { "Slime", Minor, 4, 1, 1, 2, DarkEnergyLevel.Minor_1, typeof(SplitSlime), typeof(Slime) },
            new object[] { "Soul", Soul, 2, 0, 1, 2, DarkEnergyLevel.Minor_1, typeof(HealSoulEnemey) },
            new object[] { "AttackSoul", Soul, 2, 0, 1, 2, DarkEnergyLevel.Minor_1, typeof(HealSoulEnemy1Attack) },
            new object[] { "DefenceSoul", Soul, 2, 0, 1, 2, DarkEnergyLevel.Minor_1, typeof(HealSoulEnemy1Defense) },
            new object[] { "LifeSoul", Soul, 2, 0, 1, 2, DarkEnergyLevel.Minor_1, typeof(HealSoulEnemy1HP) },
            new object[] { "SwiftSoul", Soul, 2, 0, 1, 2, DarkEnergyLevel.Minor_1, typeof(HealSoulEnemy1Move) },
            new object[] { "BlastSoul", Soul, 2, 0, 1, 2, DarkEnergyLevel.Minor_1, typeof(HealSoulEnemyExplode) },
            new object[] { "ChainSoul", Soul, 2, 0, 1, 3, DarkEnergyLevel.Minor_1, typeof(HealSoulEnemyLockHero) },
            new object[] { "FrostSoul", Soul, 2, 0, 1, 2, DarkEnergyLevel.Minor_1, typeof(HealSoulEnemyMinus1Move) },
            new object[] { "OrcElite", Elite, 5, 2, 1, 2, DarkEnergyLevel.Elite },
            new object[] { "AncientWarrior", Elite, 5, 2, 1, 2, DarkEnergyLevel.Elite, typeof(AncientWarrior) },
            new object[] { "Tower", Elite, 4, 1, 4, 0, DarkEnergyLevel.Elite, typeof(Tower) },
            new object[] { "GoblinThief", Treasure, 3, 1, 1, 3, DarkEnergyLevel.Elite },
            new object[] { "BigOrkBoss", Boss, 8, 2, 1, 2, DarkEnergyLevel.Boss, typeof(BigOrkBoss) },
            new object[] { "PigButcherBoss", Boss, 8, 2, 1, 2, DarkEnergyLevel.Boss, typeof(PigButcherBoss) },
            new object[] { "MedusaBoss", Boss, 7, 2, 3, 2, DarkEnergyLevel.Boss, typeof(Medusa) },
            new object[] { "AncientQueenBoss", Boss, 7, 2, 2, 2, DarkEnergyLevel.Boss, typeof(AncientQueen) },
            new object[] { "GolemBoss", Boss, 8, 2, 1, 2, DarkEnergyLevel.Boss, typeof(GolemBoss) },
            new object[] { "DevourerBoss", FinalBoss, 10, 3, 1, 2, DarkEnergyLevel.Boss, typeof(EvilGodBoss) },
            new object[] { "MegaBoss", FinalBoss, 10, 3, 2, 1, DarkEnergyLevel.Boss, typeof(EnemyBoss), typeof(NotHumanoidUnit) },
            new object[] { "EvilGodBoss", null, 12, 3, 2, 1, DarkEnergyLevel.Boss, typeof(EvilGod), typeof(EnemyBoss) },
        };

        /// <summary>
        /// An enemy kind's prefab: souls only buff and never attack; a tower shoots from its top;
        /// the coffin skeleton lies in its coffin (under a slot of the unit, as OpenableCoffin
        /// reads the unit two levels up; the model's colliders are off while it lives) until a
        /// hero comes near.
        /// </summary>
        public static GameObject Prefab(string name, RuntimeAnimatorController controller)
        {
            object[] k = Array.Find(Kinds, e => (string)e[0] == name);
            var go = Units.Enemy(name, controller, (int)k[2], (int)k[3], (int)k[4], (int)k[5], (DarkEnergyLevel)k[6]);
            for (int i = 7; i < k.Length; i++)
            {
                Make.Fill(go.AddComponent((Type)k[i]));
            }
            if ((string)k[1] == Soul)
            {
                go.GetComponent<MyUnit>().attackType = AttackType.Passive;
            }
            var tower = go.GetComponent<Tower>();
            if (tower != null)
            {
                tower.TowerHeight = new Vector3(0f, 3f, 0f);
            }
            if (go.GetComponent<SkeletonInCoffin>() != null)
            {
                var coffin = Make.Add<OpenableCoffin>("Coffin", Make.Go("CoffinSlot", go.transform).transform);
                coffin.gameObject.AddComponent<BoxCollider>();
                coffin.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "CoffinOpen", length = 1f };
            }
            return go;
        }

        /// <summary>
        /// "EnemySpawn": each list holds the kinds listed for it; the boss list is the mini-boss
        /// levels' or the final level's. The same spawner serves as the level's prefab and, on the
        /// final level, as a scene object.
        /// </summary>
        public static EnemySpawn Spawn(GameObject go, RuntimeAnimatorController controller, bool final)
        {
            var spawn = go.AddComponent<EnemySpawn>();
            spawn.PlayerNumber = Constant.ENEMY_PLAYER_NUMBER;
            spawn.BoneSpawnEffectPrefab = Make.Effect("ELVABEX_Fx_EnemyPortal");
            var lists = new Dictionary<string, List<GameObject>>
            {
                { Minor, spawn.MinorEnemyPrefabs = new List<GameObject>() },
                { Soul, spawn.SoulEnemyPrefabs = new List<GameObject>() },
                { Elite, spawn.EliteEnemyPrefabs = new List<GameObject>() },
                { Treasure, spawn.TreasureEnemyPrefabs = new List<GameObject>() },
                { final ? FinalBoss : Boss, spawn.BossEnemyPrefabs = new List<GameObject>() },
            };
            foreach (var k in Kinds)
            {
                List<GameObject> list;
                if (k[1] != null && lists.TryGetValue((string)k[1], out list))
                {
                    list.Add(Prefab((string)k[0], controller));
                }
            }
            return spawn;
        }

        /// <summary>
        /// What a battle scene holds of its enemies. GameManager clones the spawner prefab, but
        /// the final level holds its spawner and the Evil God in the scene, as the god summons
        /// through that very spawner; the spawner is untagged, so GameManager keeps it.
        /// </summary>
        public static void Build(GameManager gameManager, RuntimeAnimatorController controller)
        {
            if (!gameManager.gameObject.scene.name.Contains("Final"))
            {
                var prefab = Make.Prefab("EnemySpawn");
                prefab.tag = Constant.ENEMY_SPAWN_TAG;
                Spawn(prefab, controller, false);
                gameManager.EnemySpawnPrefab = prefab;
                return;
            }
            var spawn = Spawn(Make.Go("EnemySpawn"), controller, true);
            var god = LevelObjects.Seat(Prefab("EvilGodBoss", controller), 7, 6, Constant.ENEMY_PLAYER_NUMBER);
            god.GetComponent<EvilGod>().spawns = new[] { spawn };
        }
    }
}
