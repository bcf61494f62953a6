// Stand-in for the Unity engine: keys, Input and Time. Keys are fed and frames are run by the host
// through the members marked as the stand-in's own.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Backspace,
        Return,
        Space,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return pressed.Contains(key) || held.Contains(key);
        }

        /// <summary>
        /// The stand-in's own: the key goes down for the next frame only.
        /// </summary>
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>
        /// The stand-in's own: the key goes down for the next frame and stays held until Release.
        /// </summary>
        public static void Hold(KeyCode key)
        {
            pressed.Add(key);
            held.Add(key);
        }

        /// <summary>
        /// The stand-in's own.
        /// </summary>
        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return PlayerLoop.step; }
        }

        public static float time
        {
            get { return (float)PlayerLoop.time; }
        }

        public static int frameCount
        {
            get { return PlayerLoop.frameCount; }
        }

        /// <summary>
        /// The stand-in's own: runs one frame.
        /// </summary>
        public static void RunFrame()
        {
            PlayerLoop.RunFrame();
        }

        /// <summary>
        /// The stand-in's own: runs frames until that much game time has passed.
        /// </summary>
        public static void Run(float seconds)
        {
            double end = PlayerLoop.time + seconds;
            while (PlayerLoop.time < end - PlayerLoop.epsilon)
            {
                PlayerLoop.RunFrame();
            }
        }
    }
}
