// Stand-in for the Unity engine: objects, components and the scene they live in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; } = "";

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Serialization.Clone(original);

        /// <summary>
        /// The rotation argument is ignored, while Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Serialization.Clone(original);
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj) => Engine.MarkDestroy(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool inScene = true;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag, while Unity also sends OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T), true);

        internal Component AddComponent(Type type, bool editorDefaults)
        {
            // Adding sends no message, while Unity calls Awake and OnEnable at once on an active
            // object.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (editorDefaults) Serialization.FillEmpty(c);
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T made = (T)Activator.CreateInstance(typeof(T), true);
            Serialization.FillEmpty(made);
            return made;
        }
    }

    public class Transform : Component
    {
        private Vector3 local;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 localPosition { get => local; set => local = value; }

        public Vector3 lossyScale => parentTransform is null ? localScale : Multiply(parentTransform.lossyScale, localScale);

        // World position = parent's world position + parent's world scale x local position.
        public Vector3 position
        {
            get => parentTransform is null ? local : parentTransform.position + Multiply(parentTransform.lossyScale, local);
            set
            {
                if (parentTransform is null) { local = value; return; }
                Vector3 offset = value - parentTransform.position, scale = parentTransform.lossyScale;
                local = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
            }
        }

        /// <summary>
        /// Reads always give identity and writes are dropped, while Unity stores the rotation.
        /// </summary>
        public Quaternion rotation { get => Quaternion.identity; set { } }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        private static Vector3 Multiply(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        private static float Divide(float a, float b) => b == 0 ? 0 : a / b;
    }
}
