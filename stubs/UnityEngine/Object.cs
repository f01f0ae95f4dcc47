// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and
// RectTransform: a plain object tree with components, tags, active state, sibling order and prefab copies.
// It is not Unity; it holds only the members that the project's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        internal virtual bool IsDestroyed => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDestroyed;
            bool bNull = b is null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// In this stub the object is destroyed at once, detaching it and marking its subtree,
        /// whereas Unity delays destruction until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.MarkDestroyed();
                gameObject.transform.SetParent(null);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        // Copies the prefab tree: references inside it point to the copies, events start empty.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // The rotation argument is ignored here, and the original must be a GameObject,
            // whereas Unity also clones components directly and applies the rotation.
            var map = new Dictionary<Object, Object>();
            GameObject copy = ((GameObject)(Object)original).Copy(map);
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                            field.SetValue(component, mapped);
                        else if (value is UnityEventBase)
                            field.SetValue(component, Activator.CreateInstance(value.GetType()));
                    }
                }
            }
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            return (T)(Object)copy;
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public string tag { get; set; } = "Untagged";
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            // Every object here starts with a RectTransform, unlike Unity, where new GameObject
            // gets a plain Transform.
            var rectTransform = new RectTransform();
            rectTransform.gameObject = this;
            components.Add(rectTransform);
            Host.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This stub only sets the flag, while Unity also sends OnEnable or OnDisable to the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Descendants().SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        // This object and its active descendants, depth first in sibling order.
        internal IEnumerable<GameObject> Descendants()
        {
            yield return this;
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf).ToList())
                foreach (GameObject g in child.gameObject.Descendants())
                    yield return g;
        }

        /// <summary>
        /// A tag that matches nothing gives null here, while Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.ActiveObjects().FirstOrDefault(g => g.tag == tag);

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Transform child in transform.children)
                child.gameObject.MarkDestroyed();
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(map.Count == 0 ? name + "(Clone)" : name);
            Host.roots.Remove(copy);
            copy.activeSelf = activeSelf;
            copy.tag = tag;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in components.Skip(1))
            {
                var clone = (Component)component.ShallowCopy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool IsDestroyed => destroyed || gameObject.IsDestroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        // What the component draws, for the `show` command; null when nothing.
        internal virtual string Describe() => null;

        // The engine's own work each frame (physics, video).
        internal virtual void Step() { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a message by name, private too, as Unity does; an exception is logged, as in Unity's console.
        internal void SendMessage(string methodName)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(GetType(), methodName)] = method;
            }
            if (method != null)
                Host.Guarded(() => method.Invoke(this, null));
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Transform parent => parentTransform;

        public Vector3 position
        {
            // World position is the sum of local positions up the tree, ignoring the parent scale
            // and rotation that Unity applies.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                Host.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else if (!gameObject.destroyed)
                Host.roots.Add(gameObject);
        }

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parentTransform == null ? Host.roots.IndexOf(gameObject) : parentTransform.children.IndexOf(this);

        /// <summary>
        /// Root objects keep their order in this stub, unlike Unity, where a root's sibling index
        /// reorders the scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = parentTransform?.children;
            if (siblings == null)
                return;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Returns localPosition as is, without the anchors and pivot that Unity's
            // anchoredPosition is measured from.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
