// Stand-in for the Unity engine: the frame loop, and the hooks its host (the example, the tests)
// uses to run frames, press a key, send focus and tear the scene down.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator body, float time)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static KeyCode? pressed;

        // Set by Application.Quit.
        public static bool Quitted { get; internal set; }

        // The key is released in the next frame.
        public static void PressKey(KeyCode key) => pressed = key;

        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour behaviour in Behaviours()) behaviour.Call("OnApplicationFocus", focus);
        }

        public static void Frame(float deltaTime = 1 / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.keyUp = pressed;
            pressed = null;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour == null || !behaviour.gameObject.activeSelf) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                behaviour.Call("FixedUpdate");
                behaviour.Call("Update");
            }
            foreach (var routine in routines.Where(r => r.time <= Time.time).ToList())
            {
                routines.Remove(routine);
                if (routine.owner != null) Resume(routine.owner, routine.body);
            }
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target != null) invoke.target.Call(invoke.method);
            }
            Input.keyUp = null;
        }

        public static void DestroyAll()
        {
            foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
            routines.Clear();
            invokes.Clear();
            pressed = null;
            Quitted = false;
        }

        // Runs a coroutine to its next yield; WaitForSeconds waits game time, anything else one frame.
        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add((owner, body, Time.time + (body.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList();
    }
}
