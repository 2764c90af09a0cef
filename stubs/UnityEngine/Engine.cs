// The host side of the engine stand-in: stands in for the Unity player's own loop and device
// (which the game never sees). The start program (stubs/Player) and the tests use it to register
// the scenes, load the first one, run frames and feed input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for the Unity player loop: scenes, frames, and the device's input and screen.
    /// One frame is <see cref="FrameTime"/> seconds of real time (game time = that times
    /// Time.timeScale); in each frame: Start of new components, FixedUpdate and physics for each
    /// fixed step, Update, coroutines, Invoke, LateUpdate, end-of-frame coroutines, deferred
    /// destroys and scene loads. Frames run as fast as they can, except that while a coroutine
    /// waits on a download (WWW) each frame also waits FrameTime of real time.
    /// </summary>
    public static class Engine
    {
        static string s_ResourcesRoot;
        internal static bool s_QuitRequested;

        /// <summary>Real time of one frame, in seconds (1/30).</summary>
        public const float FrameTime = Time.Step;

        /// <summary>The Resources folder that Resources.Load reads (default: "Resources" beside the running program).</summary>
        public static string ResourcesRoot
        {
            get { return s_ResourcesRoot ?? (s_ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources")); }
            set
            {
                s_ResourcesRoot = value;
                Resources.ClearCache();
            }
        }

        /// <summary>Where Debug.Log and friends write (default: standard output).</summary>
        public static TextWriter Log
        {
            get { return s_Log ?? Console.Out; }
            set { s_Log = value; }
        }

        static TextWriter s_Log;

        /// <summary>True once the game has called Application.Quit.</summary>
        public static bool QuitRequested { get { return s_QuitRequested; } }

        /// <summary>Tells what the scene of that build index holds: build creates its objects
        /// (they wake once build returns, as a loaded scene's objects do).</summary>
        public static void RegisterScene(int index, string name, Action build)
        {
            PlayerLoop.RegisterScene(index, name, build);
        }

        /// <summary>Loads a registered scene now (the player's launch of scene 0): destroys the
        /// objects not kept by DontDestroyOnLoad, builds the scene, wakes its objects.</summary>
        public static void LoadScene(int index) { PlayerLoop.LoadLevelNow(index); }

        /// <summary>Runs one frame.</summary>
        public static void Frame() { PlayerLoop.Frame(); }

        /// <summary>Runs frames for that many seconds of real time (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < frames && !s_QuitRequested; i++) Frame();
        }

        /// <summary>Runs frames until done() is true or maxSeconds of real time have passed;
        /// returns done().</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            int frames = (int)Math.Ceiling(maxSeconds / FrameTime);
            for (int i = 0; i < frames && !s_QuitRequested; i++)
            {
                if (done()) return true;
                Frame();
            }
            return done();
        }

        /// <summary>Every live object of the scene (active or not), in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects { get { return new List<GameObject>(PlayerLoop.LiveObjects()); } }

        /// <summary>The phone leaves the game (the Home key, a call) and comes back: every running
        /// script gets OnApplicationPause(true), then OnApplicationPause(false).</summary>
        public static void LeaveAndReturn()
        {
            PlayerLoop.Dispatch("OnApplicationPause", true);
            PlayerLoop.Dispatch("OnApplicationPause", false);
        }

        /// <summary>Presses and releases a key: down in the next frame, up in the one after
        /// (KeyCode.Escape is the phone's back key).</summary>
        public static void PressKey(KeyCode key)
        {
            Input.At(0).Down.Add(key);
            Input.At(1).Up.Add(key);
        }

        /// <summary>A swipe from one screen point to another over that many frames (at least 2):
        /// a touch Began, Moved ..., Ended, and the left mouse button dragged the same way.</summary>
        public static void Swipe(Vector2 from, Vector2 to, int frames = 5)
        {
            if (frames < 2) frames = 2;
            Vector2 previous = from;
            Touch(0, from, from, TouchPhase.Began);
            for (int i = 1; i < frames; i++)
            {
                float k = (float)i / (frames - 1);
                Vector2 p = new Vector2(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k);
                Touch(i, p, previous, i == frames - 1 ? TouchPhase.Ended : TouchPhase.Moved);
                previous = p;
            }
        }

        static void Touch(int step, Vector2 position, Vector2 previous, TouchPhase phase)
        {
            Input.Step s = Input.At(step);
            s.Touches.Add(new Touch
            {
                m_Position = position,
                m_PositionDelta = new Vector2(position.x - previous.x, position.y - previous.y),
                m_Phase = phase
            });
            s.HasMousePosition = true;
            s.MousePosition = position;
            if (phase == TouchPhase.Began) s.MouseDown = true;
            if (phase == TouchPhase.Ended) s.MouseUp = true;
        }
    }
}
