// Stand-in for the Standard Assets' CrossPlatformInputManager: virtual axes and buttons that the
// host sets in place of touches.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Dictionary<string, float> lastFrameAxes = new Dictionary<string, float>();
        private static readonly HashSet<string> held = new HashSet<string>(), released = new HashSet<string>();

        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

        /// <summary>The axis' change since the last frame.</summary>
        public static float GetDelta(string name) { return GetAxis(name) - (lastFrameAxes.TryGetValue(name, out float v) ? v : 0f); }

        public static bool GetButton(string name) { return held.Contains(name); }

        /// <summary>True in the frame the button was released.</summary>
        public static bool GetButtonUp(string name) { return released.Contains(name); }

        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButtonDown(string name) { held.Add(name); }

        public static void SetButtonUp(string name)
        {
            if (held.Remove(name)) released.Add(name);
        }

        internal static void EndFrame()
        {
            released.Clear();
            lastFrameAxes = new Dictionary<string, float>(axes);
        }

        internal static void Reset()
        {
            axes.Clear(); held.Clear(); released.Clear();
            lastFrameAxes = new Dictionary<string, float>();
        }
    }
}
