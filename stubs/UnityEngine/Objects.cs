// Stand-in for the game engine: objects, components, transforms and the small components the
// scripts use (camera, audio, sprites). Frames, messages and scene loads are in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        internal bool _destroyed;
        string _name = string.Empty;

        public virtual string name { get => _name; set => _name = value; }

        /// <summary>A destroyed object equals null, as the engine's objects do.</summary>
        public static bool operator ==(Object a, Object b) {
            bool aIsNull = ReferenceEquals(a, null) || a._destroyed;
            bool bIsNull = ReferenceEquals(b, null) || b._destroyed;
            if (aIsNull || bIsNull) {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o == null);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives the name alone, unlike Unity, whose Object.ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Removes the object or component at the end of the frame.</summary>
        public static void Destroy(Object obj) => PlayerLoop.QueueDestroy(obj);

        /// <summary>Keeps the object's root when a scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target) {
            // For an object with a parent this marks its root as kept, unlike Unity, which keeps
            // only root objects and ignores a call on a child with a warning.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) {
                go.transform.root.gameObject._keptOnLoad = true;
            }
        }

        /// <summary>A copy placed at position and rotation in the world.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject copy = PlayerLoop.Copy(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.Awaken(copy);
            return copy;
        }

        /// <summary>A copy under parent, keeping the original's local position, rotation and scale.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent) {
            GameObject copy = PlayerLoop.Copy(original);
            copy.transform.SetParent(parent, false);
            PlayerLoop.Awaken(copy);
            return copy;
        }
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _keptOnLoad;
        internal bool _isPrefab;

        public GameObject(string name) {
            this.name = name;
            Attach(new Transform());
            PlayerLoop.Objects.Add(this);
        }

        public GameObject() : this("New Game Object") { }

        public Transform transform => (Transform)_components[0];
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            _activeSelf = value;
            if (value) {
                PlayerLoop.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(require.m_Type) == null) {
                    AddComponent(require.m_Type);
                }
            }
            if (typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Slider).IsAssignableFrom(type) || type == typeof(RectTransform)) {
                MakeRectTransform();
            }
            if (type == typeof(RectTransform)) {
                return transform;
            }
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (!PlayerLoop.Building && component is MonoBehaviour behaviour && activeInHierarchy && !_isPrefab) {
                PlayerLoop.AwakeOne(behaviour);
            }
            return component;
        }

        internal void Attach(Component component) {
            component._gameObject = this;
            _components.Add(component);
        }

        internal void MakeRectTransform() {
            Transform old = transform;
            if (old is RectTransform) {
                return;
            }
            var rect = new RectTransform { _gameObject = this };
            rect.TakePlaceOf(old);
            _components[0] = rect;
            old._destroyed = true;
        }

        public T GetComponent<T>() {
            foreach (Component component in _components) {
                if (component is T found && !component._destroyed) {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>() {
            var found = new List<T>();
            foreach (Component component in _components) {
                if (component is T match && !component._destroyed) {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public Component GetComponent(Type type) {
            foreach (Component component in _components) {
                if (type.IsInstanceOfType(component) && !component._destroyed) {
                    return component;
                }
            }
            return null;
        }

        /// <summary>Components of this object and its active descendants.</summary>
        public T[] GetComponentsInChildren<T>() {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) {
            if (!t.gameObject.activeInHierarchy) {
                return;
            }
            foreach (Component component in t.gameObject._components) {
                if (component is T match && !component._destroyed) {
                    found.Add(match);
                }
            }
            foreach (Transform child in t._children.ToArray()) {
                Collect(child, found);
            }
        }

        /// <summary>The first active object in the scene with that name; prefabs are never found.</summary>
        public static GameObject Find(string name) {
            // Compares the whole name only, so a name with '/' is not read as a path down the
            // hierarchy, unlike Unity's GameObject.Find.
            foreach (GameObject go in PlayerLoop.Objects) {
                if (go.name == name && !go._destroyed && go.activeInHierarchy) {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public sealed class Coroutine {
    }

    public class MonoBehaviour : Behaviour {
        internal bool _awoken;
        internal bool _started;

        /// <summary>Runs the routine to its first yield now; the rest follows frame by frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            PlayerLoop.StartRoutine(this, routine);
            return new Coroutine();
        }

        /// <summary>Calls the named method of this component after time seconds.</summary>
        public void Invoke(string methodName, float time) {
            PlayerLoop.Invokes.Add(new PlayerLoop.Invocation { Owner = this, Method = methodName, At = Time.time + time });
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform root => _parent == null ? this : _parent.root;

        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Quaternion rotation {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 position {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        /// <summary>With worldPositionStays the object keeps its world position, rotation and scale.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            _parent?._children.Remove(this);
            _parent = newParent;
            newParent?._children.Add(this);
            if (worldPositionStays) {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                _localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
        }

        public void SetAsLastSibling() {
            if (_parent != null) {
                _parent._children.Remove(this);
                _parent._children.Add(this);
            }
        }

        /// <summary>Moves along the local axes: rotation counts, scale does not.</summary>
        public void Translate(Vector3 translation) {
            position += rotation * translation;
        }

        /// <summary>Turns about the local axes by eulers in degrees.</summary>
        public void Rotate(Vector3 eulers) {
            _localRotation = _localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        internal void TakePlaceOf(Transform old) {
            _localPosition = old._localPosition;
            _localRotation = old._localRotation;
            _localScale = old._localScale;
            _parent = old._parent;
            if (_parent != null) {
                _parent._children[_parent._children.IndexOf(old)] = this;
            }
            _children = old._children;
            foreach (Transform child in _children) {
                child._parent = this;
            }
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public class Camera : Behaviour {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main {
            get {
                foreach (GameObject go in PlayerLoop.Objects) {
                    Camera camera = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && camera != null && camera.enabled && go.activeInHierarchy) {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class AudioSource : Behaviour {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// There is no clip, so isPlaying stays true until Stop, unlike Unity, where it turns false
        /// once the clip has played to its end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>A blank placeholder picture with a name.</summary>
    public class Sprite : Object {
        public Sprite(string name) { this.name = name; }
    }

    public enum TextAnchor {
        UpperLeft, UpperCenter, UpperRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        LowerLeft, LowerCenter, LowerRight
    }

    /// <summary>
    /// AddComponent never reads this attribute, so a second component of such a class is still
    /// added, unlike Unity, which refuses it and returns null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute {
        /// <summary>
        /// The height is dropped, unlike Unity's SpaceAttribute, which keeps it in its height
        /// field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute {
        /// <summary>
        /// min and max are dropped, unlike Unity's RangeAttribute, which keeps them in its min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
