// Stand-in for the engine's object model: Object (a destroyed object equals null), GameObject,
// Component, Behaviour, MonoBehaviour (coroutines and timers), Transform and its hierarchy math.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Device.Current.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            // Here a child object marks its root as kept across loads; Unity applies
            // DontDestroyOnLoad only to root objects and warns for a child.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptAcrossLoads = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Device.Current.ActiveObjects().SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned in this stub, and a Component or other Object makes
            // this cast throw. Unity also takes a component, copies its whole object and returns
            // the copied component.
            GameObject go = (GameObject)original;
            return go.Clone(go.transform.position, go.transform.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // As above, T must be a GameObject here, while Unity also accepts a component and
            // returns the component on the copy.
            return (T)(Object)((GameObject)(Object)original).Clone(position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Device device;
        internal bool keptAcrossLoads;
        /// <summary>The asset this object was instantiated from.</summary>
        internal GameObject prefab;
        bool activeSelfValue = true;

        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when the tag is not defined
        /// in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }

        /// <summary>Made while a device is current, the object joins that device's scene.</summary>
        public GameObject(string name, bool ui = false)
        {
            this.name = name;
            transform = ui ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            device = Device.Current;
            if (device != null) device.objects.Add(this);
        }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            // Switching an object off only clears the flag here, unlike Unity, which calls
            // OnDisable on the object's enabled scripts.
            activeSelfValue = value;
            if (!was && activeInHierarchy && device != null && !device.building) device.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (device != null && !device.building && activeInHierarchy) device.AwakeOne(c);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return Tree(false).SelectMany(g => g.components.OfType<T>()).ToArray(); }

        /// <summary>This object and its descendants, depth first; inactive ones only when asked.</summary>
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        /// <summary>Calls the named method on every component of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToList())
                Messages.Call(c, methodName, value == null ? new object[0] : new[] { value });
        }

        public static GameObject Find(string name)
        {
            // Whole names are compared here; Unity reads a name containing '/' as a path down the
            // hierarchy.
            return Device.Current.ActiveObjects().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag simply finds nothing here, whereas Unity throws for a tag it does
            // not know.
            return Device.Current.ActiveObjects().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Device.Current.ActiveObjects().Where(g => g.tag == tag).ToArray();
        }

        /// <summary>Copies the hierarchy into the current device's scene; references inside it point at the copies.</summary>
        internal GameObject Clone(Vector3 position, Quaternion rotation)
        {
            Device target = Device.Current;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            target.building = true;
            try
            {
                copy = CloneTree(null, map);
                foreach (var pair in map) if (pair.Key is Component c) Fields.Copy(c, (Component)pair.Value, map);
                copy.name = name + "(Clone)";
                copy.prefab = device == null ? this : prefab;
                copy.transform.localPosition = position;
                copy.transform.localRotation = rotation;
            }
            finally { target.building = false; }
            if (copy.activeInHierarchy) target.AwakeTree(copy);
            return copy;
        }

        GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, transform is RectTransform) { tag = tag, activeSelfValue = activeSelfValue };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.SetParentLocal(parent);
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = cc;
                copy.components.Add(cc);
                cc.gameObject = copy;
            }
            foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public virtual Transform transform { get { return owner == null ? null : owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner == null ? base.name : owner.name; } set { if (owner == null) base.name = value; else owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: setting it calls no OnEnable or OnDisable, which Unity's
        /// Behaviour.enabled does for scripts.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal Coroutine waitingFor;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> routines = new List<Coroutine>();
        [NonSerialized] internal readonly List<Timer> timers = new List<Timer>();

        internal sealed class Timer { public string method; public double next; public float rate; }

        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine();
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
            routines.Remove(routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            timers.Add(new Timer { method = methodName, next = Time.now + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName) { timers.RemoveAll(t => t.method == methodName); }

        /// <summary>Runs the coroutine until it waits; returns false once it has ended.</summary>
        internal bool Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Messages.Report(this, "coroutine", e); c.stack.Clear(); break; }
                if (!more) { c.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.resumeAt = current is WaitForSeconds w ? Time.now + w.seconds - 1e-6 : Time.now + 1e-9;
                c.waitingFor = current as Coroutine;
                return true;
            }
            c.done = true;
            routines.Remove(c);
            return false;
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentValue;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = new Vector3(1, 1, 1);

        public override Transform transform { get { return this; } }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                // World position and rotation are kept, but world scale is not; Unity's parent
                // setter also keeps world scale by adjusting localScale.
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentLocal(value);
                position = p;
                rotation = r;
            }
        }

        /// <summary>Re-parents keeping the local values, as a scene is laid out.</summary>
        public void SetParentLocal(Transform value)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = value;
            if (value != null) value.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
        public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            for (Transform t = this; t != null; t = t.parentValue)
                point = t.localRotationValue * Vector3.Scale(t.localScaleValue, point) + t.localPositionValue;
            return point;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentValue != null) point = parentValue.InverseTransformPoint(point);
            point = Quaternion.Inverse(localRotationValue) * (point - localPositionValue);
            Vector3 s = localScaleValue;
            return new Vector3(s.x == 0 ? 0 : point.x / s.x, s.y == 0 ? 0 : point.y / s.y, s.z == 0 ? 0 : point.z / s.z);
        }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.magnitude > 1e-6f) rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
