// Host example: plays the engine's part for the game. It makes the scene's root objects, runs frames with game time,
// passes the player's taps as typed lines and shows the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Proj_CarFactory;
using UnityEngine;
using UnityEngine.UI;

namespace CarFactory.Host
{
    /// <summary>
    /// Every command advances game time through EngineLoop with the same fixed frame step, so a
    /// script of commands plays the same way each run; Start must run before Execute.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Frame step given to every EngineLoop.Run and Step call.
        /// </summary>
        const float FrameTime = 1f / 60;

        public static int Main(string[] args)
        {
            // A file named by the first argument replays a script; otherwise commands come from
            // the console.
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            Start();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string result = Execute(line);
                // Null means Execute has already run Quit for the "quit" command, so Main returns
                // without quitting twice.
                if (result == null)
                {
                    return 0;
                }
                // Blank lines, comments and actions that succeed return "" and print nothing.
                if (result.Length > 0)
                {
                    Console.WriteLine(result);
                }
            }
            // Running out of input leaves the game the same way "quit" does.
            Quit();
            return 0;
        }

        /// <summary>
        /// Makes the scene's root objects and runs the first frames, as the engine does when the scene loads.
        /// </summary>
        public static void Start()
        {
            var camera = new GameObject("Main Camera");
            // The MainCamera tag is what Unity's Camera.main looks for.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            new GameObject("GameScene");
            var main = new GameObject("MineGameMain");
            // Inactive while AppName is set, so the component's Awake and OnEnable only run on
            // activation and already see the name.
            main.SetActive(false);
            main.AddComponent<MineGameMain>().AppName = "CarFactory";
            main.SetActive(true);
            // The first second of frames runs before any command is read.
            EngineLoop.Run(1f, FrameTime);
        }

        /// <summary>
        /// Runs one command line; returns what it shows, or null on quit.
        /// </summary>
        public static string Execute(string line)
        {
            // Extra spaces are ignored: "  hold  Btn  2 " gives ["hold", "Btn", "2"].
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return "";
            }
            // With no second word arg is null, which FindTarget treats as not found.
            string arg = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "tap":
                    GameObject target = FindTarget(arg);
                    if (target == null)
                    {
                        return "not found: " + arg;
                    }
                    // Buttons and toggles get a Click; any other object, such as a scene object
                    // with a collider, gets a Tap.
                    if (target.GetComponent<Button>() != null || target.GetComponent<Toggle>() != null)
                    {
                        EngineLoop.Click(target);
                    }
                    else
                    {
                        EngineLoop.Tap(target);
                    }
                    // A fifth of a second of frames lets the response to the tap run before the
                    // next command.
                    EngineLoop.Run(0.2f, FrameTime);
                    return "";
                case "hold":
                    GameObject held = FindTarget(arg);
                    if (held == null)
                    {
                        return "not found: " + arg;
                    }
                    EngineLoop.Press(held);
                    // The press lasts the third word's seconds, or 1 second when it is missing.
                    EngineLoop.Run(words.Length > 2 ? float.Parse(words[2]) : 1f, FrameTime);
                    EngineLoop.Release(held);
                    EngineLoop.Run(0.2f, FrameTime);
                    return "";
                case "wait":
                    // "wait" with no number waits 1 second.
                    EngineLoop.Run(float.Parse(arg ?? "1"), FrameTime);
                    return "";
                case "show":
                    return Show();
                case "quit":
                    Quit();
                    return null;
                default:
                    return "commands: tap <name>, hold <name> [seconds], wait <seconds>, show, quit";
            }
        }

        /// <summary>
        /// Leaves the game as a phone does: focus goes, then the application quits.
        /// </summary>
        public static void Quit()
        {
            // Focus is lost before the quit message, and one frame step follows.
            EngineLoop.SendAppMessage("OnApplicationFocus", false);
            EngineLoop.SendAppMessage("OnApplicationQuit");
            EngineLoop.Step(FrameTime);
        }

        /// <summary>
        /// Finds the first active object whose path ends with the given name or path; the screen opened last comes
        /// first, then the others, then the scene.
        /// </summary>
        public static GameObject FindTarget(string path)
        {
            if (path == null)
            {
                return null;
            }
            // Screens are reversed so the newest is searched first, and Walk visits a parent
            // before its children. The match needs a "/" before the name, so "Close" matches
            // "/UIRoot(Clone)/Top/ShopUI(Clone)/Close" but not ".../ShopClose", and
            // "ShopUI(Clone)/Close" matches as well.
            return Screens().Reverse().Concat(SceneRoots())
                .SelectMany(Walk)
                .FirstOrDefault(node => node.gameObject.activeInHierarchy && PathOf(node).EndsWith("/" + path))?.gameObject;
        }

        /// <summary>
        /// The screen as text: each open screen with its active nodes' texts and toggles, then the scene objects that
        /// can be tapped.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            foreach (Transform screen in Screens())
            {
                // "(Clone)" is dropped so the heading shows the prefab's own name.
                text.AppendLine("[" + screen.name.Replace("(Clone)", "") + "]");
                // Skip(1) leaves out the screen's own root node.
                foreach (Transform node in Walk(screen).Skip(1))
                {
                    if (!node.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    Text label = node.GetComponent<Text>();
                    Toggle toggle = node.GetComponent<Toggle>();
                    Button button = node.GetComponent<Button>();
                    // A non-empty Text is shown first; a node with empty text falls through to its
                    // toggle or button.
                    if (label != null && !string.IsNullOrEmpty(label.text))
                    {
                        text.AppendLine("  " + node.name + ": " + label.text);
                    }
                    else if (toggle != null)
                    {
                        text.AppendLine("  " + node.name + (toggle.isOn ? " [on]" : " [off]"));
                    }
                    else if (button != null)
                    {
                        text.AppendLine("  " + node.name + " (button)");
                    }
                }
            }
            // Scene objects are listed on one line and only when they are active and have a
            // Collider.
            text.Append("[scene]");
            foreach (Transform node in SceneRoots().SelectMany(Walk))
            {
                if (node.gameObject.activeInHierarchy && node.GetComponent<Collider>() != null)
                {
                    text.Append(" " + node.name);
                }
            }
            return text.ToString();
        }

        static IEnumerable<Transform> Screens()
        {
            // Before the UI root exists there are no screens.
            GameObject root = GameObject.Find("UIRoot(Clone)");
            if (root == null)
            {
                yield break;
            }
            // Layers are the nodes below the UI root whose names parse as EUINode; t.parent !=
            // null leaves out the root itself. Only the active direct children of each layer count
            // as screens, in child order.
            foreach (Transform layer in Walk(root.transform).Where(t => t.parent != null && Enum.TryParse<GameFramework.EUINode>(t.name, out _)))
            {
                for (int i = 0; i < layer.childCount; i++)
                {
                    if (layer.GetChild(i).gameObject.activeInHierarchy)
                    {
                        yield return layer.GetChild(i);
                    }
                }
            }
        }

        static IEnumerable<Transform> SceneRoots()
        {
            // The UI root is left out so its nodes are not searched or listed twice.
            return EngineLoop.Roots.Where(go => go.name != "UIRoot(Clone)").Select(go => go.transform);
        }

        /// <summary>
        /// Depth-first, each node before its children.
        /// </summary>
        static IEnumerable<Transform> Walk(Transform node)
        {
            yield return node;
            for (int i = 0; i < node.childCount; i++)
            {
                foreach (Transform child in Walk(node.GetChild(i)))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Built from the node up to the root with a leading "/", e.g. "/MineGameMain/Panel/Btn",
        /// so the "/" + name suffix test also works for a root object.
        /// </summary>
        static string PathOf(Transform node)
        {
            string path = "";
            for (; node != null; node = node.parent)
            {
                path = "/" + node.name + path;
            }
            return path;
        }
    }
}
