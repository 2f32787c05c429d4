// Stand-in for the game engine (Unity): the frame loop that the host drives (Engine.Reset,
// Engine.Step), messages, delayed Destroy, and the engine's statics (Time, Input, Application,
// Cursor, Screen). Written from what src/ calls; see shared/engine.md.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Object, int> pendingDestroy = new Dictionary<Object, int>(System.Collections.Generic.ReferenceEqualityComparer.Instance);
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        // HOST: empties the scene and resets time, input and Random's seed.
        public static void Reset()
        {
            scene.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Physics.Reset();
            Input.Reset();
            Time.frameCount = 0;
            Random.rng = new System.Random(1);
            Application.quitCalled = false;
        }

        // HOST: runs one frame of Time.deltaTime seconds.
        public static void Step()
        {
            Time.frameCount++;
            MonoBehaviour[] all = Behaviours();
            foreach (var b in all)
                if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake", null); }
            foreach (var b in all)
                if (b.awoken && !b.started && b.enabled && Runs(b)) { b.started = true; Call(b, "Start", null); }
            // FixedUpdate runs exactly once per frame, unlike Unity, which may run it zero or
            // several times in one frame.
            Send("FixedUpdate");
            Physics.Step();
            // No LateUpdate is ever sent, unlike Unity, which calls it after Update every frame.
            Send("Update");
            Send("OnGUI");
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.resumeFrame <= Time.frameCount) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var cam in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
                foreach (var b in cam.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray())
                    Call(b, "OnRenderImage", null);
            foreach (var due in pendingDestroy.Where(p => p.Value <= Time.frameCount).Select(p => p.Key).ToArray())
            {
                pendingDestroy.Remove(due);
                DestroyNow(due);
            }
            Input.down.Clear();
        }

        static MonoBehaviour[] Behaviours() => scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
        static bool Runs(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        static void Send(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.enabled && Runs(b)) Call(b, message, null);
        }

        // Invokes the method of that name that the behaviour's class has, with value as its one
        // argument (converted where a number meets another number type); nothing if it has none.
        internal static void Call(MonoBehaviour b, string name, object value)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
            if (m == null) return;
            var ps = m.GetParameters();
            var args = new object[ps.Length];
            if (ps.Length > 0)
                args[0] = value is System.IConvertible && !ps[0].ParameterType.IsInstanceOfType(value) ? System.Convert.ChangeType(value, ps[0].ParameterType) : value;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            int frame = Time.frameCount + (delay <= 0 ? 0 : (int)System.Math.Ceiling(delay / Time.deltaTime - 1e-4));
            if (!pendingDestroy.TryGetValue(obj, out int earlier) || frame < earlier) pendingDestroy[obj] = frame;
        }

        static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            obj.destroyed = true;
            if (obj is Component c) c.gameObject.components.Remove(c);
            if (obj is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                foreach (var part in Descendants(g))
                {
                    part.destroyed = true;
                    part.components.ForEach(x => x.destroyed = true);
                    scene.Remove(part);
                }
            }
        }

        static IEnumerable<GameObject> Descendants(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(t => Descendants(t.gameObject)));
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds, in Update as in FixedUpdate, unlike Unity, where
        /// deltaTime follows the real frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        // HOST: a key newly held is "down" in the next frame.
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (!isHeld) { held.Remove(key); down.Remove(key); }
            else if (held.Add(key)) down.Add(key);
        }

        // HOST: "Horizontal", "Vertical", "Mouse X", "Mouse Y" or "Mouse ScrollWheel".
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void Reset() { held.Clear(); down.Clear(); axes.Clear(); }
    }

    public static class Application
    {
        // HOST: raised by Quit, read by the host to end.
        public static bool quitCalled { get; internal set; }
        /// <summary>
        /// This only raises the flag the host reads, whereas Unity's Quit closes the running
        /// player.
        /// </summary>
        public static void Quit() { quitCalled = true; }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed, unlike Unity, which reports the real window or screen size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }
}
