// Stand-in of the Unity engine (not the engine): the frame loop, level loading, time, input,
// screen and saved preferences. Members marked "stand-in's own" are for the host, not the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Imitates Unity's frame loop and static services for the host. Each step loads any pending
    /// level, advances the clock, wakes new components, sends FixedUpdate then Update, clears
    /// one-frame input and loads again.
    /// </summary>
    public static class Application {
        private static int pendingLevel_ = -1;
        private static bool building_;

        public static int targetFrameRate;
        public static int loadedLevel { get; private set; } = -1;

        /// <summary>Stand-in's own: the code that builds each level, by its index.</summary>
        public static Dictionary<int, Action> levels = new Dictionary<int, Action>();

        /// <summary>Takes effect at the end of the frame, as in the engine.</summary>
        public static void LoadLevel(int index) {
            pendingLevel_ = index;
        }

        /// <summary>Stand-in's own: forgets every object, level, key, touch, sound and the time; keeps PlayerPrefs.</summary>
        public static void reset() {
            GameObject.all_.Clear();
            levels.Clear();
            pendingLevel_ = loadedLevel = -1;
            targetFrameRate = Screen.sleepTimeout = 0;
            Time.timeScale = 1;
            Time.time = Time.frameCount = 0;
            Input.keys_.Clear();
            Input.keysUp_.Clear();
            Input.touch_ = null;
            Physics2D.gravity = new Vector2(0, -9.81f);
            AudioSource.played.Clear();
        }

        /// <summary>Stand-in's own: one frame of the given unscaled length.</summary>
        public static void step(float seconds) {
            load_();
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            wake_();
            // Unlike Unity, which runs FixedUpdate zero or more times a frame on its own fixed
            // timestep, this stub sends it once a frame, with deltaTime being the frame's scaled
            // length.
            run_("FixedUpdate");
            run_("Update");
            Input.endFrame_();
            load_();
        }

        private static void load_() {
            if (0 > pendingLevel_) {
                return;
            }
            foreach (GameObject go in GameObject.all_.ToArray()) {
                if (!go.transform.parent && !go.immortal_) {
                    Object.Destroy(go);
                }
            }
            loadedLevel = pendingLevel_;
            pendingLevel_ = -1;
            building_ = true;
            try {
                levels[loadedLevel]();
            } finally {
                building_ = false;
            }
            wake_();
        }

        /// <summary>Awake, once, for every component whose object is active; not while a level is built.</summary>
        internal static void wake_() {
            if (building_) {
                return;
            }
            foreach (GameObject go in GameObject.all_.ToArray()) {
                foreach (Component c in go.components_.ToArray()) {
                    if (!c.awoken_ && c && go.activeInHierarchy) {
                        c.awoken_ = true;
                        c.send_("Awake");
                    }
                }
            }
        }

        private static void run_(string message) {
            foreach (GameObject go in GameObject.all_.ToArray()) {
                foreach (Component c in go.components_.ToArray()) {
                    if (c is Behaviour b && b && b.enabled && go.activeInHierarchy) {
                        if (!b.started_) {
                            b.started_ = true;
                            b.send_("Start");
                        }
                        b.send_(message);
                    }
                }
            }
        }
    }

    public static class Time {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Return, W, S, UpArrow, DownArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input {
        internal static HashSet<KeyCode> keys_ = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp_ = new HashSet<KeyCode>();
        internal static Touch? touch_;

        public static bool GetKey(KeyCode key) => keys_.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp_.Contains(key);
        public static int touchCount => touch_.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored: this stub holds at most one touch, where Unity returns the touch
        /// at that index.
        /// </summary>
        public static Touch GetTouch(int index) => touch_.Value;

        /// <summary>Stand-in's own: a key goes down or up; GetKeyUp holds for the next frame.</summary>
        public static void setKey(KeyCode key, bool down) {
            if (down) {
                keys_.Add(key);
            } else if (keys_.Remove(key)) {
                keysUp_.Add(key);
            }
        }

        /// <summary>Stand-in's own: the one finger touches or moves to a screen point, or lifts (null).</summary>
        public static void setTouch(Vector2? position) {
            if (position.HasValue) {
                bool began = !touch_.HasValue || TouchPhase.Ended == touch_.Value.phase;
                touch_ = new Touch { phase = began ? TouchPhase.Began : TouchPhase.Moved, position = position.Value };
            } else if (touch_.HasValue) {
                touch_ = new Touch { phase = TouchPhase.Ended, position = touch_.Value.position };
            }
        }

        internal static void endFrame_() {
            keysUp_.Clear();
            if (touch_.HasValue) {
                touch_ = TouchPhase.Ended == touch_.Value.phase ? null : new Touch { phase = TouchPhase.Stationary, position = touch_.Value.position };
            }
        }
    }

    public static class Screen {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
    }

    public static class PlayerPrefs {
        /// <summary>
        /// Only ints, kept in memory for the process; Unity also stores floats and strings and
        /// keeps them on disk between runs.
        /// </summary>
        private static Dictionary<string, int> ints_ = new Dictionary<string, int>();

        public static int GetInt(string key) => ints_.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints_[key] = value;
        public static void DeleteAll() => ints_.Clear();
    }

    public static class LayerMask {
        private static readonly string[] builtIn_ = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName) => Array.IndexOf(builtIn_, layerName);
    }
}
