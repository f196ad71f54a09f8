// Stand-in for the Unity engine (a host program no registry serves): scene objects, components and the
// script lifecycle that src/ relies on, written from src/'s calls. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed object compares equal to null, as Unity's does.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Object clone = Clone(original);
            Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return (T)clone;
        }

        // A GameObject is copied with its components and children; references inside it point at the copy.
        private static Object Clone(Object original)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null)
            {
                // Any other Object is copied shallowly here, so its reference fields, such as
                // lists, are shared with the original. Unity's Instantiate copies serialized data,
                // so the copy gets collections of its own.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            clone.SetActive(source.activeSelf);
            return map[original];
        }

        // Copies what Unity serializes: public and [SerializeField] fields, no delegates.
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields are copied here even when marked NonSerialized or of a type
                    // Unity does not serialize, and a list or array is shared by reference. Unity
                    // leaves such fields out of the clone and gives each serialized collection a
                    // separate copy.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                    {
                        value = mapped;
                    }
                    f.SetValue(to, value);
                }
            }
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj is GameObject)
            {
                Host.pendingDestroy.Add((GameObject)obj);
            }
            else if ((object)obj != null)
            {
                // Destroying anything but a GameObject marks it destroyed at once in this stub and
                // leaves it in its object's component list, so GetComponent can still return it,
                // and a script gets no OnDisable or OnDestroy. Unity removes a component after the
                // frame's update loop and sends those messages to a script.
                obj.destroyed = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in GameObject.all)
            {
                T found = g.activeInHierarchy ? g.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        // An asset (a bundle's model) is not part of the scene.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            activeSelf = true;
            AddComponent(typeof(Transform));
            if (inScene)
            {
                all.Add(this);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Refresh();
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // A RectTransform takes the place of the Transform, as in Unity.
        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform)
            {
                if (transform != null)
                {
                    components.Remove(transform);
                }
                transform = (Transform)c;
                components.Insert(0, c);
            }
            else
            {
                components.Add(c);
            }
            var behaviour = c as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.Refresh();
            }
            return c;
        }

        // Brings each script's Awake, OnEnable and OnDisable up to date with the active state.
        internal void Refresh()
        {
            foreach (Component c in components.ToArray())
            {
                var behaviour = c as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.Refresh();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name);
            clone.activeSelf = false;
            map[this] = clone;
            foreach (Component c in components)
            {
                map[c] = clone.AddComponent(c.GetType());
            }
            foreach (Transform child in transform.children)
            {
                GameObject childClone = child.gameObject.CloneTree(map);
                childClone.activeSelf = child.gameObject.activeSelf;
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in components)
            {
                var b = c as MonoBehaviour;
                if (b != null)
                {
                    if (b.isOn)
                    {
                        b.isOn = false;
                        Host.Send(b, "OnDisable");
                    }
                    b.StopAllCoroutines();
                    if (b.awoken)
                    {
                        Host.Send(b, "OnDestroy");
                    }
                }
                c.destroyed = true;
            }
            destroyed = true;
            if (transform.parent != null)
            {
                transform.parent.children.Remove(transform);
            }
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                if (this is MonoBehaviour)
                {
                    ((MonoBehaviour)this).Refresh();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        internal void Refresh()
        {
            if (destroyed)
            {
                return;
            }
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
            bool on = enabled && gameObject.activeInHierarchy;
            if (on != isOn)
            {
                isOn = on;
                if (!on)
                {
                    StopAllCoroutines();
                }
                Host.Send(this, on ? "OnEnable" : "OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Host.Find(GetType(), methodName);
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.stopped = true;
            }
        }

        // Stops only the coroutines that were started by this name.
        public void StopCoroutine(string methodName)
        {
            Host.coroutines.ForEach(c => c.stopped |= c.owner == this && c.method == methodName);
        }

        public void StopAllCoroutines()
        {
            Host.coroutines.ForEach(c => c.stopped |= c.owner == this);
        }

        // Runs even while the object is inactive, but not after it is destroyed.
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () =>
            {
                if (!destroyed)
                {
                    Host.Send(this, methodName);
                }
            }));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            // Only OnEnable is sent here, whereas Unity's CreateInstance calls Awake before
            // OnEnable.
            Host.Send(o, "OnEnable");
            return o;
        }
    }
}
