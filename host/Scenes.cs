using System;
using System.Collections.Generic;
using System.Reflection;
using ELVABEX;
using Pixelplacement;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The build's scene list, as the player's build settings held it. LevelSelectionManager sorts the
    /// levels by name: "Level0N" gives the stage, then minor, elite, treasure, boss (a mini-boss) or
    /// final_boss; rest and store levels carry no stage. Each stage has one level of each fighting
    /// kind, so the stage rule always finds one when it moves on to the next stage.
    /// </summary>
    public static class Scenes
    {
        const string Folder = "Assets/Scenes/";
        public const int MainMenu = 0;
        public const int LevelSelection = 1;

        public static void RegisterAll()
        {
            SceneManager.ClearScenes();
            SceneManager.RegisterScene(Folder + "MainMenu.unity", MenuScenes.BuildMainMenu);
            SceneManager.RegisterScene(Folder + "LevelSelection.unity", MenuScenes.BuildLevelSelection);
            for (int stage = 1; stage <= 5; stage++)
            {
                foreach (string kind in new[] { "Minor", "Elite", "Treasure", "Boss" })
                {
                    SceneManager.RegisterScene(Folder + "Level0" + stage + "_" + kind + ".unity", BattleScene.Build);
                }
            }
            SceneManager.RegisterScene(Folder + "Level05_Final_Boss.unity", BattleScene.Build);
            SceneManager.RegisterScene(Folder + "Rest.unity", MenuScenes.BuildRest);
            SceneManager.RegisterScene(Folder + "Store.unity", MenuScenes.BuildStore);
        }
    }

    /// <summary>
    /// What a scene file holds, made in code: objects, components and the references between them.
    /// </summary>
    internal static class Make
    {
        static Transform prefabs;

        public static GameObject Go(string name, Transform parent = null, string tag = null)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (tag != null)
            {
                go.tag = tag;
            }
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, string tag = null) where T : Component
        {
            return Go(name, parent, tag).AddComponent<T>();
        }

        /// <summary>
        /// The scene's prefabs: an inactive holder that Instantiate clones from. Its objects are
        /// marked as assets, not scene objects.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            if (prefabs == null)
            {
                prefabs = Go("Prefabs").transform;
                prefabs.gameObject.SetActive(false);
                prefabs.gameObject.hideFlags = HideFlags.HideInHierarchy;
            }
            var go = Go(name, prefabs);
            go.hideFlags = HideFlags.HideInHierarchy;
            return go;
        }

        /// <summary>
        /// A piece of art that the code only instantiates, places and destroys after its particle time.
        /// </summary>
        public static GameObject Effect(string name)
        {
            var go = Prefab(name);
            go.AddComponent<ParticleSystem>();
            return go;
        }

        public static TMP_Text Label(string name, Transform parent, string text = "")
        {
            var label = Add<TextMeshProUGUI>(name, parent);
            label.text = text;
            return label;
        }

        public static Image Image(string name, Transform parent)
        {
            return Add<Image>(name, parent);
        }

        /// <summary>
        /// A UI button with its label, clicking through to the handlers as the scene wired them.
        /// </summary>
        public static Button Button(string name, Transform parent, params UnityAction[] onClick)
        {
            var button = Add<Button>(name, parent);
            button.gameObject.AddComponent<Image>();
            Label("Text", button.transform, name);
            foreach (var call in onClick)
            {
                button.onClick.AddListener(call);
            }
            return button;
        }

        public static DisplayObject Canvas(string name, Transform parent)
        {
            return Add<DisplayObject>(name, parent);
        }

        /// <summary>
        /// The managers every scene holds: loader, sound, build flags, event system and cameras.
        /// </summary>
        public static void Common(bool battle)
        {
            prefabs = null;
            items = null;
            var loader = Add<LooaderManager>("LoadingManager");
            loader.gameObject.AddComponent<LO_LoadScene>();
            loader.gameObject.AddComponent<LO_SelectStyle>();
            SceneHelpers.Loading(loader);
            HudParts.Sound(Add<SoundManager>("SoundManager"));
            Add<TestManager>("TestManager");
            Add<EventSystem>("EventSystem");
            var mainCamera = Add<Camera>("Main Camera", null, "MainCamera");
            mainCamera.orthographicSize = 10f;
            mainCamera.transform.position = new Vector3(8f, 20f, -8f);
            mainCamera.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
            var uiCamera = Add<Camera>("UICamera", null, "UICamera");
            uiCamera.gameObject.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
            var light = Add<Light>("Directional Light", Go("Lights").transform);
            light.type = LightType.Directional;
            if (battle)
            {
                mainCamera.gameObject.AddComponent<RTSCamera>();
                mainCamera.gameObject.AddComponent<SmoothFollow>();
            }
        }

        /// <summary>
        /// Fills the slots a scene would have set and the code would otherwise find empty: art
        /// prefabs and effects, texts, images, buttons and sub-canvases, each a blank object
        /// named after its field. Slots hidden from the inspector stay as they are.
        /// </summary>
        public static void Fill(Component c)
        {
            for (var type = c.GetType(); type != null && type.Assembly != typeof(Component).Assembly; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<HideInInspector>() != null
                        || !ReferenceEquals(f.GetValue(c), null))
                    {
                        continue;
                    }
                    object value = null;
                    string n = f.Name;
                    Transform parent = c.transform;
                    if (f.FieldType == typeof(GameObject))
                    {
                        if (IsArt(n))
                        {
                            value = Effect(n);
                        }
                        else if (n.Contains("Text") || n.Contains("Txt"))
                        {
                            var text = Label(n, parent);
                            text.gameObject.AddComponent<ScoreCounter>();
                            text.gameObject.AddComponent<Text>();
                            value = text.gameObject;
                        }
                        else if (n.Contains("Button"))
                        {
                            value = Add<Button>(n, parent).gameObject;
                        }
                        else
                        {
                            var go = Image(n, parent).gameObject;
                            go.AddComponent<Animation>();
                            if (n.Contains("Bar"))
                            {
                                go.AddComponent<ExpBarCounter>();
                            }
                            value = go;
                        }
                    }
                    else if (typeof(TMP_Text).IsAssignableFrom(f.FieldType))
                    {
                        value = f.FieldType == typeof(TextMeshPro) ? Add<TextMeshPro>(n, parent) : Label(n, parent);
                    }
                    else if (f.FieldType == typeof(Image))
                    {
                        var image = Image(n, parent);
                        image.gameObject.AddComponent<Animation>();
                        if (n.Contains("Buff"))
                        {
                            var buff = image.gameObject.AddComponent<BuffDisplay>();
                            buff.BuffNum = Label("BuffNum", image.transform);
                        }
                        value = image;
                    }
                    else if (f.FieldType == typeof(Text) || f.FieldType == typeof(Button) || f.FieldType == typeof(DisplayObject))
                    {
                        value = Go(n, parent).AddComponent(f.FieldType);
                    }
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
            }
        }

        static bool IsArt(string name)
        {
            return name.Contains("Prefab") || name.Contains("Effect") || name.Contains("Particle") || name.StartsWith("Fx_") || name.StartsWith("Magic_") || name.Contains("Avatar");
        }

        /// <summary>
        /// What GuiController places on cells, with the game's scripts that its art carried.
        /// </summary>
        static readonly object[][] Placed =
        {
            new object[] { "OilOnGroundPrefab", typeof(OilGround) },
            new object[] { "BloodOnGroundPrefab", typeof(BloodGround) },
            new object[] { "AcidOnGroundPrefab", typeof(AcidGround) },
            new object[] { "LightningOnGroundPrefab", typeof(LightningGround) },
            new object[] { "LightOnGroundPrefab", typeof(HealthUpGround) },
            new object[] { "NatureOnGroundPrefab", typeof(DefenceUpGround) },
            new object[] { "SmokeOnGroundPrefab", typeof(SmokeGround) },
            new object[] { "StoneSpikeOnGroundPrefab", typeof(GroundEffect) },
            new object[] { "SwampOnGroundPrefab", typeof(SwampGround) },
            new object[] { "GrassOnGroundPrefab", typeof(GrassOnGround) },
            new object[] { "SpearOnGroundPrefab", typeof(GroundEffect) },
            new object[] { "GraveOnGroundPrefab", typeof(GroundEffect) },
            new object[] { "BoneOnGroundPrefab", typeof(GroundEffect) },
            new object[] { "WaterOnGroundPrefab", typeof(GroundEffect), typeof(Wet) },
            new object[] { "IceOnGroundPrefab", typeof(IceGround) },
            new object[] { "BurnFirePrefab", typeof(FireAfterExplosion) },
            new object[] { "ExplosiveTrapPrefab", typeof(Trap) },
            new object[] { "SawTrapPrefab", typeof(Trap), typeof(SawRotate) },
            new object[] { "SpearTrapPrefab", typeof(Trap), typeof(TrapAnimationTrigger) },
            new object[] { "GrinderTrapPrefab", typeof(Trap), typeof(GrinderRotate) },
            new object[] { "BladeTrapPrefab", typeof(Trap) },
            new object[] { "CutterTrapPrefab", typeof(Trap) },
            new object[] { "ExplosionBarrelPrefab", typeof(ExplosionBarrel), typeof(TrapBomb) },
            new object[] { "OilBarrelPrefab", typeof(OilBarrel) },
            new object[] { "WaterBarrelPrefab", typeof(WaterBarrel) },
            new object[] { "AcidBarrelPrefab", typeof(AcidBarrel) },
            new object[] { "SlimePrefab" },
            new object[] { "GolemBossPrefab" },
        };

        /// <summary>
        /// Barrels, the split slime and the reborn golem are units; ground effects, fire and traps
        /// are effects with a trigger that the units entering them reach. A hero's trap hurts
        /// enemies only.
        /// </summary>
        static GameObject Place(string name)
        {
            var scripts = Array.Find(Placed, p => (string)p[0] == name);
            if (scripts == null)
            {
                return null;
            }
            GameObject go;
            if (name.Contains("Barrel"))
            {
                go = Units.Barrel(name.Replace("Prefab", ""), Units.Controller());
            }
            else if (name == "SlimePrefab" || name == "GolemBossPrefab")
            {
                go = Enemies.Prefab(name.Replace("Prefab", ""), Units.Controller());
            }
            else
            {
                go = Trigger(Effect(name));
            }
            for (int i = 1; i < scripts.Length; i++)
            {
                Fill(go.AddComponent((Type)scripts[i]));
            }
            var trap = go.GetComponent<Trap>();
            if (trap != null)
            {
                trap.HitDamage = 2;
                trap.TrapDamageScope = TrapDamageScope.Enemy;
            }
            if (name == "OilOnGroundPrefab")
            {
                go.tag = "Oil";
            }
            return go;
        }

        /// <summary>
        /// An object that the units entering it reach: a trigger on a kinematic body.
        /// </summary>
        public static GameObject Trigger(GameObject go)
        {
            go.AddComponent<SphereCollider>().isTrigger = true;
            go.AddComponent<Rigidbody>().isKinematic = true;
            return go;
        }

        /// <summary>
        /// The effects GuiController shows, shared between the scene's canvas and its prefab:
        /// particle placeholders (the attack-order numbers too), and what it places on cells.
        /// </summary>
        public static void Effects(GuiController gui, Dictionary<string, GameObject> made)
        {
            foreach (var f in typeof(GuiController).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                string n = f.Name;
                if (f.FieldType != typeof(GameObject) || !(IsArt(n) || n.StartsWith("Num") || n == "FireEnchant"))
                {
                    continue;
                }
                GameObject effect;
                if (!made.TryGetValue(n, out effect))
                {
                    effect = Place(n) ?? Effect(n);
                    var line = n.Contains("Bezier") ? Add<LineRenderer>("Line", effect.transform) : null;
                    if (n == "BezierLinePrefab")
                    {
                        effect.AddComponent<BezierCurve3PointLineRenderer>().lineRenderer = line;
                    }
                    else if (line != null)
                    {
                        effect.AddComponent<BezierCurveMultiplePointLineRenderer>().lineRenderer = line;
                    }
                    if (n == "FloatingTextPrefab")
                    {
                        Add<TextMeshPro>("Text", effect.transform);
                        effect.AddComponent<FloatingText>();
                    }
                    made[n] = effect;
                }
                f.SetValue(gui, effect);
            }
        }

        /// <summary>
        /// A persistent listener: target and method name live on a component of the button, so a
        /// copy of the canvas calls the copy's handler (a string parameter takes the argument,
        /// others their defaults).
        /// </summary>
        public static UnityAction Call(Component target, string method, string argument = null)
        {
            var call = target.gameObject.AddComponent<PersistentCall>();
            call.Target = target;
            call.Method = method;
            call.Argument = argument;
            return call.Invoke;
        }

        public static void Cells(Transform group, string prefix, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Add<StackCell>(prefix + i, group).gameObject.AddComponent<DadCell>();
            }
        }

        static List<StackItem> items;

        /// <summary>
        /// The items a run can carry: one for each spell and trap (MagicEnum) and each relic
        /// (RelicEnum) that the heroes get from their equipment, named "Magic_..." and "Relic_...";
        /// the potion relic carries the name the game looks it up by.
        /// </summary>
        public static List<StackItem> ItemPrefabs()
        {
            if (items == null)
            {
                items = new List<StackItem>();
                foreach (MagicEnum magic in Enum.GetValues(typeof(MagicEnum)))
                {
                    if (magic != MagicEnum.DEFAULT)
                    {
                        Item("Magic_" + magic, magic, RelicEnum.None);
                    }
                }
                foreach (RelicEnum relic in Enum.GetValues(typeof(RelicEnum)))
                {
                    if (relic != RelicEnum.None)
                    {
                        Item(relic == RelicEnum.Potion ? Constant.POTION_NAME : "Relic_" + relic, MagicEnum.DEFAULT, relic);
                    }
                }
            }
            return items;
        }

        static void Item(string name, MagicEnum magic, RelicEnum relic)
        {
            var go = Prefab(name);
            go.AddComponent<Image>();
            var equipment = go.AddComponent<DummyEquipment>();
            equipment.magic1 = magic;
            equipment.relic1 = relic;
            go.AddComponent<PriceItem>().priceObject = Label("Price", go.transform, "10").gameObject;
            items.Add(go.AddComponent<StackItem>());
        }
    }

    /// <summary>
    /// A button's call as the scene stores it: the target component and the method's name.
    /// </summary>
    public class PersistentCall : MonoBehaviour
    {
        public Component Target;
        public string Method;
        public string Argument;

        public void Invoke()
        {
            var method = Target.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.Public);
            var parameters = method.GetParameters();
            var args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                args[i] = Argument != null && parameters[i].ParameterType == typeof(string) ? Argument : parameters[i].DefaultValue;
            }
            method.Invoke(Target, args);
        }
    }

    /// <summary>
    /// The scene's event trigger: the pointer entering and leaving the object runs the calls it holds.
    /// </summary>
    public class PointerCalls : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public UnityEvent Enter = new UnityEvent();
        public UnityEvent Exit = new UnityEvent();

        public void OnPointerEnter(PointerEventData eventData)
        {
            Enter.Invoke();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Exit.Invoke();
        }
    }
}
