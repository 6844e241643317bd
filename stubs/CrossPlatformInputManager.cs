// Stand-in for Unity's Standard Assets cross-platform input: named virtual buttons that the host
// presses and releases; a press or release is seen for the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, int> s_Down = new Dictionary<string, int>();
        static Dictionary<string, int> s_Up = new Dictionary<string, int>();
        static HashSet<string> s_Held = new HashSet<string>();

        internal static void Clear()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_Held.Clear();
        }

        public static void SetButtonDown(string name)
        {
            s_Down[name] = Time.frameCount + 1;
            s_Held.Add(name);
        }
        public static void SetButtonUp(string name)
        {
            s_Up[name] = Time.frameCount + 1;
            s_Held.Remove(name);
        }

        public static bool GetButtonDown(string name)
        {
            return s_Down.TryGetValue(name, out int frame) && frame == Time.frameCount;
        }
        public static bool GetButtonUp(string name)
        {
            return s_Up.TryGetValue(name, out int frame) && frame == Time.frameCount;
        }
        public static bool GetButton(string name)
        {
            return s_Held.Contains(name);
        }
    }
}
