// Stand-in of the Unity engine (not the engine): 2D colliders and rigidbodies keep their state and
// answer the point test; nothing falls or collides by itself.
using System.Collections.Generic;

namespace UnityEngine {
    public class Collider2D : Behaviour {
        internal virtual bool overlaps_(Vector2 point) => false;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size;

        /// <summary>Added to a sprite object, the box takes the sprite's size.</summary>
        private void Awake() {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();
            if (0 == size.x && renderer && renderer.sprite) {
                size = renderer.sprite.bounds.size;
            }
        }

        internal override bool overlaps_(Vector2 point) {
            Vector3 scale = transform.lossyScale;
            Vector3 local = new Quaternion(-transform.rotation.angle_) * ((Vector3)point - transform.position);
            return System.Math.Abs(local.x) <= size.x * System.Math.Abs(scale.x) / 2 && System.Math.Abs(local.y) <= size.y * System.Math.Abs(scale.y) / 2;
        }
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public Transform transform => collider.transform;
    }

    public static class Physics2D {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>Only the zero direction: the enabled colliders of active objects that contain the point, nearest to the camera first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
                if (c.enabled && c.overlaps_(origin)) {
                    hits.Add(new RaycastHit2D { collider = c });
                }
            }
            hits.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
            return hits.ToArray();
        }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;

        public float rotation => transform.rotation.angle_;

        public void AddForce(Vector2 force) {
            velocity += force * (Time.deltaTime / mass);
        }

        public void MoveRotation(float angle) {
            transform.rotation = new Quaternion(angle);
        }
    }
}
