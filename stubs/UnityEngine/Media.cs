// Stand-in of the Unity engine (not the engine): the orthographic camera's arithmetic, sprites and
// sound sources that keep their state; nothing is drawn and nothing sounds.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Unlike Unity, where a sprite's bounds are offset by its pivot, this stub ignores both the
    /// pivot and the texture, so the bounds are always centred at zero.
    /// </summary>
    public class Camera : Behaviour {
        public bool orthographic = true;
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit_(), c.y + (p.y - pixelHeight / 2f) * unit_(), c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit_() + pixelWidth / 2f, (p.y - c.y) / unit_() + pixelHeight / 2f, p.z - c.z);
        }

        private float unit_() => 2 * orthographicSize / pixelHeight;   // world units a pixel
    }

    public class Texture2D : Object {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object {
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { bounds = new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0) } };
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;

        /// <summary>
        /// These bounds are always centred at the origin and ignore rotation, unlike Unity, which
        /// gives a world-space box around the renderer.
        /// </summary>
        public Bounds bounds {
            get {
                Vector3 size = sprite ? sprite.bounds.size : Vector3.zero;
                Vector3 scale = transform.lossyScale;
                return new Bounds { size = new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0) };
            }
        }
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Behaviour {
        /// <summary>Stand-in's own: every clip that Play started, in order, for the host.</summary>
        public static List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = clip;
            played.Add(clip);
        }
    }
}
