// Stand-in for the engine: time, input, the application, scenes and the frame loop, with the few
// host-only members (marked) that a player does the part of: registering scenes, holding keys,
// running frames and asking for a scene-view pass.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float time
        {
            get { return (float)timeAsDouble; }
        }

        internal static double timeAsDouble;
        internal static int frameCount;

        internal static void Advance(float frameTime)
        {
            deltaTime = frameTime;
            timeAsDouble += frameTime;
            frameCount++;
        }
    }

    public enum KeyCode
    {
        C = 99,
        R = 114,
        Space = 32,
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _heldBefore = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        /// <summary>
        /// True only in the first frame that the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return _held.Contains(key) && !_heldBefore.Contains(key);
        }

        internal static void Hold(IEnumerable<KeyCode> keys)
        {
            _heldBefore = _held;
            _held = new HashSet<KeyCode>(keys);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Host only: set by Quit; the host ends the program when it sees it.
        /// </summary>
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }

        /// <summary>
        /// Host only: one frame with these keys held. Start for new behaviours, trigger contacts,
        /// Update, coroutines, LateUpdate, then a scene load that was asked for.
        /// </summary>
        public static void RunFrame(float frameTime, params KeyCode[] heldKeys)
        {
            Scene.LoadPending();
            Time.Advance(frameTime);
            Input.Hold(heldKeys);
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>(Scene.behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour._live && !behaviour._started)
                {
                    behaviour._started = true;
                    behaviour.Send("Start");
                }
            }
            Physics.FindTriggerContacts();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour._live && behaviour._started)
                    behaviour.Send("Update");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy)
                    behaviour.ResumeRoutines();
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour._live && behaviour._started)
                    behaviour.Send("LateUpdate");
            }
            Scene.LoadPending();
        }

        /// <summary>
        /// Host only: a scene-view pass that calls OnDrawGizmos on the loaded scene's behaviours.
        /// </summary>
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour behaviour in new List<MonoBehaviour>(Scene.behaviours))
            {
                if (behaviour.gameObject.activeInHierarchy)
                    behaviour.Send("OnDrawGizmos");
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    /// <summary>
    /// The loaded scene: its root objects and every behaviour added to it.
    /// </summary>
    internal static class Scene
    {
        internal static string name = string.Empty;
        internal static string pending;
        internal static bool building;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject gameObject in root.SelfAndDescendants())
                    yield return gameObject;
            }
        }

        /// <summary>
        /// Disables and drops the old scene's objects, builds the new one, then wakes it.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string next = pending;
            pending = null;
            foreach (GameObject root in roots.ToArray())
                Object.Destroy(root);
            roots = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            name = next;
            building = true;
            try
            {
                SceneManagement.SceneManager._builders[next]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject root in roots.ToArray())
                root.Refresh();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();

        /// <summary>
        /// Host only: the build settings, a builder for each scene name.
        /// </summary>
        public static void AddToBuildSettings(string sceneName, Action builder)
        {
            _builders[sceneName] = builder;
        }

        /// <summary>
        /// Host only: the name of the loaded scene.
        /// </summary>
        public static string loadedSceneName
        {
            get { return Scene.name; }
        }

        /// <summary>
        /// Takes effect at the end of the frame. A name that is not in the build settings is
        /// refused with an error and the loaded scene stays.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (sceneName == null || !_builders.ContainsKey(sceneName))
            {
                Console.WriteLine($"error: scene '{sceneName}' couldn't be loaded because it is not in the build settings");
                return;
            }
            Scene.pending = sceneName;
        }
    }
}
