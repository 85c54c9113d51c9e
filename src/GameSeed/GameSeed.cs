/*
 * Extension methods let any component call methods by name on every script of its GameObject, set
 * fields or properties by name, add a component only when it is missing, and get one shared prefab
 * creator per owner and key. Send with Main defers the call to GameCMDListener's queue, which its
 * next Update drains. GamePRFCreator instantiates its prefab from Resources, applies name-value
 * pairs through SetProp, and tracks live and deactivated cached instances. Each instance it hands
 * out is reported to the owner by a named message.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameSeed.Component;
using UnityEngine;

namespace GameSeed
{
    public enum GSSendType
    {
        AtOnce, // called now
        Main    // queued, called on the main thread in the next frame
    }

    public static class GameSeedExtensions
    {
        /// <summary>
        /// Non-public members are included so that private handlers can receive messages; static
        /// members are not searched.
        /// </summary>
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Keyed by owner and key together, so two owners asking for the same prefab key get
        /// separate creators.
        /// </summary>
        static readonly Dictionary<(UnityEngine.Component, string), GamePRFCreator> _Creators = new Dictionary<(UnityEngine.Component, string), GamePRFCreator>();

        public static T GetOrAddC<T>(this UnityEngine.Component component) where T : UnityEngine.Component, new()
        {
            T found = component.GetComponent<T>();
            // Unity's overloaded != treats a destroyed component as missing too.
            return found != null ? found : component.gameObject.AddComponent<T>();
        }

        public static void Send(this UnityEngine.Component component, string method, GSSendType type = GSSendType.AtOnce, params object[] args)
        {
            component.gameObject.Send(method, type, args);
        }

        // Calls the method of that name, private too, on each script of the object; one that
        // returns IEnumerator runs as a coroutine. No receiver, no call.
        public static void Send(this GameObject go, string method, GSSendType type = GSSendType.AtOnce, params object[] args)
        {
            if (type == GSSendType.Main)
            {
                // The queued call is re-sent as AtOnce, so it runs once GameCMDListener drains the
                // queue, no earlier than its next Update.
                GameCMDListener.MainQueue.Enqueue(() => go.Send(method, GSSendType.AtOnce, args));
                return;
            }
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                // Only the name and the parameter count are matched; when the argument types
                // differ from the parameters, Invoke throws.
                MethodInfo info = behaviour.GetType().GetMethods(Members)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                // A script without the method is skipped, and a return value other than
                // IEnumerator is dropped.
                if (info != null && info.Invoke(behaviour, args) is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
        }

        public static void SetProp(this GameObject go, string name, object value)
        {
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                // A field wins over a property of the same name; a script having neither is
                // silently skipped.
                FieldInfo field = behaviour.GetType().GetField(name, Members);
                if (field != null)
                {
                    field.SetValue(behaviour, value);
                }
                else
                {
                    behaviour.GetType().GetProperty(name, Members)?.SetValue(behaviour, value);
                }
            }
        }

        // The one creator of that owner and key.
        public static GamePRFCreator GetCrtr(this UnityEngine.Component owner, string key)
        {
            GamePRFCreator creator;
            if (!_Creators.TryGetValue((owner, key), out creator))
            {
                creator = new GamePRFCreator(owner, key);
                _Creators.Add((owner, key), creator);
            }
            return creator;
        }
    }

    /// <summary>
    /// Makes the instances of the prefab named by Key, and keeps them, live or cached.
    /// </summary>
    public class GamePRFCreator
    {
        readonly UnityEngine.Component _Owner;
        readonly List<GameObject> _Live = new List<GameObject>();
        readonly List<GameObject> _Cache = new List<GameObject>();

        public GamePRFCreator(UnityEngine.Component owner, string key)
        {
            _Owner = owner;
            Key = key;
        }

        public string Key { get; private set; }

        public void Add(params object[] nameValuePairs)
        {
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Key));
            // Arguments are read in pairs, so Add("Data", text) sets Data to text; an odd last
            // argument is ignored and Add() only instantiates.
            for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
            {
                go.SetProp((string)nameValuePairs[i], nameValuePairs[i + 1]);
            }
            _Live.Add(go);
            Created(go);
        }

        public GameObject Get()
        {
            // The most recently added live instance, or null when none is live.
            return GetAll().LastOrDefault();
        }

        public List<GameObject> GetAll()
        {
            // Destroyed instances compare equal to null in Unity and are pruned here before the
            // copy is returned.
            _Live.RemoveAll(go => go == null);
            return new List<GameObject>(_Live);
        }

        public void RemoveAll()
        {
            // Destroy in Unity takes effect at the end of the frame; the lists are cleared at
            // once.
            foreach (GameObject go in _Live.Concat(_Cache))
            {
                UnityEngine.Object.Destroy(go);
            }
            _Live.Clear();
            _Cache.Clear();
        }

        public void CacheAll()
        {
            foreach (GameObject go in GetAll())
            {
                // Cached instances stay in the scene but inactive until GetCache reuses them.
                go.SetActive(false);
                _Cache.Add(go);
            }
            _Live.Clear();
        }

        public void GetCache()
        {
            _Cache.RemoveAll(go => go == null);
            // With nothing cached, a fresh instance with no properties set is made, and Add
            // reports it to the owner.
            if (_Cache.Count == 0)
            {
                Add();
                return;
            }
            // The oldest cached instance is reused first.
            GameObject cached = _Cache[0];
            _Cache.RemoveAt(0);
            cached.SetActive(true);
            _Live.Add(cached);
            Created(cached);
        }

        // The owner hears of each instance it gets through On{Key}Create, as OnLockCreate.
        void Created(GameObject go)
        {
            _Owner.Send("On" + Key + "Create", GSSendType.AtOnce, go);
        }
    }
}
