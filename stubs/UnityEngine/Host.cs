// Stand-in for Unity's player, not Unity API: what the player does and scripts can't call. It holds
// each scene's content by name and the assets that Resources serves, steps one frame at a time
// (Start, Update, due Invoke calls and coroutines, LateUpdate, OnGUI, then destroys) and hands UI
// drags to their handlers. Scene loads take effect at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        // Real seconds per frame.
        public static float frameTime = 1f / 60;
        // What each scene holds, built in code, by scene name.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool makingAsset;
        internal static string sceneName = "", nextScene;

        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        // An asset (a prefab, clip, sprite...) that Resources serves under path; prefabs made here
        // stay outside every scene.
        public static void Asset(string path, Func<Object> make)
        {
            makingAsset = true;
            try { assets[path] = make(); }
            finally { makingAsset = false; }
        }

        // Starts the player afresh with the named scene.
        public static void Boot(string scene)
        {
            foreach (GameObject g in objects.ToArray())
                DestroyNow(g);
            pendingStart.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            Time.Reset();
            Load(scene);
        }

        static void Load(string scene)
        {
            foreach (GameObject g in objects.Where(g => !g.transform.root.gameObject.kept).ToArray())
                DestroyNow(g);
            sceneName = scene;
            nextScene = null;
            scenes[scene]();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
                Frame();
        }

        public static void Frame()
        {
            if (nextScene != null)
                Load(nextScene);
            Time.Advance(frameTime);
            for (int i = 0; i < pendingStart.Count; i++)
            {
                MonoBehaviour m = pendingStart[i];
                if (!m.destroyed && !m.gameObject.activeInHierarchy)
                    continue;
                pendingStart.RemoveAt(i--);
                if (!m.destroyed)
                {
                    m.hostStarted = true;
                    Call(m, "Start", null);
                }
            }
            Send("Update");
            foreach (Pending p in invokes.Where(p => p.time <= Time.time).ToArray())
            {
                invokes.Remove(p);
                if (!p.owner.destroyed)
                    Call(p.owner, p.method, null);
            }
            // A coroutine whose object is inactive only waits here and resumes once the object is
            // active again, while Unity stops the object's coroutines when it is deactivated.
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.nextFrame <= Time.frameCount && Time.realtimeSinceStartup >= c.resumeAt && c.owner.gameObject.activeInHierarchy)
                    c.Step();
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            Send("LateUpdate");
            GUI.labels.Clear();
            Send("OnGUI");
            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
        }

        static void Send(string message)
        {
            // Unity also skips a behaviour whose enabled flag is off; these behaviours have no
            // such flag, so every started behaviour on an active object gets the message.
            foreach (MonoBehaviour m in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
                if (m.hostStarted && !m.destroyed)
                    Call(m, message, null);
        }

        // A drag over a UI object, as the EventSystem delivers it: begin, each point, end.
        public static void Drag(GameObject target, params Vector2[] points)
        {
            PointerEventData data = new PointerEventData(null) { position = points[0] };
            // Only handlers on target itself are called, each of them, with no drag threshold,
            // while Unity looks up through the parents for the object that handles the drag.
            foreach (IBeginDragHandler h in target.components.OfType<IBeginDragHandler>().ToArray())
                h.OnBeginDrag(data);
            foreach (Vector2 p in points)
            {
                data.position = p;
                foreach (IDragHandler h in target.components.OfType<IDragHandler>().ToArray())
                    h.OnDrag(data);
            }
            foreach (IEndDragHandler h in target.components.OfType<IEndDragHandler>().ToArray())
                h.OnEndDrag(data);
        }

        // Calls a message method by name, private or in a base class; a missing parameter takes
        // its default.
        internal static object Call(Component c, string name, object arg)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo mi))
            {
                for (Type t = c.GetType(); t != null && mi == null; t = t.BaseType)
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(c.GetType(), name)] = mi;
            }
            if (mi == null)
                return null;
            object[] args = mi.GetParameters().Select((p, i) => i == 0 && arg != null ? arg : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            // An exception from the called method goes on up with its own stack and ends the
            // frame, while Unity logs such an exception and carries on with the other scripts.
            try { return mi.Invoke(c, args); }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (m == null)
                return;
            if (!m.hostAwoken)
            {
                m.hostAwoken = true;
                Call(m, "Awake", null);
            }
            Call(m, "OnEnable", null);
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (on)
                    Awaken(m);
                else if (m.hostAwoken)
                    Call(m, "OnDisable", null);
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.active)
                    Activate(child.gameObject, on);
        }

        /// <summary>
        /// OnDisable is sent but OnDestroy never is, unlike Unity, which calls OnDestroy on each
        /// awoken behaviour it destroys.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            GameObject g = o as GameObject;
            if (g != null && g.activeInHierarchy)
                Activate(g, false);
            MonoBehaviour m = o as MonoBehaviour;
            if (m != null && m.hostAwoken && m.gameObject.activeInHierarchy)
                Call(m, "OnDisable", null);
            o.destroyed = true;
            if (g == null)
            {
                ((Component)o).gameObject.components.Remove((Component)o);
                return;
            }
            foreach (Transform child in g.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component c in g.components)
                c.destroyed = true;
            g.transform.parent?.children.Remove(g.transform);
            objects.Remove(g);
        }

        // Copies an object with its children and components; references inside the copy are
        // pointed at the copied parts. Returns each original part with its copy.
        internal static Dictionary<object, object> Clone(GameObject source, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            // Every field is carried over, private and unserialized ones too, and a list that is
            // not an array stays shared with the original, while Unity copies only serialized
            // fields and gives the copy its own lists.
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            if (copy.activeInHierarchy)
                Activate(copy, true);
            return map;
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Skip(1))
            {
                Component d = (Component)c.Copy();
                map[c] = d;
                g.Attach(d);
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Object[] array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is UnityEventBase e)
                return e.Copy(target => Remap(target, map));
            return value;
        }
    }
}
