// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] internal int sceneHandle = SceneManager.creating;
        [NonSerialized] Transform _transform;
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag that is not defined is assigned.
        /// </summary>
        public string tag = "Untagged";
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(new Transform());
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(GameObject source) // bare copy for Instantiate: no components, not yet activated
        {
            name = source.name; tag = source.tag; isStatic = source.isStatic; activeSelfValue = source.activeSelfValue;
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Transform t) _transform = t;
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (_transform._parent == null || _transform._parent.go.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            activeSelfValue = value;
            // Each behaviour below is brought in line with its object's activity, also one that a parent's
            // deactivation moved out of the hierarchy before its OnDisable was sent.
            Engine.ActiveChanged(this);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (var t in _transform.children.ToArray()) t.go.SetActiveRecursively(state);
            SetActive(state);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(_transform)) return _transform;
                var nt = (Transform)Activator.CreateInstance(type, true);
                nt.go = this; nt.TakeOver(_transform);
                components[components.IndexOf(_transform)] = nt;
                _transform = nt;
                return nt;
            }
            // As the engine does, the components a script requires come first.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.FillSerialized(c, 0);
            Attach(c);
            if (c is MonoBehaviour mb) Engine.Refresh(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var ch in _transform.children.ToArray())
                foreach (var g in ch.go.Tree(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t._parent)
                if (t.go.activeInHierarchy) foreach (var c in t.go.components) if (c is T r) return r;
            return default;
        }

        /// <summary>
        /// Only an exact name matches here; Unity also reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);

        /// <summary>
        /// There is no SendMessageOptions overload: a missing receiver always logs an error, as
        /// Unity's default RequireReceiver does.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && Engine.Find(mb.GetType(), methodName) != null) { found = true; Engine.Call(mb, methodName, false, value); }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
