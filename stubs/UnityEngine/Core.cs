// Stand-in for the Unity engine's object model: only the members that the game's scripts call.
// It draws nothing; see Engine.cs for the frame loop that the host drives.
using System;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable 660, 661 // == compares as the engine does; Equals stays reference equality

namespace UnityEngine
{
    public class HideInInspector: Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Destroy takes effect at once here, whereas Unity waits until the end of the frame; a
        /// destroyed component also stays in its object's list.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            var gameObject = o as GameObject;
            if (gameObject == null)
                return;
            gameObject.components.ForEach(component => component.destroyed = true);
            gameObject.transform.children.ForEach(child => Destroy(child.gameObject));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = Instantiate(original);
            ((GameObject)clone).transform.position = position;
            ((GameObject)clone).transform.rotation = rotation;
            return clone;
        }

        // Clones the prefab's object tree; references that lead inside the prefab lead to the clone's own parts.
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            var root = original as GameObject ?? ((Component)original).gameObject;
            Clone(root, null, map);
            foreach (var copy in map.Values)
            {
                for (var type = copy.GetType(); copy is Component && type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy) as Object;
                        if (!ReferenceEquals(value, null) && map.ContainsKey(value))
                            field.SetValue(copy, map[value]);
                    }
            }
            foreach (var copy in map.Values)
                if (copy is MonoBehaviour)
                    Engine.Register((MonoBehaviour)copy);
            return map[original];
        }

        private static void Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.activeSelf = source.activeSelf;
            clone.components.Clear();
            map[source] = clone;
            foreach (var component in source.components)
            {
                var copy = (Component)component.MemberwiseClone();
                clone.components.Add(copy);
                map[component] = copy;
            }
            clone.transform.children = new List<Transform>();
            clone.transform.parent = null;
            clone.transform.SetParent(parent);
            foreach (var child in source.transform.children)
                Clone(child.gameObject, clone.transform, map);
        }
    }

    public class GameObject: Object
    {
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; internal set; }
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            activeSelf = true;
            if (!Engine.buildingPrefab)
                Engine.objects.Add(this);
            AddComponent(Array.Find(types, typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (var type in types)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity.
            activeSelf = value;
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour && !Engine.buildingPrefab)
                Engine.Register((MonoBehaviour)component);
            return component;
        }

        public T AddComponent<T>() where T: Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>() where T: Component
        {
            return (T)components.Find(component => component is T);
        }
    }

    public class Component: Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T: Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform: Component
    {
        /// <summary>
        /// A parent does not carry this position here: moving a parent moves no child, unlike
        /// Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
        }
    }

    public class RectTransform: Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class Behaviour: Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour: Behaviour
    {
        internal bool started;
    }
}
