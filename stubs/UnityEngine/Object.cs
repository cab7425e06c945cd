// Stand-in for the Unity engine: objects, components, behaviours, the hierarchy and the serializer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenu : Attribute { public string fileName; public string menuName; }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Unity's Destroy also takes a delay in seconds; this stub has only the immediate
            // form, queued until the frame ends.
            if (obj != null) Engine.PendingDestroy.Add(obj);
        }

        internal virtual void DestroyNow() { destroyed = true; }

        /// <summary>
        /// Only a GameObject or a component can be cloned here; Unity also instantiates other
        /// objects such as ScriptableObjects.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return Serializer.Clone(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Serializer.Clone(original, position, rotation);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // No Awake or OnEnable is called on the new instance here, unlike Unity's
            // CreateInstance, which calls both.
            var so = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillDefaults(so);
            return so;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag is set that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        internal bool active = true;
        internal Scene scene;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            this.components.Add(transform);
            scene = Engine.Current;
            scene?.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool detached)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            // Turning an object off calls no OnDisable in this stub, while Unity calls it on each
            // enabled component of the subtree.
            if (!was) Activate();
        }

        /// <summary>Awake (once) and OnEnable for this subtree, which has just become active.</summary>
        internal void Activate()
        {
            if (!activeInHierarchy || scene == null || scene.loading) return;
            foreach (var c in components.ToArray()) c.Awaken();
            foreach (var child in transform.children.ToArray()) child.gameObject.Activate();
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var go in child.gameObject.Subtree()) yield return go;
        }

        /// <summary>Moves this subtree into a scene, where it wakes if it is active.</summary>
        internal void PlaceIn(Scene target, bool wake = true)
        {
            foreach (var go in Subtree())
            {
                go.scene?.objects.Remove(go);
                go.scene = target;
                target?.objects.Add(go);
            }
            if (wake) Activate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = Attach(type);
            Serializer.FillDefaults(c);
            if (scene != null && !scene.loading && activeInHierarchy) c.Awaken();
            return c;
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            var own = GetComponent(typeof(T));
            if (own != null) return (T)(object)own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
            {
                // When no component has the method nothing happens here, while Unity's default
                // RequireReceiver option logs an error.
                var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null) Engine.Invoke(c, m, value);
            }
        }

        static IEnumerable<GameObject> Running()
        {
            return Engine.Current == null ? Enumerable.Empty<GameObject>() : Engine.Current.objects.Where(go => go.activeInHierarchy && !go.destroyed);
        }

        public static GameObject Find(string name) { return Running().FirstOrDefault(go => go.name == name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null or an empty array in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Running().FirstOrDefault(go => go.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Running().Where(go => go.tag == tag).ToArray(); }

        /// <summary>
        /// No OnDisable or OnDestroy runs for the removed objects in this stub; Unity calls both.
        /// </summary>
        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            scene?.objects.Remove(this);
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;
        internal bool awoken;

        public GameObject gameObject { get { return gameObjectField; } internal set { gameObjectField = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        internal virtual bool Enabled { get { return true; } }

        /// <summary>Whether this component's callbacks run in that scene now.</summary>
        internal bool Runs(Scene scene)
        {
            return !destroyed && gameObject.scene == scene && Enabled && gameObject.activeInHierarchy;
        }

        internal void Awaken()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            if (Enabled && !destroyed) Engine.Call(this, "OnEnable");
        }

        internal override void DestroyNow()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (value && gameObject.scene != null && !gameObject.scene.loading && gameObject.activeInHierarchy) Awaken();
            }
        }

        internal override bool Enabled { get { return m_Enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            // Unity refuses to start a coroutine on an inactive object and logs an error; this
            // stub runs its first step regardless.
            if (co.Advance() && gameObject.scene != null) gameObject.scene.coroutines.Add(co);
            return co;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentField; } set { SetParent(value); } }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            // Only the world position is kept here; Unity's SetParent also keeps world rotation
            // and scale by default.
            var world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            parentField?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // Parents' rotations take no part in world position here, and rotation ignores the
            // parent, whereas Unity combines both through the parent chain.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                var s = parent.lossyScale;
                var d = value - parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void Translate(Vector3 translation) { position = position + translation; }
    }

    /// <summary>What Unity's serializer does to fields: defaults for new objects and copies for clones.</summary>
    internal static class Serializer
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static bool Plain(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"));
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static void FillDefaults(object target)
        {
            foreach (var f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var root = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(root, map);
            clone.name = root.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component) Copy(pair.Key, pair.Value, map);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            clone.PlaceIn(Engine.Current);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = go.Attach(c.GetType());
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out var inside) ? inside : value;
        }

        /// <summary>
        /// Only primitives, enums, strings, engine objects, UnityEngine structs and lists or arrays
        /// of them are copied; Unity also copies custom serializable classes and structs, which
        /// here keep the new instance's own values.
        /// </summary>
        static void Copy(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(source.GetType()))
            {
                var t = f.FieldType;
                var value = f.GetValue(source);
                if (Plain(t)) f.SetValue(target, Remap(value, map));
                else if (IsList(t) && Plain(t.GetGenericArguments()[0]) && value != null)
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var item in (IList)value) list.Add(Remap(item, map));
                    f.SetValue(target, list);
                }
                else if (t.IsArray && Plain(t.GetElementType()) && value != null)
                {
                    var from = (Array)value;
                    var to = Array.CreateInstance(t.GetElementType(), from.Length);
                    for (int i = 0; i < from.Length; i++) to.SetValue(Remap(from.GetValue(i), map), i);
                    f.SetValue(target, to);
                }
            }
        }
    }
}
