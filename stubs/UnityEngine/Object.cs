// Stand-in for the Unity engine: its objects, GameObjects and scripts, with only the members the
// game's scripts and the host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction here happens at once, including the OnDestroy call and the removal from the
        /// scene list, whereas Unity's Object.Destroy waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Component component in go.components.ToArray()) Destroy(component);
                EngineLoop.objects.Remove(go);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour) behaviour.Call("OnDestroy");
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        // Prefabs here are blank placeholders, so a copy is a new empty object of that name.
        public static GameObject Instantiate(GameObject original) => new GameObject(original.name);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineLoop.objects.Where(go => go.activeSelf)
                .SelectMany(go => go.components.Prepend<Object>(go)).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            if (inScene) EngineLoop.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake runs here even when the GameObject is inactive, unlike Unity, which waits
            // until the object is first activated.
            if (component is MonoBehaviour behaviour) behaviour.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => EngineLoop.Resume(this, routine);

        public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) =>
            EngineLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName);

        // Engine messages (Awake, Start, Update...) reach private methods by name, as in Unity.
        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}
