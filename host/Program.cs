// The start (host): does the part that Unity's player and its scene files do. It loads scene 0 and reads one
// command a line from standard input; each command then runs one second of game time (a touch may give another
// time); end of input quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Start();
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.In.ReadLine()) != null)
            {
                Run(line, Console.Out);
            }
            Scenes.Quit();
        }

        /// <summary>Runs one command: click, press, release, key, wait or show.</summary>
        public static void Run(string line, TextWriter output)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "wait":
                    float seconds;
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        output.WriteLine("wait needs a number of seconds");
                        return;
                    }
                    EngineLoop.RunFor(seconds);
                    return;
                case "show":
                    ScreenPrinter.Print(output);
                    break;
                case "click":
                case "press":
                case "release":
                    // An optional game time to run afterwards, e.g. `press btn_right 0.3`.
                    float after;
                    int last = arg.LastIndexOf(' ');
                    if (last > 0 && float.TryParse(arg.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out after)) arg = arg.Substring(0, last).TrimEnd();
                    else after = 1f;
                    GameObject target = Target(arg, output);
                    if (target == null) return;
                    // As in Unity's player, the touch comes after the frame's fixed step, and a level that it loads
                    // replaces the scene at the end of that frame.
                    EngineLoop.RunFrame(() => Deliver(verb, target));
                    EngineLoop.RunFor(after - EngineLoop.FrameStep);
                    return;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(arg, true, out key))
                    {
                        output.WriteLine("unknown key " + arg);
                        return;
                    }
                    Input.PressKey(key);
                    break;
                default:
                    output.WriteLine("unknown command " + verb + " (click, press, release, key, wait, show)");
                    return;
            }
            EngineLoop.RunFor(1f);
        }

        /// <summary>A finger on the active object of that name, delivered through UICamera as NGUI does: press
        /// (OnPress true, and a touch on the screen for the next frame), release (OnPress false), click (both, then
        /// OnClick). An object whose collider is off is not hit, as NGUI's raycast would miss it. NAME#N is the
        /// N-th active object of that name in the order `show` lists them (list cells all share one name).</summary>
        public static bool Touch(string verb, string name, TextWriter output)
        {
            GameObject go = Target(name, output);
            if (go == null) return false;
            Deliver(verb, go);
            return true;
        }

        /// <summary>The object that a touch on that name hits, or null (said on the output).</summary>
        private static GameObject Target(string name, TextWriter output)
        {
            GameObject go = Find(name);
            if (go == null)
            {
                output.WriteLine("no active object " + name);
                return null;
            }
            Collider collider = go.GetComponent<Collider>();
            if (collider != null && !collider.enabled)
            {
                output.WriteLine(name + " is not hit: its collider is off");
                return null;
            }
            return go;
        }

        private static void Deliver(string verb, GameObject go)
        {
            if (verb != "release")
            {
                Input.Tap();
                UICamera.Notify(go, "OnPress", true);
            }
            if (verb != "press") UICamera.Notify(go, "OnPress", false);
            if (verb == "click") UICamera.Notify(go, "OnClick", null);
        }

        /// <summary>The active object of that name; NAME#N the N-th (from 1) of that name, in hierarchy order.</summary>
        public static GameObject Find(string name)
        {
            int hash = name.LastIndexOf('#');
            int n;
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out n) || n < 1)
                return GameObject.Find(name);
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in EngineLoop.RootObjects()) Collect(root, name.Substring(0, hash), found);
            return n <= found.Count ? found[n - 1] : null;
        }

        private static void Collect(GameObject go, string name, List<GameObject> found)
        {
            if (!go.activeInHierarchy) return;
            if (go.name == name) found.Add(go);
            foreach (Transform child in go.transform) Collect(child.gameObject, name, found);
        }
    }
}
