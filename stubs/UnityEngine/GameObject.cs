// Stands in for the Unity engine's GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder, template, keep;
        internal int depth;
        internal bool activeSelfValue = true, pending;
        public Transform transform { get; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            this.components.Add(transform);
            Engine.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => !destroyed && !transform.root.gameObject.template;
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            Engine.ActiveChanged(this, was);
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform c in transform.Cast<Transform>().ToArray()) c.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }
        public bool CompareTag(string t) => tag == t;
        // Unity 4 shortcuts to the object's engine components.
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
        public Renderer renderer => GetComponent<Renderer>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        public Component AddComponent(Type type) => Engine.AddComponent(this, type, false);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // When no live component matches, Unity returns null; here a placeholder object
            // instead gets one added through Engine.AutoAdd and returns it, and only a
            // non-placeholder gives null.
            return placeholder ? Engine.AutoAdd(this, type) : null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        // A placeholder that has none of them holds them as placeholder arrays do (the callers index them).
        public Component[] GetComponents(Type type)
        {
            // Unity gives an empty array when nothing matches; a placeholder here first adds
            // Engine.PlaceholderArrayLength components of the type, so the result has that many
            // entries.
            if (placeholder && !components.Any(c => !c.destroyed && type.IsInstanceOfType(c)))
                for (int i = 0; i < Engine.PlaceholderArrayLength; i++) Engine.AutoAdd(this, type);
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component GetComponentInChildren(Type type)
        {
            var c = Collect(type, false).FirstOrDefault();
            return c != null ? c : placeholder ? Engine.AutoAdd(this, type) : null;
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Collect(type, includeInactive).ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect(typeof(T), includeInactive).Cast<T>().ToArray();
        internal IEnumerable<Component> Collect(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (Transform t in transform.Cast<Transform>().ToArray())
                foreach (var c in t.gameObject.Collect(type, includeInactive)) yield return c;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Message(new[] { this }, methodName, value, options);
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) =>
            Engine.Message(Collect(typeof(Transform), false).Select(t => t.gameObject).ToArray(), methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var list = new List<GameObject>();
            for (var t = transform; t != null; t = t.parent) list.Add(t.gameObject);
            Engine.Message(list.ToArray(), methodName, value, options);
        }

        public static GameObject Find(string name) => Engine.Find(name);
    }
}
