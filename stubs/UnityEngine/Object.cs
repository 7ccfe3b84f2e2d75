// Stand-in of the Unity engine (not the engine): its object model. Objects, components and the
// transform hierarchy keep the state that the scripts read and write; Application runs their messages.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed_;

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed_;

        public static Object Instantiate(Object original) {
            GameObject go = original as GameObject;
            if (go == null) {
                // A component is copied alone here, by a shallow clone that belongs to no object;
                // Unity instead clones the component's whole GameObject and returns the copy's
                // component.
                return (Object)original.MemberwiseClone();
            }
            // References that lead inside the cloned hierarchy are pointed at the clone's own parts.
            var map = new Dictionary<Object, Object>();
            GameObject clone = copy_(go, null, map);
            foreach (Object o in map.Values) {
                for (System.Type t = o.GetType(); o is Component && t != typeof(Component); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (f.GetValue(o) is Object v && map.TryGetValue(v, out Object m)) {
                            f.SetValue(o, m);
                        }
                    }
                }
            }
            Application.wake_();
            return clone;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject clone = (GameObject)Instantiate(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        private static GameObject copy_(GameObject original, Transform parent, Dictionary<Object, Object> map) {
            // Clones keep the original's name here, while Unity appends "(Clone)" to the name of
            // an instantiated object.
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer, active_ = original.active_ };
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localEulerAngles = original.transform.localEulerAngles;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components_) {
                if (c is Transform) {
                    continue;
                }
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                copy.awoken_ = copy.started_ = false;
                clone.components_.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform) {
                copy_(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        /// <summary>
        /// Destruction takes effect at once here and calls no OnDestroy, while Unity delays it
        /// until after the current Update loop.
        /// </summary>
        public static void Destroy(Object o) {
            if (o is GameObject go) {
                go.transform.parent = null;
                kill_(go);
            } else if (o is Component c) {
                c.gameObject.components_.Remove(c);
                c.destroyed_ = true;
            }
        }

        private static void kill_(GameObject go) {
            go.destroyed_ = true;
            GameObject.all_.Remove(go);
            foreach (Component c in go.components_) {
                c.destroyed_ = true;
            }
            foreach (Transform child in go.transform) {
                kill_(child.gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object o) {
            ((o as GameObject) ?? ((Component)o).gameObject).immortal_ = true;
        }

        /// <summary>The components of active objects, in the order their objects were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            var found = new List<T>();
            foreach (GameObject go in GameObject.all_) {
                foreach (Component c in go.components_) {
                    if (c is T t && go.activeInHierarchy) {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object {
        internal static List<GameObject> all_ = new List<GameObject>();
        internal List<Component> components_ = new List<Component>();
        internal bool active_ = true;
        internal bool immortal_;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object") {
            this.name = name;
            all_.Add(this);
            transform = new Transform { gameObject = this };
            components_.Add(transform);
        }

        public GameObject gameObject => this;
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public bool activeSelf => active_;
        public bool activeInHierarchy => active_ && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            active_ = value;
            Application.wake_();
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components_.Add(c);
            Application.wake_();
            return c;
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components_) {
                if (c is T t) {
                    return t;
                }
            }
            return null;
        }

        public void SendMessage(string methodName) {
            foreach (Component c in components_.ToArray()) {
                c.send_(methodName);
            }
        }

        /// <summary>
        /// Only an exact name is matched, not a path with slashes as Unity's Find accepts.
        /// </summary>
        public static GameObject Find(string name) => all_.Find(go => go.name == name && go.activeInHierarchy);

        /// <summary>
        /// A tag with no match gives null in this stub, including a tag that was never defined;
        /// Unity throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => all_.Find(go => go.tag == tag && go.activeInHierarchy);
    }

    public class Component : Object {
        internal bool awoken_;
        internal bool started_;
        private static Dictionary<(System.Type, string), MethodInfo> methods_ = new Dictionary<(System.Type, string), MethodInfo>();

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>Calls the message by name, private ones too, as the engine does.</summary>
        internal void send_(string message) {
            if (!methods_.TryGetValue((GetType(), message), out MethodInfo method)) {
                for (System.Type t = GetType(); method == null && t != typeof(Component); t = t.BaseType) {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                }
                methods_[(GetType(), message)] = method;
            }
            try {
                method?.Invoke(this, null);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
    }

    public class Transform : Component {
        private Transform parent_;
        private List<Transform> children_ = new List<Transform>();
        private float angle_;   // the local rotation about z, in degrees

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent {
            get => parent_;
            set {
                parent_?.children_.Remove(this);
                parent_ = value;
                value?.children_.Add(this);
            }
        }

        public Vector3 localEulerAngles {
            get => new Quaternion(angle_).eulerAngles;
            // Only the z angle is kept, so x and y are dropped, unlike Unity, which keeps all
            // three.
            set => angle_ = value.z;
        }

        public Quaternion rotation {
            get => new Quaternion(angle_ + (parent_ ? parent_.rotation.angle_ : 0));
            set => angle_ = value.angle_ - (parent_ ? parent_.rotation.angle_ : 0);
        }

        public Vector3 position {
            get => parent_ ? parent_.position + parent_.rotation * scale_(localPosition, parent_.localScale) : localPosition;
            set => localPosition = parent_ ? scale_(new Quaternion(-parent_.rotation.angle_) * (value - parent_.position), new Vector3(1 / parent_.localScale.x, 1 / parent_.localScale.y, 1 / parent_.localScale.z)) : value;
        }

        public Vector3 lossyScale => parent_ ? scale_(parent_.lossyScale, localScale) : localScale;

        public Vector3 up => rotation * new Vector3(0, 1, 0);

        /// <summary>
        /// Only direct children are matched by name; Unity's Transform.Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string name) => children_.Find(child => child.gameObject.name == name);

        public IEnumerator GetEnumerator() => children_.ToArray().GetEnumerator();

        private static Vector3 scale_(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
}
