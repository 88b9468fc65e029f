/*
 * Plays the game from typed commands. Main resets EngineLoop with a data folder, registers the
 * scenes, loads the main menu, then reads one command per line until input ends, quit or exit is
 * typed, or Application.QuitRequested is set. Run dispatches each command. Click, hover, drag and
 * set first resolve their objects with Find, then act inside a frame through InFrame, and are
 * followed by SettleFrames frames. Click, Hover, Drag, Set and Key imitate what mouse, UI events,
 * inventory and keyboard would do, while List and its helpers print what can be acted on. The
 * static hovered field carries the pointer's object across commands, so Hover can pair exits with
 * enters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start: what the player does when the built game starts. It loads scene 0 and runs the
    /// frames, taking the player's mouse and keyboard as typed commands on standard input.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Frames that pass after each command, so the game reacts before the next one.
        /// </summary>
        const int SettleFrames = 5;

        /// <summary>
        /// Printed once the game is ready and again after any unknown command.
        /// </summary>
        const string Commands = "Commands: click <name|path>, hover <name|path>, drag <item|cell> <cell>, set <name|path> <value>, key <KeyCode>, frames <n>, list [filter], quit";

        /// <summary>
        /// The object the last hover or 3D click moved the pointer onto. It persists across
        /// commands.
        /// </summary>
        static GameObject hovered;

        public static int Main(string[] args)
        {
            // The folder follows "--data". For {"--data", "/tmp/x"} it is "/tmp/x". For {"--data"}
            // alone, data is 0 and 1 < 1 fails, so the .hexgame folder under the user profile is
            // used.
            int data = Array.IndexOf(args, "--data");
            string folder = data >= 0 && data + 1 < args.Length ? args[data + 1]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hexgame");
            EngineLoop.Reset(folder);
            // The pointer starts in the middle of the screen, away from the edges that pan the camera.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            // Scenes are registered before the main menu load. The settle frames then let the load
            // run before "Ready" is printed.
            Scenes.RegisterAll();
            SceneManager.LoadScene(Scenes.MainMenu);
            EngineLoop.RunFrames(SettleFrames);
            Console.WriteLine("Ready. " + Commands);
            string line;
            // ReadLine returns null at the end of input, which ends the loop like quit does.
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped, so a command script can carry
                // notes.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                int space = line.IndexOf(' ');
                // Only the command word is lowercased. For "CLICK  HudCanvas/NextTurn", command is
                // "click" and arg keeps its case as "HudCanvas/NextTurn".
                string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
                string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
                if (command == "quit" || command == "exit")
                {
                    break;
                }
                try
                {
                    Run(command, arg);
                }
                catch (Exception e)
                {
                    // Errors thrown through reflection are unwrapped to their inner exception.
                    // Logging it keeps the loop reading the next command.
                    Debug.LogError((e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).ToString());
                }
            }
            return 0;
        }

        static void Run(string command, string arg)
        {
            switch (command)
            {
                case "click":
                case "hover":
                    // Find already prints why nothing matched, so this return adds nothing.
                    var target = Find(arg);
                    if (target == null)
                    {
                        return;
                    }
                    InFrame(() =>
                    {
                        if (command == "click")
                        {
                            Click(target);
                        }
                        else
                        {
                            Hover(target);
                        }
                    });
                    break;
                case "drag":
                case "set":
                    // Arguments split on any whitespace, and exactly two are required. "set
                    // Quality Very Low" gives three parts and prints the usage, while "set Quality
                    // 1" works.
                    string[] args = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    var first = args.Length == 2 ? Find(args[0]) : null;
                    if (first == null)
                    {
                        // With two arguments, a failed Find has already printed its message, so
                        // usage is not shown again.
                        if (args.Length != 2)
                        {
                            Console.WriteLine("Usage: drag <item|cell> <cell>, set <name|path> <value>");
                        }
                        return;
                    }
                    // For set, the second argument is the value, not an object to find.
                    var cellTo = command == "drag" ? Find(args[1]) : null;
                    if (command == "drag" && cellTo == null)
                    {
                        return;
                    }
                    InFrame(() =>
                    {
                        if (command == "drag")
                        {
                            Drag(first, cellTo);
                        }
                        else
                        {
                            Set(first, args[1]);
                        }
                    });
                    break;
                case "key":
                    Key(arg);
                    return;
                case "frames":
                    int n;
                    // A missing, non-numeric or non-positive count runs one frame. "frames 0" runs
                    // 1.
                    EngineLoop.RunFrames(int.TryParse(arg, out n) && n > 0 ? n : 1);
                    return;
                case "list":
                    List(arg);
                    return;
                default:
                    Console.WriteLine("Unknown command. " + Commands);
                    return;
            }
            // Reached only by click, hover, drag and set whose objects were found. Key runs its
            // own settle frames, and frames and list skip them.
            EngineLoop.RunFrames(SettleFrames);
        }

        /// <summary>
        /// Runs the player's action inside the next frame, as Unity delivers input, so what it
        /// starts (a scene load, say) happens when it would in the game. Errors are logged.
        /// </summary>
        public static void InFrame(Action action)
        {
            // The handler is declared first so the lambda can unsubscribe itself. It removes
            // itself before calling the action, so it runs once even if the action throws.
            Action once = null;
            once = () =>
            {
                EngineLoop.PluginUpdate -= once;
                action();
            };
            EngineLoop.PluginUpdate += once;
            // The single frame is what raises PluginUpdate and so runs the action.
            EngineLoop.RunFrames(1);
        }

        /// <summary>
        /// The active object with this name, or whose path ends with it ("HudCanvas/ControlPanel/NextTurn");
        /// among several, one that takes clicks.
        /// </summary>
        static GameObject Find(string nameOrPath)
        {
            // An object matches by exact name, by full path, or by a path ending in "/" plus the
            // argument. Sorting puts objects that take clicks first, and ties keep their found
            // order.
            var found = UnityEngine.Object.FindObjectsOfType<GameObject>()
                .Where(g => g.name == nameOrPath || PathOf(g) == nameOrPath || PathOf(g).EndsWith("/" + nameOrPath))
                .OrderByDescending(g => Clickable(g) ? 1 : 0).ToList();
            if (found.Count == 0)
            {
                // The fallback ignores case and strips "(Clone)", so "villager" finds
                // "Villager(Clone)".
                found = UnityEngine.Object.FindObjectsOfType<GameObject>()
                    .Where(g => string.Equals(g.name, nameOrPath, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(g.name.Replace("(Clone)", ""), nameOrPath, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            if (found.Count == 0)
            {
                Console.WriteLine("No active object named '" + nameOrPath + "' (try: list)");
                return null;
            }
            // Ambiguity is reported only when the first two are equally clickable. A clickable
            // match beating a non-clickable one is taken silently.
            if (found.Count > 1 && Clickable(found[1]) == Clickable(found[0]))
            {
                Console.WriteLine(found.Count + " objects match '" + nameOrPath + "', using " + PathOf(found[0]));
            }
            return found[0];
        }

        /// <summary>
        /// Climbs parents to the root and joins the names with "/".
        /// </summary>
        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (var t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        /// <summary>
        /// The pointer moves onto the object: the last one gets its exit, this one its enter.
        /// </summary>
        static void Hover(GameObject go)
        {
            // Hovering the same object again sends only OnMouseOver, with no new enter.
            if (hovered == go)
            {
                Send(go, "OnMouseOver");
                return;
            }
            if (hovered != null)
            {
                Send(hovered, "OnMouseExit");
                foreach (var handler in hovered.GetComponents<IPointerExitHandler>())
                {
                    handler.OnPointerExit(Pointer());
                }
            }
            hovered = go;
            Send(go, "OnMouseEnter");
            Send(go, "OnMouseOver");
            foreach (var handler in go.GetComponents<IPointerEnterHandler>())
            {
                handler.OnPointerEnter(Pointer());
            }
        }

        /// <summary>
        /// A UI button runs its onClick, other UI its pointer-click handlers, and a 3D object gets
        /// the mouse messages Unity sends to the collider under the pointer.
        /// </summary>
        static void Click(GameObject go)
        {
            // A Button wins over other handlers. A non-interactable one only prints, and its
            // onClick is not invoked.
            var button = go.GetComponent<Button>();
            if (button != null)
            {
                if (!button.interactable)
                {
                    Console.WriteLine(go.name + " is not interactable");
                    return;
                }
                button.onClick.Invoke();
                return;
            }
            var handlers = go.GetComponents<IPointerClickHandler>();
            if (handlers.Length > 0)
            {
                foreach (var handler in handlers)
                {
                    handler.OnPointerClick(Pointer());
                }
                return;
            }
            // With no UI handler, hovering first makes enter and over arrive before down, up and
            // up-as-button, as for a real click.
            Hover(go);
            Send(go, "OnMouseDown");
            Send(go, "OnMouseUp");
            Send(go, "OnMouseUpAsButton");
        }

        static void Send(GameObject go, string message)
        {
            // DontRequireReceiver lets objects without the method ignore the message.
            go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        static PointerEventData Pointer()
        {
            // Each event gets a fresh PointerEventData on EventSystem.current, with no position
            // set.
            return new PointerEventData(EventSystem.current);
        }

        /// <summary>
        /// The drag-and-drop inventory: an item (or the cell holding it) is dropped on a cell.
        /// </summary>
        static void Drag(GameObject from, GameObject to)
        {
            var fromCell = from.GetComponent<StackCell>();
            // The source may be a StackCell, whose item is taken, or the StackItem itself.
            var item = fromCell != null ? fromCell.GetStackItem() : from.GetComponent<StackItem>();
            var cell = to.GetComponent<StackCell>();
            if (item == null || cell == null)
            {
                Console.WriteLine(item == null ? from.name + " holds no item" : to.name + " is no inventory cell");
                return;
            }
            // DropItem returning false leaves the inventory as it was and prints why.
            if (!cell.DropItem(item))
            {
                Console.WriteLine(item.name + " can't be dropped on " + to.name);
            }
        }

        /// <summary>
        /// The player moves a slider, picks a dropdown entry (its index or its text) or flips a
        /// toggle; each raises its onValueChanged.
        /// </summary>
        static void Set(GameObject go, string value)
        {
            float number;
            bool on;
            var slider = go.GetComponent<Slider>();
            var dropdown = go.GetComponent<Dropdown>();
            var toggle = go.GetComponent<Toggle>();
            // The slider branch needs an invariant float such as "0.5". If parsing fails with no
            // dropdown or toggle, the last branch reports a bad value.
            if (slider != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                slider.value = number;
            }
            else if (dropdown != null)
            {
                // Entry text is matched first, ignoring case, then a plain index. "high" picks 3,
                // and "2" matches no text so it parses as 2.
                int index = dropdown.options.FindIndex(o => string.Equals(o.text, value, StringComparison.OrdinalIgnoreCase));
                if (index < 0 && !int.TryParse(value, out index))
                {
                    Console.WriteLine("No entry '" + value + "' in " + go.name + " (" + Values(go) + ")");
                    return;
                }
                dropdown.value = index;
            }
            else if (toggle != null && (bool.TryParse(value, out on) || (on = value == "on") || value == "off"))
            {
                toggle.isOn = on;
            }
            else
            {
                Console.WriteLine(slider != null || toggle != null ? "Bad value '" + value + "' for " + go.name
                    : go.name + " is no slider, dropdown or toggle");
            }
        }

        /// <summary>
        /// A key (or Mouse0..Mouse2) is held for one frame and released on the next.
        /// </summary>
        static void Key(string name)
        {
            KeyCode key;
            // Key names are parsed ignoring case, so "escape" works.
            if (!Enum.TryParse(name, true, out key))
            {
                Console.WriteLine("Unknown key '" + name + "' (a Unity KeyCode, e.g. Tab, Escape, Alpha1, Mouse1)");
                return;
            }
            // Mouse0 to Mouse2 give 0 to 2 and press a mouse button. Any other KeyCode, Mouse3
            // included, goes through SetKey.
            int mouse = key - KeyCode.Mouse0;
            if (mouse >= 0 && mouse <= 2)
            {
                // The button is down for exactly one frame, then released before the settle
                // frames.
                Input.SetMouseButton(mouse, true);
                EngineLoop.RunFrames(1);
                Input.SetMouseButton(mouse, false);
            }
            else
            {
                Input.SetKey(key, true);
                EngineLoop.RunFrames(1);
                Input.SetKey(key, false);
            }
            EngineLoop.RunFrames(SettleFrames);
        }

        static bool Clickable(GameObject go)
        {
            // An object counts as clickable if it has a pointer-click handler or any MonoBehaviour
            // with an instance OnMouseDown method, public or not.
            return go.GetComponent<IPointerClickHandler>() != null
                || go.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
        }

        /// <summary>
        /// What is on screen: buttons, units with their state, other objects that take clicks,
        /// sliders, dropdowns and toggles with their values, the texts shown (a button's own
        /// label aside) and the items in each bag or shelf. Cells are listed only when the filter
        /// asks for them.
        /// </summary>
        static void List(string filter)
        {
            Console.WriteLine("Scene " + SceneManager.GetActiveScene().buildIndex + ": " + SceneManager.GetActiveScene().name);
            int cells = 0;
            foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                string path = PathOf(go);
                // The filter is a case-insensitive substring of the path.
                if (filter.Length > 0 && path.IndexOf(filter, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                var cell = go.GetComponent<Cell>();
                // With no filter, cells are only counted. With a filter that matches them, they
                // are described below.
                if (cell != null && filter.Length == 0)
                {
                    cells++;
                    continue;
                }
                if (Clickable(go))
                {
                    Console.WriteLine("  " + Describe(go, path, cell));
                }
                string values = Values(go);
                if (values != null)
                {
                    // Values is non-null only for a Slider, Dropdown or Toggle, all of them
                    // Selectables, so the lookup finds the type shown, e.g. "[slider]".
                    Console.WriteLine("  [" + go.GetComponent<Selectable>().GetType().Name.ToLowerInvariant() + "] " + path + " " + values);
                }
                string text = Shown(go);
                // Text whose parent is a Button is left out, since the button line already names
                // it. Newlines print as " / ".
                if (!string.IsNullOrEmpty(text) && (go.transform.parent == null || go.transform.parent.GetComponent<Button>() == null))
                {
                    Console.WriteLine("  [text] " + path + ": " + text.Replace("\n", " / "));
                }
                var group = go.GetComponent<StackGroup>();
                if (group != null)
                {
                    // Inactive cells are included too. An empty one shows "-".
                    var held = group.GetComponentsInChildren<StackCell>(true)
                        .Select(c => c.name + " " + (c.GetStackItem() != null ? c.GetStackItem().name.Replace("(Clone)", "") : "-"));
                    Console.WriteLine("  [bag] " + path + ": " + string.Join(", ", held));
                }
            }
            if (cells > 0)
            {
                Console.WriteLine("  and " + cells + " cells (list Cell shows them)");
            }
        }

        static string Shown(GameObject go)
        {
            var tmp = go.GetComponent<TMPro.TMP_Text>();
            var text = go.GetComponent<Text>();
            // TextMeshPro text wins when non-empty. Otherwise a uGUI Text gives its text, possibly
            // empty, and an object with neither gives null.
            return tmp != null && !string.IsNullOrEmpty(tmp.text) ? tmp.text : text != null ? text.text : null;
        }

        /// <summary>
        /// What a slider, dropdown or toggle is set to, for the set command; null for other objects.
        /// </summary>
        static string Values(GameObject go)
        {
            var slider = go.GetComponent<Slider>();
            var dropdown = go.GetComponent<Dropdown>();
            var toggle = go.GetComponent<Toggle>();
            if (slider != null)
            {
                return "value " + slider.value.ToString(CultureInfo.InvariantCulture);
            }
            if (dropdown != null)
            {
                // The quality dropdown built in the menu prints as "entries 0 Very Low, 1 Low, … 5
                // Ultra, picked 5".
                return "entries " + string.Join(", ", dropdown.options.Select((o, i) => i + " " + o.text)) + ", picked " + dropdown.value;
            }
            return toggle != null ? (toggle.isOn ? "on" : "off") : null;
        }

        static string Describe(GameObject go, string path, Cell cell)
        {
            // The checks run button first, then unit, then cell, so a button with a Unit is listed
            // as a button.
            var button = go.GetComponent<Button>();
            if (button != null)
            {
                return "[button] " + path + (button.interactable ? "" : " (not interactable)");
            }
            var unit = go.GetComponent<Unit>();
            if (unit != null)
            {
                return "[unit] " + go.name + " player " + unit.PlayerNumber + " hp " + unit.CurrentHitPoints + "/" + unit.TotalHitPoints
                    + " ap " + unit.ActionPoints + " mp " + unit.MovementPoints + " at " + (unit.Cell != null ? unit.Cell.name : "-")
                    + " " + (unit.UnitState != null ? unit.UnitState.GetType().Name : "");
            }
            if (cell != null)
            {
                // The first visible non-white Image color marks the cell. When none is found,
                // FirstOrDefault gives a color with alpha 0, so no mark is printed.
                var mark = go.GetComponentsInChildren<Image>().Select(i => i.color).FirstOrDefault(c => c.a > 0f && c != Color.white);
                return "[cell] " + go.name + (cell.UnitOnCell != null ? " holds " + cell.UnitOnCell.name : "")
                    + (mark.a > 0f ? " marked " + mark : "");
            }
            return "[click] " + path;
        }
    }
}
