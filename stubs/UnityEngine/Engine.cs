// Stand-in only: drives the engine's frame (physics, Start/Update, tweens, LateUpdate, destroys) for the player and tests.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// Pixels, (0,0) at the bottom left.
        public static Vector3 mousePosition;
        public static bool mouseButton;
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool quitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<Object, float> timedDestroy = new Dictionary<Object, float>();

        static bool lastButton;
        static Vector3 lastMouse;
        static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> messages = new Dictionary<(Type, string, bool), MethodInfo>();

        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Input.buttonDown = mouseButton && !lastButton;
            Input.buttonUp = !mouseButton && lastButton;
            lastButton = mouseButton;
            Input.mouseDelta = mousePosition - lastMouse;
            lastMouse = mousePosition;
            Input.keysDown = new HashSet<KeyCode>(keys);
            Input.keysDown.ExceptWith(lastKeys);
            Input.keysUp = new HashSet<KeyCode>(lastKeys);
            Input.keysUp.ExceptWith(keys);
            lastKeys = new HashSet<KeyCode>(keys);

            // Physics runs once per Step with the whole dt, and no FixedUpdate is sent, whereas
            // Unity steps physics at a fixed timestep, several times or not at all in a frame.
            Physics2D.Simulate(dt);
            var list = Behaviours();
            foreach (var b in list)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start", null, false);
                }
            }
            foreach (var b in list)
            {
                if (b.started && Runs(b)) Send(b, "Update", null, false);
            }
            DG.Tweening.DOTween.Tick(dt);
            foreach (var b in Behaviours())
            {
                if (b.started && Runs(b)) Send(b, "LateUpdate", null, false);
            }
            foreach (var o in new List<Object>(timedDestroy.Keys))
            {
                if ((timedDestroy[o] -= dt) > 0) continue;
                timedDestroy.Remove(o);
                Object.Destroy(o);
            }
            DestroyPending();
        }

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            PrefabLoader.ResetState();
            mousePosition = Vector3.zero;
            mouseButton = false;
            keys.Clear();
            quitRequested = false;
            lastButton = false;
            lastMouse = Vector3.zero;
            lastKeys.Clear();
            Input.buttonDown = Input.buttonUp = false;
            Input.mouseDelta = Vector3.zero;
            Input.keysDown.Clear();
            Input.keysUp.Clear();
            Time.deltaTime = 0f;
            // Reset fixes the screen at 1080 by 1920 and the platform at Android, whatever the
            // host, while Unity reports the real device.
            Screen.width = 1080;
            Screen.height = 1920;
            Application.platform = RuntimePlatform.Android;
            Application.systemLanguage = Application.DeviceLanguage();
            Application.targetFrameRate = -1;
            Physics2D.ResetState();
            DG.Tweening.DOTween.ResetState();
            StubServices.ResetState();
        }

        public static void SetFocus(bool focused)
        {
            foreach (var b in ActiveComponents<MonoBehaviour>()) Send(b, "OnApplicationFocus", focused, true);
        }

        /// Components of type T (or derived) on live scene objects active in hierarchy, in creation order.
        internal static IEnumerable<T> ActiveComponents<T>() where T : Component
        {
            foreach (var c in components.ToArray())
            {
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) yield return t;
            }
        }

        /// Calls the message, private or public, on every MonoBehaviour of go.
        internal static void SendMessage(GameObject go, string method, object arg)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed) Send(b, method, arg, true);
            }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake", null, false);
        }

        /// Awakes every behaviour not yet awoken under go, as far as the objects are active.
        internal static void AwakeTree(GameObject go)
        {
            if (!go.inScene || go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed) Awake(b);
            }
            foreach (var child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var c in components)
            {
                if (c is MonoBehaviour b) list.Add(b);
            }
            return list;
        }

        static void Send(MonoBehaviour b, string name, object arg, bool with_arg)
        {
            var key = (b.GetType(), name, with_arg);
            if (!messages.TryGetValue(key, out var m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = candidate.GetParameters().Length;
                        if (candidate.Name == name && (n == 0 || (with_arg && n == 1))) { m = candidate; break; }
                    }
                }
                messages[key] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // The exception is rethrown with its own stack trace and ends the Step, so later
                // behaviours, tweens and destroys of this frame do not run; Unity logs it and goes
                // on.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components) c.destroyed = true;
                go.transform.Attach(null);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }
    }
}
