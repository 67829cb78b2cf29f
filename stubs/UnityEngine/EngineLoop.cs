// Stand-in for Unity's player loop (Unity engine): the object registry, the life cycle (Awake, OnEnable, Start,
// FixedUpdate, Update, coroutines, LateUpdate, OnGUI, OnDisable, OnDestroy), Destroy at the end of the frame and scene
// loading through the builders that the host registers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame lasts exactly this long in game time, whatever the real clock does, whereas
        /// Unity's frame time follows real time; so RunFor(1f) always gives 50 frames here.
        /// </summary>
        public const float FrameStep = 0.02f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly List<Component> deferredAwake = new List<Component>();
        private static int deferDepth;
        private static float fixedAccumulator;
        private static object pendingLevel;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        internal static IEnumerable<GameObject> AllObjects()
        {
            return objects.ToArray();
        }

        public static GameObject[] RootObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && go.transform.parent == null) roots.Add(go);
            }
            return roots.ToArray();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>An object that belongs to no scene (an asset read by Resources): not woken, not destroyed by scene loads.</summary>
        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
        }

        /// <summary>The host registers a builder per scene: it creates the scene's objects.</summary>
        public static void RegisterScene(int buildIndex, string sceneName, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(sceneName, build);
        }

        /// <summary>Ends the previous run as a quit does (every object destroyed, with OnDisable and OnDestroy), then
        /// forgets all time, input and scene state (a new start).</summary>
        public static void Reset()
        {
            foreach (GameObject root in RootObjects()) DestroyNow(root);
            objects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            deferredAwake.Clear();
            deferDepth = 0;
            fixedAccumulator = 0f;
            pendingLevel = null;
            QuitRequested = false;
            Coroutines.Clear();
            Physics2D.Reset();
            Debug.exceptions.Clear();
            Time.Reset();
            Input.Clear();
            Application.ResetLevel();
        }

        /// <summary>While building, Awake and OnEnable wait until EndBuild, as Unity wakes a loaded scene at once.</summary>
        public static void BeginBuild()
        {
            deferDepth++;
        }

        public static void EndBuild()
        {
            if (--deferDepth > 0) return;
            List<Component> list = new List<Component>(deferredAwake);
            deferredAwake.Clear();
            foreach (Component c in list)
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.gameObject.activeInHierarchy) return;
            if (deferDepth > 0) deferredAwake.Add(c);
            else Wake(c);
        }

        /// <summary>Awake (once) then OnEnable, for a component on an active object.</summary>
        internal static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (!c.awoken)
            {
                c.awoken = true;
                if (mb != null)
                {
                    behaviours.Add(mb);
                    pendingStart.Add(mb);
                }
                Messages.Call(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            Behaviour b = c as Behaviour;
            if (b == null || b.enabled) Messages.Call(c, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            if (deferDepth > 0)
            {
                foreach (Component c in Hierarchy(go))
                {
                    if (!deferredAwake.Contains(c)) deferredAwake.Add(c);
                }
                return;
            }
            foreach (Component c in Hierarchy(go))
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in Hierarchy(go))
            {
                if (!c.awoken || c.destroyed || !ActiveBelow(c.gameObject, go)) continue;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Coroutines.Stop(mb, null);
                Behaviour b = c as Behaviour;
                if (b == null || b.enabled) Messages.Call(c, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                if (enabled && deferDepth == 0) Wake(b);
                return;
            }
            Messages.Call(b, enabled ? "OnEnable" : "OnDisable");
        }

        private static bool ActiveBelow(GameObject g, GameObject top)
        {
            for (GameObject t = g; t != top; t = t.transform.parent.gameObject)
            {
                if (!t.activeSelf) return false;
            }
            return true;
        }

        /// <summary>Components of an object and its descendants, parents first.</summary>
        internal static List<Component> Hierarchy(GameObject go)
        {
            List<Component> list = new List<Component>();
            Collect(go, list);
            return list;
        }

        private static void Collect(GameObject go, List<Component> list)
        {
            list.AddRange(go.components);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj.destroyPending) return;
            obj.destroyPending = true;
            pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                bool wasActive = go.activeInHierarchy;
                List<Component> all = Hierarchy(go);
                foreach (Component c in all) Retire(c, wasActive && c.gameObject.activeInHierarchy);
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                foreach (Component c in all)
                {
                    c.gameObject.destroyed = true;
                    objects.Remove(c.gameObject);
                }
            }
            else if (comp != null)
            {
                // Destroying a Transform is ignored silently in this stub, while Unity refuses it
                // and logs an error telling the caller to destroy the game object instead.
                if (comp is Transform) return;
                Retire(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Retire(Component c, bool active)
        {
            if (c.destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Coroutines.Stop(mb, null);
            Behaviour b = c as Behaviour;
            if (c.awoken && active && (b == null || b.enabled)) Messages.Call(c, "OnDisable");
            if (c.awoken) Messages.Call(c, "OnDestroy");
            c.destroyed = true;
            if (mb != null)
            {
                behaviours.Remove(mb);
                pendingStart.Remove(mb);
            }
        }

        internal static void RequestLevel(object level)
        {
            pendingLevel = level;
        }

        /// <summary>Runs one frame of 0.02 s (scaled by Time.timeScale). The host's input, when given, is handled after
        /// the fixed steps and before Update, as in Unity's player.</summary>
        public static void RunFrame(Action input = null)
        {
            Time.BeginFrame(FrameStep);
            RunStarts();
            fixedAccumulator += FrameStep * Time.timeScale;
            // Because frames are fixed, the number of fixed steps per frame depends only on
            // timeScale and fixedDeltaTime, not on real frame time as in Unity: with timeScale 0.5
            // and fixedDeltaTime 0.02, each frame adds 0.01, so FixedUpdate runs once every second
            // frame.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1E-06f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics2D.Simulate();
                Time.inFixedStep = false;
                RunStarts();
            }
            if (input != null) input();
            Broadcast("Update");
            Coroutines.Step();
            Broadcast("LateUpdate");
            GUI.BeginPass();
            Broadcast("OnGUI");
            Input.Clear();
            EndOfFrame();
        }

        /// <summary>Runs frames for that much game time (frames of 0.02 s, counted unscaled).</summary>
        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameStep);
            for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
        }

        /// <summary>End of frame: pending destroys, then a pending scene load.</summary>
        public static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (pendingLevel != null) LoadPendingLevel();
        }

        private static void LoadPendingLevel()
        {
            object level = pendingLevel;
            pendingLevel = null;
            int index = -1;
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
            {
                if (level is int ? s.Key == (int)level : s.Value.Key == (string)level) index = s.Key;
            }
            if (index < 0)
            {
                Debug.LogError("Level '" + level + "' couldn't be loaded because it is not in the build settings");
                Application.isLoadingLevel = false;
                return;
            }
            foreach (GameObject root in RootObjects())
            {
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            }
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            BeginBuild();
            try
            {
                if (scenes[index].Value != null) scenes[index].Value();
            }
            finally
            {
                EndBuild();
                Application.isLoadingLevel = false;
            }
        }

        private static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> ready = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in pendingStart)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) ready.Add(mb);
                }
                if (ready.Count == 0) return;
                foreach (MonoBehaviour mb in ready)
                {
                    pendingStart.Remove(mb);
                    mb.started = true;
                    if (!mb.destroyed) Messages.Call(mb, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.enabled || !mb.started || !mb.gameObject.activeInHierarchy) continue;
                Messages.Call(mb, message);
            }
        }

        /// <summary>A message with one argument to every active script that has it (OnApplicationPause and the like).</summary>
        public static void BroadcastAll(string message, object value)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                MethodInfo m = Messages.Find(mb.GetType(), message, value);
                if (m != null) Messages.Invoke(m, mb, value);
            }
        }
    }

    /// <summary>Finds the game's message methods by name (any access modifier, base classes included) and calls them.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static MethodInfo Find(Type type, string name, object arg)
        {
            var key = (type, name, arg == null ? null : arg.GetType());
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
                    {
                        if (found == null || ps.Length > found.GetParameters().Length) found = m;
                    }
                }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        public static void Call(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name, null);
            if (m == null || m.GetParameters().Length != 0) return;
            Invoke(m, c, null);
        }

        /// <summary>An exception in a message is logged and the frame goes on, as in Unity.</summary>
        public static void Invoke(MethodInfo m, object target, object arg)
        {
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
