// Stand-in for Unity (UnityEngine): objects, components, transforms and MonoBehaviour, run by Host
// the way Unity's player runs them. Only the members that the game's scripts call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        /// <summary>
        /// A destroyed object still compares unequal to null here, unlike Unity, whose == and bool
        /// checks treat a destroyed object as null.
        /// </summary>
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public override string ToString() { return name; }

        internal Object Copy()
        {
            Object o = (Object)MemberwiseClone();
            if (o is MonoBehaviour m)
                m.hostAwoken = m.hostStarted = false;
            return o;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            return (T)Host.Clone(source, parent)[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        // Gone at the end of the frame, as in Unity.
        public static void Destroy(Object obj) { Host.destroyQueue.Add(obj); }

        /// <summary>
        /// Unity keeps only a root object and warns when given a child, while this stub keeps the
        /// child's whole root hierarchy instead.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            g.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, kept, active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Host.makingAsset;
            Attach(new Transform());
            if (!isAsset)
                Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Host.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            Attach(c);
            if (activeInHierarchy)
                Host.Awaken(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (!isAsset && c is MonoBehaviour m)
                Host.pendingStart.Add(m);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // Depth first, the object itself first; inactive objects are skipped, as in Unity.
        public T GetComponentInChildren<T>() { return Hierarchy(false).SelectMany(g => g.components.OfType<T>()).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return Hierarchy(true).SelectMany(g => g.components.OfType<T>()).ToArray(); }

        internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Hierarchy(includeInactive))
                    yield return g;
        }

        /// <summary>
        /// The whole name is compared, so a path such as a/b finds nothing here, while Unity's Find
        /// follows such a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        /// <summary>
        /// A name that no component has is ignored here, while Unity by default logs an error when
        /// no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToArray())
                Host.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // Setting the parent keeps the world position and rotation, as Unity does.
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public bool IsChildOf(Transform parent) { return this == parent || (parentTransform != null && parentTransform.IsChildOf(parent)); }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }
        public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }

        // Moves along the object's own axes.
        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
    }

    public class MonoBehaviour : Component
    {
        internal bool hostAwoken, hostStarted;

        // Calls the named method after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Pending { owner = this, method = methodName, time = Time.time + time });
        }

        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine c = new Coroutine { owner = this, method = methodName, routine = (IEnumerator)Host.Call(this, methodName, null) };
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            Host.coroutines.RemoveAll(c => c.owner == this && c.method == methodName);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator routine;
        internal int nextFrame;
        internal float resumeAt;
        internal bool done;

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            nextFrame = Time.frameCount + 1;
            // Any other yielded value, a WaitForSeconds, Coroutine or IEnumerator included, waits
            // just one frame, while Unity waits out the time or the nested routine.
            resumeAt = routine.Current is WaitForSecondsRealtime w ? Time.realtimeSinceStartup + w.waitTime : 0;
        }
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }
}
