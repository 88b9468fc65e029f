using System;
using System.Collections.Generic;
using ELVABEX;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// What a battle level holds besides its units: the level art's obstacles, triggers, traps and
    /// pickups, the barrels standing on the grid, and the spawners of grounds, obstacles, traps and
    /// hostages that GameManager clones.
    /// </summary>
    internal static class LevelObjects
    {
        /// <summary>
        /// The level art, on the cell it stands on: name, column, row, then the game's scripts.
        /// Obstacles (ExplosionObstacle, whose Destructible a strike breaks) take their cell and drop
        /// in with LevelBuild; the rest are triggers that the units walking in reach. "Boss" rows
        /// stand on the mini-boss and final levels only.
        /// </summary>
        static readonly object[][] Art =
        {
            new object[] { "WoodenCrate", 3, 4, typeof(ExplosionObstacle), typeof(Wooden) },
            new object[] { "StoneBlock", 7, 3, typeof(ExplosionObstacle), typeof(StoppableObstacle) },
            new object[] { "Pillar", 1, 5, typeof(ExplosionObstacle), typeof(StoppableObstacle) },
            new object[] { "OilPuddle", 6, 5, typeof(Flamable) },
            new object[] { "BarrelFuse", 8, 6, typeof(FireExplosionTrigger) },
            new object[] { "LowRoof", 3, 5, typeof(CrouchTrigger) },
            new object[] { "Ladder", 9, 7, typeof(Ladder) },
            new object[] { "RoomDoor", 1, 7, typeof(EnemyTrigger) },
            new object[] { "Cliff", 9, 0, typeof(UnitFallOffTrigger) },
            new object[] { "TrapPit", 8, 1, typeof(TrapPit) },
            new object[] { "PoisonFlyComb", 5, 7, typeof(PoisonFlyComb) },
            new object[] { "SpikeTrap", 6, 2, typeof(Trap) },
            new object[] { "PowerUp", 0, 7, typeof(PowerUp) },
            new object[] { "Loot", 2, 6, typeof(Loot) },
            new object[] { "BossAltar", 7, 5, typeof(BossHealthBuffTrigger), "Boss" },
        };

        /// <summary>
        /// Barrels of each kind, units that stand on their cells from the start.
        /// </summary>
        static readonly object[][] Barrels =
        {
            new object[] { "ExplosionBarrel", 5, 4, typeof(ExplosionBarrel) },
            new object[] { "OilBarrel", 8, 4, typeof(OilBarrel) },
            new object[] { "WaterBarrel", 2, 3, typeof(WaterBarrel) },
            new object[] { "AcidBarrel", 6, 7, typeof(AcidBarrel) },
        };

        /// <summary>
        /// The scene marks the cells of traps, which spawns and start cells keep off, and of
        /// pickups, which they leave for the heroes to reach.
        /// </summary>
        static readonly Type[] Traps = { typeof(Trap), typeof(TrapPit), typeof(PoisonFlyComb), typeof(FireExplosionTrigger) };

        static string scene;
        static GameObject goal;

        static Cell CellAt(int column, int row)
        {
            return GameObject.Find("Cell_" + column + "_" + row).GetComponent<Cell>();
        }

        static Vector3 At(int column, int row)
        {
            return CellAt(column, row).transform.position;
        }

        /// <summary>
        /// A unit of the scene: a copy of the prefab under "Units", standing on the cell, which
        /// CellGrid seats it on when the battle starts.
        /// </summary>
        public static GameObject Seat(GameObject prefab, int column, int row, int player)
        {
            var go = UnityEngine.Object.Instantiate(prefab);
            go.name = prefab.name;
            go.transform.SetParent(GameObject.FindGameObjectWithTag(Constant.UNITS_PARENT_TAG).transform, false);
            go.transform.position = At(column, row);
            go.GetComponent<MyUnit>().PlayerNumber = player;
            return go;
        }

        /// <summary>
        /// The level art under the level object, the same for the scene's own and for its prefab.
        /// </summary>
        public static void Level(GameObject level)
        {
            var objects = new Dictionary<Type, Component>();
            foreach (var a in Art)
            {
                if (a.Length > 4 && a[4] as string == "Boss" && !scene.Contains("Boss"))
                {
                    continue;
                }
                var cell = CellAt((int)a[1], (int)a[2]);
                bool solid = (Type)a[3] == typeof(ExplosionObstacle);
                var go = solid ? Obstacle((string)a[0]) : Make.Trigger(Make.Go((string)a[0]));
                go.transform.SetParent(level.transform, false);
                go.transform.position = cell.transform.position + (solid ? Vector3.zero : Vector3.up);
                for (int i = 3; i < a.Length && a[i] is Type; i++)
                {
                    objects[(Type)a[i]] = go.AddComponent((Type)a[i]);
                    Make.Fill(objects[(Type)a[i]]);
                }
                if (solid)
                {
                    var obstacle = go.GetComponent<ExplosionObstacle>();
                    Make.Image(Constant.HEALTH_BAR, obstacle.HealthBarObj.transform);
                    obstacle.ObCell = cell;
                }
                cell.IsTrap |= Array.IndexOf(Traps, a[3]) >= 0;
                cell.IsTakenByGoalTarget |= (Type)a[3] == typeof(PowerUp) || (Type)a[3] == typeof(Loot);
            }
            // The level's spikes are set against the dead: they hurt the enemies walking in.
            var trap = (Trap)objects[typeof(Trap)];
            trap.HitDamage = 1;
            trap.DoDamageSoul = true;
            trap.TrapDamageScope = TrapDamageScope.Enemy;
            var power = (PowerUp)objects[typeof(PowerUp)];
            power.AttackUp = 1;
            power.DefenseUp = 1;
            power.MovemenetUp = 1;
            var loot = (Loot)objects[typeof(Loot)];
            loot.RefillHealth = 1;
            loot.RefillLuck = 1;
            ((FireExplosionTrigger)objects[typeof(FireExplosionTrigger)]).ProjectilePrefab = Make.Effect("FuseProjectile");
            var pit = (TrapPit)objects[typeof(TrapPit)];
            pit.LeftDoor = Make.Go("LeftDoor", pit.transform);
            pit.RightDoor = Make.Go("RightDoor", pit.transform);
            pit.LeftDoorRotateLocalAngel = -90f;
            pit.RightDoorRotateLocalAngel = 90f;
            pit.fireFogPlan = Make.Go("FireFog", pit.transform);
            pit.fireFogPlan.AddComponent<Renderer>();
            var comb = objects[typeof(PoisonFlyComb)].transform;
            Make.Go("PoisonFlies", comb).AddComponent<PoisonFlies>().transform.localScale = Vector3.zero;
            Make.Go("Comb", comb).AddComponent<Animation>().clip = new AnimationClip { name = "CombFall", length = 1f };
            // The room's door opens as a hero comes in. It holds no enemies of its own: an enemy
            // standing in the scene from the start would keep the opening turn from ending, as
            // EnemySpawn ends it only once every enemy has just spawned.
            var room = (EnemyTrigger)objects[typeof(EnemyTrigger)];
            room.LeftDoor = Make.Go("LeftDoor", room.transform);
            room.LeftDoorRotateLocalAngel = 90f;
            room.RoomBlockPanel = Make.Go("RoomBlockPanel", room.transform);
        }

        /// <summary>
        /// An obstacle's body: solid, with its Destructible; its ExplosionObstacle comes with the
        /// hit-point bar that UpdateHpBar scales.
        /// </summary>
        static GameObject Obstacle(string name)
        {
            var go = Make.Go(name);
            go.tag = Constant.DESTRUCTIBLE_TAG;
            go.AddComponent<Renderer>();
            go.AddComponent<BoxCollider>().size = new Vector3(1.5f, 3f, 1.5f);
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<DestroyIt.Destructible>();
            return go;
        }

        /// <summary>
        /// The scene's barrels, hostages and chests, and GameManager's spawners: hostages, grounds
        /// (attack-up and black hole near the hostages), random obstacles (stone spikes) and random
        /// traps. Comes before the level art, which reads the scene's name for the boss altar.
        /// </summary>
        public static void Scene(GameManager gameManager, RuntimeAnimatorController controller)
        {
            scene = gameManager.gameObject.scene.name;
            foreach (var b in Barrels)
            {
                var barrel = Units.Barrel((string)b[0], controller);
                Make.Fill(barrel.AddComponent((Type)b[3]));
                Seat(barrel, (int)b[1], (int)b[2], Constant.ENEMY_PLAYER_NUMBER);
            }
            var blackhole = Make.Trigger(Make.Effect("BlackholeOnGroundPrefab"));
            blackhole.AddComponent<BlackholeGround>().TrapDamageScope = TrapDamageScope.All;
            var attackUp = Make.Trigger(Make.Effect("AttackUpOnGroundPrefab"));
            attackUp.AddComponent<AttackUpGround>();
            var spikes = Make.Trigger(Make.Effect("StoneSpikeOnGroundPrefab"));
            spikes.AddComponent<GroundEffect>();
            var trap = Make.Trigger(Make.Effect("SpikeTrapPrefab"));
            trap.AddComponent<Trap>().HitDamage = 1;
            Hostages(gameManager, controller);
            Chests();
            gameManager.GroundEffectSpawnPrefab = GroundSpawn("GroundEffectSpawn", attackUp, blackhole);
            gameManager.RandomObsSpawnPrefab = GroundSpawn("RandomObsSpawn", spikes);
            gameManager.RandomTrapSpawnPrefab = GroundSpawn("RandomTrapSpawn", trap);
        }

        /// <summary>
        /// Elite levels hold hostages: the hostage spawner's villagers (minor) and merchants (elite),
        /// which it places near the heroes standing on the grid when it starts, and a villager held
        /// in the scene: the room trigger around it frees it when a hero walks in and shows the way
        /// to the withdraw point, where the arrow then points.
        /// </summary>
        static void Hostages(GameManager gameManager, RuntimeAnimatorController controller)
        {
            if (!scene.Contains("Elite"))
            {
                return;
            }
            var villager = Units.Hostage("Villager", controller);
            var spawn = Make.Prefab("HostageSpawn").AddComponent<HostageSpawn>();
            spawn.PlayerNumber = Constant.HOSTAGE_PLAYER_NUMBER;
            spawn.MinorHostagePrefabs = new List<GameObject> { villager };
            spawn.EliteHostagePrefabs = new List<GameObject> { Units.Hostage("Merchant", controller) };
            gameManager.HostageSpawnPrefab = spawn.gameObject;

            var room = Make.Trigger(Make.Go("HostageRoom")).AddComponent<HostageTrigger>();
            room.transform.position = At(9, 3) + Vector3.up;
            room.GetComponent<SphereCollider>().radius = BattleScene.CellSpacing + 0.5f;
            room.HostageArray = new[] { Seat(villager, 9, 3, Constant.HOSTAGE_PLAYER_NUMBER).GetComponent<MyUnit>() };
            room.WithdrawTriggerPoint = Make.Add<WithdrawTriggerPoint>("WithdrawPoint");
            room.WithdrawTriggerPoint.transform.position = At(0, 0);
            room.WithdrawTriggerPoint.gameObject.SetActive(false);
            var arrow = Make.Add<IndicatorArrow>("HostageArrow");
            arrow.RightArrow = Make.Image("RightArrow", arrow.transform).gameObject;
            arrow.LeftArrow = Make.Image("LeftArrow", arrow.transform).gameObject;
            arrow.TargetHostage = room;
        }

        /// <summary>
        /// On treasure levels, the goal: chests under GoalTargets, each on a cell that spawns leave
        /// free; collecting every one completes the level.
        /// </summary>
        static void Chests()
        {
            goal = null;
            if (!scene.Contains("Treasure"))
            {
                return;
            }
            goal = Make.Add<GoalTargets>("GoalTargets").gameObject;
            foreach (var at in new[] { new[] { 0, 3 }, new[] { 9, 5 }, new[] { 4, 0 } })
            {
                var chest = Make.Trigger(Make.Go("GoldCoinsChest", goal.transform));
                chest.transform.position = At(at[0], at[1]) + Vector3.up;
                Make.Fill(chest.AddComponent<GoldCoinsChest>());
                CellAt(at[0], at[1]).IsTakenByGoalTarget = true;
            }
        }

        /// <summary>
        /// The HUD's chest counter, on treasure levels, counting the level's chests.
        /// </summary>
        public static void ChestCounter(Transform hud)
        {
            if (goal != null)
            {
                var counter = Make.Add<ChestCollectionInfo>("ChestCollectionInfo", hud);
                counter.ChestCollectionParent = goal;
                Make.Fill(counter);
            }
        }

        static GameObject GroundSpawn(string name, params GameObject[] grounds)
        {
            var spawn = Make.Prefab(name).AddComponent<GroundEffectSpawn>();
            spawn.UnitPrefabs = new List<GameObject>(grounds);
            spawn.SpawnSpeed = 2;
            Make.Fill(spawn);
            return spawn.gameObject;
        }
    }
}
