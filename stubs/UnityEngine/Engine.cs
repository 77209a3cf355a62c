// Plain stand-in for the host's part of the Unity engine: the scene, the frame loop, messages,
// coroutines, Invoke and delayed Destroy. Engine is not a Unity class; the host (the example, the
// tests) calls it where Unity would run the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(float at, Object owner, Action act)> scheduled = new List<(float, Object, Action)>();
        static List<Action> later = new List<Action>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Clears the scene and every piece of engine state, as loading an empty scene would.</summary>
        public static void Reset()
        {
            scene.Clear(); coroutines.Clear(); scheduled.Clear(); later.Clear();
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Debug.logs.Clear();
            Screen.width = 1280; Screen.height = 800;
            Application.platform = RuntimePlatform.Android;
        }

        /// <summary>Keeps a GameObject out of the scene, as a prefab asset is; Instantiate brings copies in.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) { scene.Remove(t.gameObject); t.gameObject.prefab = true; }
            return go;
        }

        /// <summary>Runs an action at the start of the next frame, as an SDK's callback arrives.</summary>
        public static void Later(Action action) => later.Add(action);

        /// <summary>Runs one frame of the player loop with the given real time step.</summary>
        public static void Frame(float delta)
        {
            Time.Advance(delta);
            foreach (Action a in Take(later)) Guard(a);
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            live = Live().Where(b => b.started).ToList();
            foreach (MonoBehaviour b in live) if (b.isActiveAndEnabled) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in live) if (b.isActiveAndEnabled) Call(b, "Update");
            foreach (GameObject g in scene.ToList())
                if (g.activeInHierarchy)
                {
                    foreach (Animation a in g.components.OfType<Animation>()) a.Advance(Time.deltaTime);
                    foreach (Animator a in g.components.OfType<Animator>()) if (a.enabled) a.Advance(Time.deltaTime);
                }
            foreach (Coroutine c in coroutines.ToList()) Step(c);
            coroutines.RemoveAll(c => c.done);
            var due = scheduled.Where(s => s.at <= Time.time).ToList();
            scheduled.RemoveAll(s => s.at <= Time.time);
            foreach (var s in due) if (s.owner is null || s.owner) Guard(s.act);
        }

        static List<MonoBehaviour> Live() =>
            scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList();

        static List<T> Take<T>(List<T> list) { var all = list.ToList(); list.Clear(); return all; }

        internal static void Schedule(float at, Object owner, Action act) => scheduled.Add((at, owner, act));

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) { Call(c, "OnDestroy"); c.destroyed = true; }
                g.transform.parent?.children.Remove(g.transform);
                scene.Remove(g);
            }
            else if (obj is Component c) { Call(c, "OnDestroy"); c.gameObject.components.Remove(c); }
            obj.destroyed = true;
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(All | BindingFlags.DeclaredOnly)) yield return f;
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        // The method a message or a named coroutine reaches: one that takes the value, else one that takes none.
        internal static MethodInfo Receiver(Type type, string name) => Method(type, name, 1) ?? Method(type, name, 0);
        internal static object Invoke(MethodInfo m, Component target, object value) => m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);

        /// <summary>Calls a method by name as Unity does for messages; an exception is logged and the frame goes on.</summary>
        internal static bool Call(Component target, string name, object value = null)
        {
            MethodInfo m = Receiver(target.GetType(), name);
            if (m == null || target.destroyed) return m != null;
            object result = null;
            Guard(() => result = Invoke(m, target, value));
            if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, name);
            return true;
        }

        static void Guard(Action act)
        {
            try { act(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, method = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && (method == null || c.method == method))) c.done = true;
        }

        // Runs a coroutine on to its next yield once what it waits for is over.
        static void Step(Coroutine c)
        {
            if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            if (c.frame == Time.frameCount) return;
            switch (c.waiting)
            {
                case WaitForSeconds w when Time.time < w.until:
                case WWW www when !www.isDone:
                case Coroutine inner when !inner.done:
                    return;
            }
            c.waiting = null;
            c.frame = Time.frameCount;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (top.Current is WaitForSeconds w) w.until = Time.time + w.seconds;
                c.waiting = top.Current;
                return;
            }
            c.done = true;
        }
    }
}
