// Stand-in for the Unity engine's player loop, for the example and the tests: Engine.Frame runs
// one frame (Start, Update, coroutines), Engine.PressKey holds a key down during the next frame,
// and Engine.Clear unloads the scene. Time, Input, KeyCode and WaitForSeconds read from it.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        private static List<Routine> _routines = new List<Routine>();
        private static HashSet<KeyCode> _keysPressed = new HashSet<KeyCode>();
        private static int _frame;
        private static double _time;

        private class Routine
        {
            public IEnumerator body;
            public int resumeFrame;
            public float resumeTime;
        }

        /// <summary>
        /// One frame of the given length: Start once before the first Update, then Update, on every
        /// enabled behaviour of every active object, then the coroutines whose wait is over.
        /// </summary>
        public static void Frame(float seconds)
        {
            _frame++;
            _time += seconds;
            Time.deltaTime = seconds;
            Time.time = (float)_time;
            keysDown = _keysPressed;
            _keysPressed = new HashSet<KeyCode>();

            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.enabled)
                    {
                        live.Add(behaviour);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    call(behaviour, "Start", null);
                }
            }
            foreach (MonoBehaviour behaviour in live)
            {
                call(behaviour, "Update", null);
            }
            foreach (Routine routine in _routines.ToArray())
            {
                if (_frame >= routine.resumeFrame && Time.time >= routine.resumeTime)
                {
                    step(routine);
                }
            }
            keysDown.Clear();
        }

        public static void PressKey(KeyCode key)
        {
            _keysPressed.Add(key);
        }

        /// <summary>
        /// Unloads the scene: OnDestroy on every awoken behaviour, then every object, coroutine and
        /// key is forgotten.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component component in go.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.awoken)
                    {
                        call(behaviour, "OnDestroy", null);
                    }
                }
            }
            objects.Clear();
            _routines.Clear();
            _keysPressed.Clear();
            keysDown.Clear();
        }

        /// <summary>
        /// Runs the coroutine up to its first yield, as the engine does, and keeps it until it ends.
        /// </summary>
        internal static void startCoroutine(IEnumerator body)
        {
            Routine routine = new Routine();
            routine.body = body;
            _routines.Add(routine);
            step(routine);
        }

        private static void step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                _routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeFrame = _frame + 1;
            routine.resumeTime = Time.time + ((wait == null) ? 0f : wait.seconds);
        }

        /// <summary>
        /// Calls the method, public or not, when the target has it; a method with one parameter gets
        /// the value. Gives back what the method returns.
        /// </summary>
        internal static object call(object target, string methodName, object value)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return null;
            }
            object[] arguments = (method.GetParameters().Length == 0) ? null : new object[] { value };
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>
    /// Suspends a coroutine for that many seconds of game time.
    /// </summary>
    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
