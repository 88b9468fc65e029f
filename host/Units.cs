using ELVABEX;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Unit prefabs as the art made them: the unit on the root with its collider, and the model
    /// as a child with the Animator and the AnimationEventHandler that the clips' events call.
    /// </summary>
    internal static class Units
    {
        /// <summary>
        /// Clip name, length, then the animation events (function, time) the art placed on it.
        /// The clip names are the triggers the code sets.
        /// </summary>
        static readonly object[][] Clips =
        {
            new object[] { Constant.ANIMATION_IDLE, 1f, "StartIdle", 0f },
            new object[] { Constant.ANIMATION_RUN, 0.6f, "FootL", 0.15f, "FootR", 0.45f },
            new object[] { Constant.ANIMATION_ATTACK01, 1f, "Hit", 0.4f },
            new object[] { Constant.ANIMATION_MELEE_ATTACK, 1f, "Hit", 0.3f },
            new object[] { Constant.ANIMATION_ATTACKGround, 1f, "Hit", 0.4f },
            new object[] { Constant.ANIMATION_ATTACK_No_Target, 1f },
            new object[] { Constant.ANIMATION_GETHIT, 0.5f, "GetHit", 0.1f },
            new object[] { Constant.ANIMATION_BLOCK, 0.5f, "Block", 0.1f },
            new object[] { Constant.ANIMATION_DIE, 1.5f, "StartDie", 0.1f, "MidDie", 0.6f, "Die", 1.2f },
            new object[] { Constant.ANIMATION_BOOST, 1f },
            new object[] { Constant.ANIMATION_CROUCH, 0.5f },
            new object[] { Constant.ANIMATION_GETUP, 1f },
            new object[] { Constant.ANIMATION_JUMP, 0.5f },
            new object[] { Constant.ANIMATION_SUMMON, 1f },
            new object[] { Constant.ANIMATION_CLIMB, 1f },
            new object[] { Constant.ANIMATION_CLIMB_DOWN, 1f, "EndClimbingLadderBottom", 1f },
            new object[] { Constant.ANIMATION_CLIMB_OUT_GROUND, 1f, "StartIdle", 1f },
            new object[] { Constant.ANIMATION_CLIMB_OUT_GROUND1, 1f, "StartIdle", 1f },
            new object[] { Constant.ANIMATION_CLIMB_OUT_GROUND2, 1f, "StartIdle", 1f },
            new object[] { Constant.ANIMATION_CLIMB_OUT_GROUND3, 1f, "StartIdle", 1f },
            new object[] { Constant.ANIMATION_TAUNT1, 1f },
            new object[] { Constant.ANIMATION_TAUNT2, 1f },
            new object[] { Constant.ANIMATION_TAUNT3, 1f },
            new object[] { Constant.ANIMATION_CHEER1, 1f },
            new object[] { Constant.ANIMATION_CHEER2, 1f },
            new object[] { Constant.ANIMATION_CHEER3, 1f },
            new object[] { Constant.ANIMATION_DANCE, 1f },
            new object[] { Constant.ANIMATION_STAND_UP, 1f },
        };

        public static RuntimeAnimatorController Controller()
        {
            var controller = new RuntimeAnimatorController { name = "UnitController" };
            var clips = new AnimationClip[Clips.Length];
            for (int i = 0; i < Clips.Length; i++)
            {
                object[] c = Clips[i];
                clips[i] = new AnimationClip { name = (string)c[0], length = (float)c[1] };
                for (int e = 2; e < c.Length; e += 2)
                {
                    clips[i].AddEvent(new AnimationEvent { functionName = (string)c[e], time = (float)c[e + 1] });
                }
            }
            controller.animationClips = clips;
            return controller;
        }

        /// <summary>
        /// Stats here are the prefab's; each hero class sets its own by level when it starts.
        /// </summary>
        public static GameObject Hero<T>(string name, RuntimeAnimatorController controller, int hp) where T : Hero
        {
            var go = Unit<T>(name, Constant.PLAYER_TAG, controller);
            var hero = go.GetComponent<T>();
            hero.HeroName = name;
            hero.CurrentHitPoints = hp;
            hero.ActionPoints = 1;
            hero.MovementPoints = 4;
            hero.AttackRange = 2;
            hero.AttackFactor = 1;
            hero.attackType = AttackType.Brute;
            // The hero's sense of the enemies about him: coffins coming into it open.
            var detect = Make.Add<EnemyDetectTrigger>("EnemyDetect", go.transform).gameObject.AddComponent<SphereCollider>();
            detect.isTrigger = true;
            detect.radius = 4f;
            return go;
        }

        public static GameObject Enemy(string name, RuntimeAnimatorController controller, int hp, int attack, int range, int move, DarkEnergyLevel level)
        {
            var go = Unit<MyUnit>(name, Constant.ENEMY_TAG, controller);
            go.AddComponent<HumaoidEnemy>();
            var unit = go.GetComponent<MyUnit>();
            unit.CurrentHitPoints = hp;
            unit.AttackFactor = attack;
            unit.AttackRange = range;
            unit.MovementPoints = move;
            unit.ActionPoints = 1;
            unit.darkEnergyLevel = level;
            unit.attackType = range > 1 ? AttackType.Physical : AttackType.Melee;
            unit.UnitName = name;
            unit.AttackEffectPrefab = AttackEffect(name + "AttackEffect");
            return go;
        }

        /// <summary>
        /// A hostage: a unit of its own side that only walks after the heroes, cheers and is
        /// counted when saved; the game sets its reputation when it starts.
        /// </summary>
        public static GameObject Hostage(string name, RuntimeAnimatorController controller)
        {
            var go = Unit<MyUnit>(name, Constant.HOSTAGE_TAG, controller);
            go.AddComponent<Hostage>();
            var unit = go.GetComponent<MyUnit>();
            unit.CurrentHitPoints = 2;
            unit.MovementPoints = 3;
            unit.attackType = AttackType.Passive;
            unit.UnitName = name;
            return go;
        }

        /// <summary>
        /// A barrel a spell drops: a passive unit that its Destructible blows up. The kind added
        /// after (ExplosionBarrel, AcidBarrel...) decides what it spills when pushed or hit; its
        /// hit points outlast a blocked push, which would otherwise kill it as a bleeding unit.
        /// </summary>
        public static GameObject Barrel(string name, RuntimeAnimatorController controller)
        {
            var go = Unit<ExplosionUnit>(name, Constant.EXPLOSION_BARREL_TAG, controller);
            go.AddComponent<DestroyIt.Destructible>();
            var unit = go.GetComponent<MyUnit>();
            unit.CurrentHitPoints = 3;
            unit.attackType = AttackType.Passive;
            unit.UnitName = name;
            return go;
        }

        static GameObject Unit<T>(string name, string tag, RuntimeAnimatorController controller) where T : MyUnit
        {
            var go = Make.Prefab(name);
            go.tag = tag;
            var unit = go.AddComponent<T>();
            unit.MovementSpeed = 4f;
            go.AddComponent<Renderer>();
            var body = go.AddComponent<CapsuleCollider>();
            body.height = 3f;
            var model = Make.Go("Model", go.transform);
            model.AddComponent<Animator>().runtimeAnimatorController = controller;
            Make.Add<SkinnedMeshRenderer>("Body", model.transform);
            var events = model.AddComponent<AnimationEventHandler>();
            events.ProjectilePrefab = Projectile(name + "Projectile");
            events.MeleeProjectilePrefab = Projectile(name + "MeleeProjectile");
            events.SlashObj = Make.Add<ParticleSystem>("Slash", model.transform).gameObject;
            Make.Fill(events);
            go.AddComponent<UnitDescription>().Description = name;
            Make.Fill(unit);
            HpBar(unit);
            return go;
        }

        /// <summary>
        /// The unit's bar over its head: the HealthBar object holding the bar images that
        /// UpdateHpBar scales and the hit-point number.
        /// </summary>
        static void HpBar(MyUnit unit)
        {
            var bar = Make.Add<HealthBar>("HealthCanvas", unit.transform).transform;
            Make.Image(Constant.HEALTH_BAR_BG, bar);
            Make.Image(Constant.HEALTH_BAR, bar);
            unit.HpNumberTextObj.transform.SetParent(bar, false);
        }

        /// <summary>
        /// An enemy's blow on a cell of its attack line: a trap whose trigger hurts the unit on it.
        /// </summary>
        static GameObject AttackEffect(string name)
        {
            var go = Make.Effect(name);
            go.AddComponent<Trap>();
            return Make.Trigger(go);
        }

        /// <summary>
        /// A shot: its trigger reaches the defender's body when the tween brings it there, and
        /// no unit on a neighbouring cell (cells are CellSpacing apart).
        /// </summary>
        static GameObject Projectile(string name)
        {
            var go = Make.Prefab(name);
            var shot = go.AddComponent<MagicProjectileScript>();
            Make.Trigger(go).GetComponent<SphereCollider>().radius = 0.5f;
            Make.Fill(shot);
            return go;
        }
    }
}
