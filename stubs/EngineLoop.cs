// Stand-in for the Unity engine: the simulated frame loop (clocks, Start, Update, Invoke, coroutines) that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every simulated frame advances the clocks by exactly this step, so Time.deltaTime is
        /// always this value times timeScale, whereas in Unity the frame time follows real
        /// rendering speed.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        // Every exception thrown inside Awake, Start, Update, an Invoke or a coroutine step, in order.
        public static readonly List<Exception> errors = new List<Exception>();

        internal static readonly HashSet<GameObject> sceneObjects = new HashSet<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static double time;
        internal static double realtime;
        internal static int frameCount;
        internal static float timeScale = 1f;
        internal static int awakeSuspended;

        const double Epsilon = 1e-5;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        sealed class PendingInvoke
        {
            public MonoBehaviour target;
            public MethodInfo method;
            public double at;
            public int frame;
        }

        public static void Frame()
        {
            frameCount++;
            realtime += FrameTime;
            time += FrameTime * timeScale;

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Call(b, "Update");
                }
            }
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (invoke.frame < frameCount && time + Epsilon >= invoke.at && invokes.Remove(invoke) && !invoke.target.destroyed)
                {
                    Invoke(invoke.target, invoke.method);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.lastFrame < frameCount && IsDue(c))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Run(float seconds)
        {
            double end = realtime + seconds;
            while (realtime + Epsilon < end)
            {
                Frame();
            }
        }

        // A fresh scene: every scene object destroyed, no coroutines or invokes, clocks at 0, errors cleared.
        public static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(sceneObjects))
            {
                Object.Destroy(go);
            }
            sceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            errors.Clear();
            time = 0;
            realtime = 0;
            frameCount = 0;
            timeScale = 1f;
            awakeSuspended = 0;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine(e);
            errors.Add(e);
        }

        // Finds a parameterless instance method of any visibility declared by the class or its bases.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methods[type] = byName;
            }
            if (!byName.TryGetValue(name, out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                byName[name] = found;
            }
            return found;
        }

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo method = FindMethod(b.GetType(), name);
            if (method != null)
            {
                Invoke(b, method);
            }
        }

        static void Invoke(MonoBehaviour b, MethodInfo method)
        {
            try
            {
                // A Start written as a coroutine runs as one, as the engine does.
                if (method.Invoke(b, null) is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void RunAwake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string methodName, float delay)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName);
            if (method == null)
            {
                Report(new MissingMethodException("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called."));
                return;
            }
            invokes.Add(new PendingInvoke { target = target, method = method, at = time + delay, frame = frameCount });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException("routine");
            }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Report(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static bool IsDue(Coroutine c)
        {
            if (c.waitFor != null)
            {
                return c.waitFor.done;
            }
            return time + Epsilon >= c.resumeAt && realtime + Epsilon >= c.resumeAtRealtime;
        }

        // Runs the routine up to its next yield and notes what it waits for.
        static void Step(Coroutine c)
        {
            c.lastFrame = frameCount;
            c.waitFor = null;
            c.resumeAt = 0;
            c.resumeAtRealtime = 0;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            // Any other yielded value, null included, resumes the routine on the next frame; in
            // Unity, WaitForEndOfFrame resumes at the end of the current frame and an
            // AsyncOperation waits until it completes.
            object yielded = c.routine.Current;
            if (yielded is WaitForSeconds wait)
            {
                c.resumeAt = time + wait.seconds;
            }
            else if (yielded is WaitForSecondsRealtime realtimeWait)
            {
                c.resumeAtRealtime = realtime + realtimeWait.seconds;
            }
            else if (yielded is Coroutine other)
            {
                c.waitFor = other;
            }
            else if (yielded is IEnumerator nested)
            {
                c.waitFor = StartCoroutine(c.owner, nested);
            }
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner)
                {
                    c.done = true;
                }
            }
        }

        internal static void Forget(MonoBehaviour owner)
        {
            StopCoroutinesOf(owner);
            invokes.RemoveAll(i => i.target == (object)owner);
        }
    }
}
