// Stand-in for the Unity player on the phone (not available here): launches scene 0, runs the
// frames and turns a player's typed commands into taps, keys and swipes; prints what the screen
// shows (the visible panels, their labels and buttons). The tests drive the game through it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Startup
{
    /// <summary>The game as a phone runs it: one per process (the engine stand-in is one world).</summary>
    public static class Host
    {
        static bool s_Booted;

        /// <summary>Game time run after each command so the game can react (tweens, loads).</summary>
        public static float SettleSeconds = 0.5f;

        /// <summary>Registers the scenes, launches scene 0 and runs frames until the main menu shows
        /// (and one frame more) or maxSeconds of game time have passed. Returns whether the main
        /// menu shows. A second call does not launch again.</summary>
        public static bool Boot(float maxSeconds = 120f)
        {
            if (!s_Booted)
            {
                s_Booted = true;
                Scenes.Register();
                Engine.LoadScene(0);
            }
            if (!Engine.RunUntil(MainMenuShown, maxSeconds)) return false;
            // A tap comes in a later frame than the one that showed the menu, after its Starts.
            Engine.Run(0f);
            return true;
        }

        /// <summary>True when the main menu panel is up and no loading screen covers it.</summary>
        public static bool MainMenuShown()
        {
            return Shown("MainMenuPanel") && !Shown("LoadingPanel");
        }

        /// <summary>True when an object carrying the game's panel (or component) of that class is
        /// active in the hierarchy.</summary>
        public static bool Shown(string componentType)
        {
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.GetComponents(typeof(Component)))
                    if (c != null && c.GetType().Name == componentType) return true;
            }
            return false;
        }

        /// <summary>Carries out one command line (click, type, key, home, swipe, wait, screen; quit and
        /// blank lines do nothing) and returns the screen text after it. A command that cannot be
        /// carried out returns a line starting with "error:" before the screen.</summary>
        public static string Run(string commandLine)
        {
            string error = Execute((commandLine ?? string.Empty).Trim());
            string screen = Screen();
            return error == null ? screen : "error: " + error + "\n" + screen;
        }

        static string Execute(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return null;
            string verb = line, rest = string.Empty;
            int space = line.IndexOf(' ');
            if (space > 0)
            {
                verb = line.Substring(0, space);
                rest = line.Substring(space + 1).Trim();
            }
            switch (verb.ToLowerInvariant())
            {
                case "click":
                {
                    GameObject go = Find(rest);
                    if (go == null) return "no active object " + rest;
                    UICamera.Tap(go);
                    Engine.Run(SettleSeconds);
                    return null;
                }
                case "type":
                {
                    // The path may hold spaces: the longest prefix that names an input wins.
                    string[] words = rest.Split(' ');
                    for (int n = words.Length - 1; n >= 1; n--)
                    {
                        string path = string.Join(" ", words, 0, n);
                        GameObject go = Find(path);
                        UIInput input = go == null ? null : (UIInput)go.GetComponent(typeof(UIInput));
                        if (input == null) continue;
                        input.value = string.Join(" ", words, n, words.Length - n);
                        Engine.Run(SettleSeconds);
                        return null;
                    }
                    return "no active input in " + rest;
                }
                case "key":
                {
                    KeyCode key;
                    if (!Enum.TryParse(rest, true, out key)) return "no key " + rest;
                    Engine.PressKey(key);
                    Engine.Run(SettleSeconds);
                    return null;
                }
                case "home":
                    Engine.LeaveAndReturn();
                    Engine.Run(SettleSeconds);
                    return null;
                case "swipe":
                {
                    float w = UnityEngine.Screen.width, h = UnityEngine.Screen.height;
                    Vector2 centre = new Vector2(w / 2f, h / 2f), delta;
                    switch (rest.ToLowerInvariant())
                    {
                        case "left": delta = new Vector2(-w / 4f, 0f); break;
                        case "right": delta = new Vector2(w / 4f, 0f); break;
                        case "up": delta = new Vector2(0f, h / 4f); break;
                        case "down": delta = new Vector2(0f, -h / 4f); break;
                        default: return "swipe left, right, up or down";
                    }
                    Engine.Swipe(centre - delta * 0.5f, centre + delta * 0.5f);
                    Engine.Run(SettleSeconds);
                    return null;
                }
                case "wait":
                {
                    float seconds;
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
                        return "wait takes seconds";
                    Engine.Run(seconds);
                    return null;
                }
                case "screen":
                case "quit":
                    return null;
                default:
                    return "unknown command " + verb + " (click, type, key, home, swipe, wait, screen, quit)";
            }
        }

        /// <summary>The path of an object from its root, names joined by '/'.</summary>
        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>The active object at that path: the full path from its root, or its end (the
        /// last names of the path, e.g. a unique name). When several match, the last made wins
        /// (the panel shown most recently).</summary>
        public static GameObject Find(string path)
        {
            path = (path ?? string.Empty).Trim().Trim('/');
            if (path.Length == 0) return null;
            GameObject exact = null, suffix = null;
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                string p = PathOf(go);
                if (p == path) exact = go;
                else if (p.EndsWith("/" + path, StringComparison.Ordinal)) suffix = go;
            }
            return exact ?? suffix;
        }

        /// <summary>The text of the active label at that path (as Find), or null.</summary>
        public static string Text(string path)
        {
            GameObject go = Find(path);
            UILabel label = go == null ? null : (UILabel)go.GetComponent(typeof(UILabel));
            return label == null ? null : label.text;
        }

        /// <summary>What the screen shows: each visible panel (an object with one of the game's
        /// panels, or an NGUI panel outside them), then indented its visible labels (name: text), its
        /// inputs (path: text) and its buttons' paths in brackets.</summary>
        public static string Screen()
        {
            List<GameObject> panels = new List<GameObject>();
            Dictionary<GameObject, List<string>> lines = new Dictionary<GameObject, List<string>>();
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                GameObject panel = PanelOf(go);
                if (panel == null) continue;
                if (panel == go && !lines.ContainsKey(go))
                {
                    panels.Add(go);
                    lines[go] = new List<string>();
                }
                List<string> list;
                if (!lines.TryGetValue(panel, out list))
                {
                    panels.Add(panel);
                    lines[panel] = list = new List<string>();
                }
                UILabel label = (UILabel)go.GetComponent(typeof(UILabel));
                if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
                    list.Add("  " + go.name + ": " + label.text.Replace("\n", " / "));
                UIInput input = (UIInput)go.GetComponent(typeof(UIInput));
                if (input != null) list.Add("  input " + PathOf(go) + ": " + input.value);
                else if (IsTapTarget(go)) list.Add("  [" + PathOf(go) + "]");
            }
            StringBuilder sb = new StringBuilder();
            foreach (GameObject panel in panels)
            {
                sb.Append(PathOf(panel)).Append('\n');
                foreach (string l in lines[panel]) sb.Append(l).Append('\n');
            }
            if (sb.Length == 0) sb.Append("(nothing shown)\n");
            return sb.ToString();
        }

        // The nearest object at or above go that is a panel: one of the game's panels (PanelBase),
        // or a UIPanel with none above it.
        static GameObject PanelOf(GameObject go)
        {
            GameObject uiPanel = null;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (IsGamePanel(t.gameObject)) return t.gameObject;
                if (t.GetComponent(typeof(UIPanel)) != null) uiPanel = t.gameObject;
            }
            return uiPanel;
        }

        static bool IsGamePanel(GameObject go)
        {
            foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
            {
                if (c == null) continue;
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == "PanelBase") return true;
            }
            return false;
        }

        // What a tap reaches: a button, a toggle, an editor-set tap binding, an event trigger or
        // listener, or a collider whose scripts take OnClick.
        static bool IsTapTarget(GameObject go)
        {
            bool collider = go.GetComponent(typeof(Collider)) != null;
            foreach (Component c in go.GetComponents(typeof(Component)))
            {
                if (c == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.enabled) continue;
                string n = c.GetType().Name;
                if (n == "UIButton" || n == "UIToggle" || n == "ViewTap" || n == "UIEventTrigger") return true;
                if (collider && (n == "UIEventListener" || c.GetType().GetMethod("OnClick",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null))
                    return true;
            }
            return false;
        }
    }
}
