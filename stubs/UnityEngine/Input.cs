// Stand-in for the engine's input: mouse, keys and (no) touches, fed by Engine's input fields once a frame.
namespace UnityEngine
{
    public enum KeyCode { Escape = 27, A = 97 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool buttonDown, buttonUp;
        internal static Vector3 mouseDelta;
        internal static System.Collections.Generic.HashSet<KeyCode> keysDown = new System.Collections.Generic.HashSet<KeyCode>();
        internal static System.Collections.Generic.HashSet<KeyCode> keysUp = new System.Collections.Generic.HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
        public static bool GetMouseButton(int button) { return button == 0 && Engine.mouseButton; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }

        /// "Mouse X" / "Mouse Y": the mouse's move in pixels since the last frame.
        public static float GetAxis(string axis)
        {
            return axis == "Mouse X" ? mouseDelta.x : axis == "Mouse Y" ? mouseDelta.y : 0f;
        }

        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return new Touch(); }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
    }
}
