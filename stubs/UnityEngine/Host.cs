// Plain stand-in for the Unity engine: the player loop. The host (the example or a test) registers
// scene builders, loads the first scene and runs frames; each frame has a fixed length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal class Scheduled
        {
            public MonoBehaviour owner;
            public string method;
            public float at, rate;
        }

        /// <summary>
        /// Every frame advances Time.time by exactly this amount, while Unity's frame length varies
        /// with the real time a frame takes.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Scheduled> invokes = new List<Scheduled>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> toWake = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string sceneToLoad;
        static bool building;

        public static string ActiveScene { get; private set; }
        /// <summary>Counts the scene loads, so the host can tell a reload of the same scene.</summary>
        public static int ScenesLoaded { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static void RequestLoad(string name)
        {
            // An unknown scene throws here, whereas Unity logs an error and keeps the current
            // scene.
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered with the host.");
            sceneToLoad = name;
        }

        /// <summary>Drops every object and timer and starts the clock again; for a fresh run.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            roots.Clear(); toDestroy.Clear(); invokes.Clear(); coroutines.Clear(); toWake.Clear();
            sceneToLoad = null; ActiveScene = null; QuitRequested = false;
            Time.frameCount = 0; Time.time = 0;
        }

        /// <summary>Builds a scene now, as the player does with the first scene.</summary>
        public static void LoadNow(string name)
        {
            foreach (GameObject root in roots.ToList())
                if (!root.keptOnLoad) DestroyNow(root);
            ActiveScene = name;
            ScenesLoaded++;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            List<MonoBehaviour> waking = toWake.ToList();
            toWake.Clear();
            foreach (MonoBehaviour mb in waking)
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += FrameTime;
            List<MonoBehaviour> live = AllComponents().OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in live)
                if (Runs(mb) && !mb.started) { mb.started = true; mb.Send("Start"); }
            foreach (MonoBehaviour mb in live)
                if (Runs(mb) && mb.started) mb.Send("Update");

            foreach (Scheduled s in invokes.Where(s => s.at <= Time.time + 1e-4f).ToList())
            {
                if (!invokes.Contains(s)) continue;
                if (s.owner.destroyed) { invokes.Remove(s); continue; }
                if (s.rate < 0) invokes.Remove(s);
                else s.at += Math.Max(s.rate, FrameTime);
                s.owner.Send(s.method);
            }

            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && Time.frameCount >= c.resumeFrame && Time.time + 1e-4f >= c.resumeAt) Resume(c);

            foreach (Object obj in toDestroy.ToList()) DestroyNow(obj);
            toDestroy.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadNow(name);
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / FrameTime)); }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy; }

        internal static void Resume(Coroutine c)
        {
            bool goesOn = false;
            try { goesOn = !c.owner.destroyed && c.owner.gameObject.activeInHierarchy && c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!goesOn) { coroutines.Remove(c); return; }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            // Only a WaitForSeconds waits by time. Any other yielded value, a nested Coroutine or
            // IEnumerator included, resumes the next frame, whereas Unity waits for a nested
            // routine to finish.
            c.resumeAt = wait != null ? Time.time + wait.seconds : 0;
            c.resumeFrame = Time.frameCount + 1;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; mb.Send("Awake"); }
            if (mb.enabled && !mb.destroyed) mb.Send("OnEnable");
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (building) toWake.Add(mb);
            else if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void Activated(GameObject go)
        {
            if (building) return;
            foreach (MonoBehaviour mb in Subtree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                Wake(mb);
        }

        internal static void Deactivated(GameObject go)
        {
            HashSet<GameObject> gone = new HashSet<GameObject>(Subtree(go));
            coroutines.RemoveAll(c => gone.Contains(c.owner.gameObject));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Subtree(go).ToList())
                {
                    // No OnDisable is sent before OnDestroy, unlike Unity, which disables each
                    // enabled script first.
                    g.destroyed = true;
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb && mb.awoken) mb.Send("OnDestroy");
                    }
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb && mb.awoken) mb.Send("OnDestroy");
            }
            invokes.RemoveAll(s => s.owner.destroyed);
            coroutines.RemoveAll(k => k.owner.destroyed);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static IEnumerable<GameObject> AllObjects() { return roots.ToList().SelectMany(Subtree); }

        internal static IEnumerable<Component> AllComponents() { return AllObjects().SelectMany(g => g.components.ToList()); }
    }
}
