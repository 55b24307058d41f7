// Stand-in for the Unity player loop. Engine is not Unity API: the host and the tests drive the frames with it
// (Step, Run), start a new scene with Reset, and read quit after Application.Quit. Time is simulated, 0.02 s a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static bool quit;
        internal static long frame;
        internal static double now;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray())
                DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Physics2D.overlaps.Clear();
            Resources.prefabs.Clear();
            PlayerPrefs.Open(null);
            Input.Clear();
            Random.rnd = new System.Random(1);
            quit = false;
            now = 0;
            frame = 0;
            Time.deltaTime = FrameTime;
        }

        public static void Run(float seconds)
        {
            double end = now + seconds - FrameTime / 2;
            while (now < end && !quit)
                Step();
        }

        public static void Step()
        {
            frame++;
            now += FrameTime;
            Time.deltaTime = FrameTime;
            Input.NextFrame();
            foreach (var b in Live())
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame, depending on elapsed real time.
            foreach (var b in Live())
                Call(b, "FixedUpdate");
            Physics2D.Step(FrameTime);
            foreach (var b in Live())
                Call(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (c.frame < frame && c.resumeAt <= now + 1e-6 && coroutines.Contains(c))
                    Advance(c);
            foreach (var i in invokes.Where(i => i.at <= now + 1e-6).ToArray())
                if (invokes.Remove(i) && !i.owner.destroyed)
                    Call(i.owner, i.method);
            DG.Tweening.DOTween.Tick(FrameTime);
            foreach (var d in doomed.Where(d => d.at <= now + 1e-6).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static MonoBehaviour[] Live() => behaviours.Where(b => b.enabled && b.gameObject.live && !b.destroyed).ToArray();

        internal static void Advance(Coroutine c)
        {
            c.frame = frame;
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
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            // Yielding another coroutine resumes next frame here, instead of waiting for it to
            // finish as Unity does.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? now + w.seconds : now;
        }

        public static void Broadcast(string message, object arg)
        {
            foreach (var b in Live())
                Call(b, message, arg);
        }

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null)
                return;
            try
            {
                var ps = m.GetParameters();
                m.Invoke(b, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null))
                doomed.Add((obj, now + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                bool wasLive = g.live;
                g.live = false;
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (wasLive)
                        b.Deactivate();
                    if (b.awoken)
                        Call(b, "OnDestroy");
                }
                g.transform._parent?.children.Remove(g.transform);
                g.transform._parent = null;
                foreach (var c in g.components)
                    Forget(c);
                objects.Remove(g);
                g.destroyed = true;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && c.gameObject.live)
                    b.Deactivate();
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else
                obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                behaviours.Remove(b);
                coroutines.RemoveAll(x => x.owner == b);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Moves only inside Step and stays fixed between calls, unlike Unity's clock.
        /// </summary>
        public static float time => (float)Engine.now;
        public static float deltaTime = Engine.FrameTime;
        public static float fixedDeltaTime = Engine.FrameTime;
        /// <summary>
        /// Same value as time here; in Unity it counts real seconds regardless of time scale.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.now;
    }
}
