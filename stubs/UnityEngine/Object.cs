// Plain stand-in for the Unity engine (not the engine itself): the object model that the game's
// scripts use - objects, components, hierarchy, active flags and the MonoBehaviour messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed, pendingDestroy;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null || obj.pendingDestroy) return;
            obj.pendingDestroy = true;
            Host.toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keptOnLoad = true;
        }

        /// <summary>Active objects only; the array has the asked type, so "as T[]" works.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Component> found = Host.AllComponents().Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToList();
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool keptOnLoad;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.roots.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unlike Unity, deactivating sends no OnDisable to the scripts below; it only drops their
        /// coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Host.Activated(this);
            else if (was && !activeInHierarchy) Host.Deactivated(this);
        }

        /// <summary>Components already handed to Destroy are passed over.</summary>
        public T GetComponent<T>() where T : Component
        {
            // Unity still returns a component after Destroy until the frame ends; the
            // pendingDestroy test here hides it at once.
            foreach (Component c in components)
                if (c is T t && !c.pendingDestroy && !c.destroyed) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Host.Added(c);
            return c;
        }

        /// <summary>Active objects at any depth; a name with '/' is a path from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Host.roots.ToList())
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Host.AllObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.AllObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            // Unity keeps the world position when parent is set and changes localPosition,
            // localScale and localEulerAngles to match; this setter changes none of them.
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Host.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else Host.roots.Add(gameObject);
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child by name or by a "a/b" path, active or not.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // Only enabling sends a message. Setting enabled to false sends no OnDisable,
                // which Unity would send.
                if (value && this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken) mb.Send("OnEnable");
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string method)
        {
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, method)] = info;
            }
            return info;
        }

        internal void Send(string message)
        {
            MethodInfo info = FindMethod(GetType(), message);
            if (info == null) return;
            // As the engine does, an exception from a script is printed and the frame goes on.
            try { info.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

        /// <summary>A negative rate calls once. A method the script does not have is an error, and is not called.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (FindMethod(GetType(), methodName) == null)
                Debug.LogError("Trying to Invoke method " + GetType().Name + "." + methodName + ", which does not exist.");
            else
                Host.invokes.Add(new Host.Scheduled { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(s => s.owner == (object)this && s.method == methodName); }
        public void CancelInvoke() { Host.invokes.RemoveAll(s => s.owner == (object)this); }
        public bool IsInvoking(string methodName) { return Host.invokes.Any(s => s.owner == (object)this && s.method == methodName); }

        /// <summary>Runs to the first yield at once, then on with the frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            // On an inactive object Resume drops the coroutine at once without a word, where Unity
            // logs an error that the coroutine could not start.
            Host.Resume(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { Host.coroutines.RemoveAll(c => c.routine == routine); }
    }
}
