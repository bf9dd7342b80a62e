// Stand-in for the game engine: the player loop (frames, messages, coroutines, Invoke, destroys,
// scene loads), time, input, logging and the application. Deterministic: every frame is 0.02 s
// with one FixedUpdate step. The start program registers the scene builders and drives frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class PlayerLoop {
        public const float FrameTime = 0.02f;

        /// <summary>The start program's builder for each scene index.</summary>
        public static readonly Dictionary<int, Action> SceneBuilders = new Dictionary<int, Action>();

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        static int _building;
        static int _sceneToLoad = -1;

        public static int FrameCount { get; private set; }
        public static int SceneIndex { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }
        internal static bool Building => _building > 0;

        internal class Invocation {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
        }

        class Routine {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public int StartFrame;
        }

        /// <summary>Destroys every object, kept ones included, and starts time again from zero.</summary>
        public static void Reset() {
            foreach (GameObject go in Objects.ToArray()) {
                DestroyNow(go);
            }
            Objects.Clear();
            Invokes.Clear();
            _routines.Clear();
            _toDestroy.Clear();
            Physics2D.Overlaps.Clear();
            Input.Reset();
            FrameCount = 0;
            SceneIndex = -1;
            _sceneToLoad = -1;
            QuitRequested = false;
        }

        /// <summary>
        /// Runs build as the engine loads a scene: no Awake until it returns, then Awake of every
        /// active object before any Start.
        /// </summary>
        public static void Build(Action build) {
            _building++;
            try {
                build();
            }
            finally {
                _building--;
            }
            foreach (GameObject go in Objects.ToArray()) {
                if (go.transform.parent == null) {
                    Awaken(go);
                }
            }
        }

        /// <summary>Destroys all but the kept objects and builds scene index now.</summary>
        public static void LoadScene(int index) {
            foreach (GameObject go in Objects.ToArray()) {
                if (go.transform.parent == null && !go._keptOnLoad) {
                    DestroyNow(go);
                }
            }
            SceneIndex = index;
            Build(SceneBuilders[index]);
        }

        /// <summary>The objects of the scene that are active, in the order they were made.</summary>
        public static IEnumerable<GameObject> ActiveObjects() => Objects.Where(go => !go._destroyed && go.activeInHierarchy).ToArray();

        internal static void RequestScene(int index) => _sceneToLoad = index;

        /// <summary>Takes the object out of the scene: it is never updated or found, its copies are live.</summary>
        public static GameObject MakePrefab(GameObject go) {
            Objects.Remove(go);
            go._isPrefab = true;
            foreach (Transform child in go.transform._children) {
                MakePrefab(child.gameObject);
            }
            return go;
        }

        public static void Run(float seconds) {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) {
                Frame();
            }
        }

        public static void Frame() {
            FrameCount++;
            foreach (MonoBehaviour behaviour in Behaviours()) {
                if (!behaviour._awoken) {
                    AwakeOne(behaviour);
                }
                if (!behaviour._started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
                    behaviour._started = true;
                    Send(behaviour, "Start");
                }
            }
            Broadcast("FixedUpdate");
            Physics2D.Step();
            Broadcast("Update");
            foreach (Routine routine in _routines.ToArray()) {
                if (routine.Owner == null || !routine.Owner.gameObject.activeInHierarchy) {
                    _routines.Remove(routine);
                }
                else if (routine.StartFrame != FrameCount && !(routine.Body.Current is WWW www && !www.isDone) && !Step(routine)) {
                    _routines.Remove(routine);
                }
            }
            foreach (Invocation invocation in Invokes.ToArray()) {
                if (Time.time >= invocation.At - 1e-4f) {
                    Invokes.Remove(invocation);
                    if (invocation.Owner != null) {
                        Send(invocation.Owner, invocation.Method);
                    }
                }
            }
            Broadcast("LateUpdate");
            Input.EndFrame();
            foreach (Object obj in _toDestroy.ToArray()) {
                if (obj is GameObject go) {
                    DestroyNow(go);
                }
                else if (obj is Component component && component.gameObject != null) {
                    component.gameObject._components.Remove(component);
                    component._destroyed = true;
                }
            }
            _toDestroy.Clear();
            if (_sceneToLoad != -1) {
                int index = _sceneToLoad;
                _sceneToLoad = -1;
                LoadScene(index);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() {
            foreach (GameObject go in Objects.ToArray()) {
                if (go._destroyed || !go.activeInHierarchy) {
                    continue;
                }
                foreach (Component component in go._components.ToArray()) {
                    if (component is MonoBehaviour behaviour && !behaviour._destroyed) {
                        yield return behaviour;
                    }
                }
            }
        }

        static void Broadcast(string message) {
            foreach (MonoBehaviour behaviour in Behaviours()) {
                if (behaviour._started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>Calls the named method, public or private, if the component has one.</summary>
        internal static object Send(MonoBehaviour behaviour, string message, params object[] args) {
            MethodInfo method = FindMessage(behaviour.GetType(), message);
            if (method == null || behaviour._destroyed) {
                return null;
            }
            try {
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMessage(Type type, string message) {
            if (!_messages.TryGetValue((type, message), out MethodInfo method)) {
                for (Type t = type; t != null && method == null; t = t.BaseType) {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message);
                }
                _messages[(type, message)] = method;
            }
            return method;
        }

        /// <summary>
        /// OnEnable is never sent here, whereas Unity calls it just after Awake on each enabled
        /// script.
        /// </summary>
        internal static void AwakeOne(MonoBehaviour behaviour) {
            behaviour._awoken = true;
            Send(behaviour, "Awake");
        }

        /// <summary>Awake of the object and its descendants that are active and have not had it.</summary>
        internal static void Awaken(GameObject go) {
            if (Building || go._isPrefab || !go.activeInHierarchy) {
                return;
            }
            foreach (Component component in go._components.ToArray()) {
                if (component is MonoBehaviour behaviour && !behaviour._awoken) {
                    AwakeOne(behaviour);
                }
            }
            foreach (Transform child in go.transform._children.ToArray()) {
                Awaken(child.gameObject);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) {
            var routine = new Routine { Owner = owner, Body = body, StartFrame = FrameCount };
            if (Step(routine)) {
                _routines.Add(routine);
            }
        }

        static bool Step(Routine routine) {
            try {
                return routine.Body.MoveNext();
            }
            catch (Exception e) {
                Debug.LogError(e);
                return false;
            }
        }

        internal static void QueueDestroy(Object obj) {
            if (obj != null && !_toDestroy.Contains(obj)) {
                _toDestroy.Add(obj);
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent, whereas Unity calls them on the scripts of a
        /// destroyed object.
        /// </summary>
        static void DestroyNow(GameObject go) {
            foreach (Transform child in go.transform._children.ToArray()) {
                DestroyNow(child.gameObject);
            }
            go.transform._parent?._children.Remove(go.transform);
            go.transform._parent = null;
            foreach (Component component in go._components) {
                component._destroyed = true;
            }
            go._destroyed = true;
            Objects.Remove(go);
        }

        /// <summary>
        /// A deep copy of the object and its children with their components' public fields;
        /// references into the copied hierarchy point at the copies. Awake is left to the caller.
        /// </summary>
        internal static GameObject Copy(GameObject original) {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component From, Component To)>();
            _building++;
            GameObject copy;
            try {
                copy = CopyObject(original, map, pairs);
            }
            finally {
                _building--;
            }
            copy.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs) {
                // Only public writable fields are copied, and a list or array whose elements are
                // not engine objects keeps the same reference in both, whereas Unity's Instantiate
                // also copies private [SerializeField] fields and gives the clone its own
                // serialized lists and arrays.
                foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                    if (!field.IsInitOnly) {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
            return copy;
        }

        static GameObject CopyObject(GameObject original, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, _activeSelf = original._activeSelf };
            if (original.transform is RectTransform) {
                copy.MakeRectTransform();
            }
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            pairs.Add((original.transform, copy.transform));
            foreach (Component component in original._components.Skip(1)) {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(clone);
                map[component] = clone;
                pairs.Add((component, clone));
            }
            foreach (Transform child in original.transform._children) {
                GameObject childCopy = CopyObject(child.gameObject, map, pairs);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map) {
            if (value is Object obj) {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0])) {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public static class Time {
        /// <summary>
        /// Always 0.02 s, as is unscaledDeltaTime, whereas in Unity both follow the real length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => PlayerLoop.FrameTime;
        public static float unscaledDeltaTime => PlayerLoop.FrameTime;
        /// <summary>Seconds since the start, at the beginning of this frame.</summary>
        public static float time => PlayerLoop.FrameCount * PlayerLoop.FrameTime;
    }

    /// <summary>
    /// Only four keys, numbered from 0, whereas Unity's KeyCode has many more and gives Space the
    /// value 32.
    /// </summary>
    public enum KeyCode {
        Space, LeftArrow, RightArrow, DownArrow
    }

    public enum TouchPhase {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Input as the start program sets it between frames.</summary>
    public static class Input {
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _wentDown = new HashSet<KeyCode>();

        public static bool MouseButtonHeld;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static bool GetKey(KeyCode key) => _held.Contains(key);
        /// <summary>True only on the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) => _wentDown.Contains(key);
        /// <summary>
        /// Buttons 1 and 2 never read as held here, whereas Unity reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && MouseButtonHeld;

        public static void SetKey(KeyCode key, bool held) {
            if (!held) {
                _held.Remove(key);
            }
            else if (_held.Add(key)) {
                _wentDown.Add(key);
            }
        }

        internal static void EndFrame() => _wentDown.Clear();

        internal static void Reset() {
            _held.Clear();
            _wentDown.Clear();
            MouseButtonHeld = false;
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }
    }

    /// <summary>The log goes to standard error.</summary>
    public static class Debug {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing, whereas Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Draws nothing: there is no editor view.</summary>
    public static class Gizmos {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Application {
        /// <summary>
        /// Both are fixed here, whereas Unity reports whether the game runs in the editor and in
        /// play mode.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        /// <summary>Ends the start program after the current command.</summary>
        public static void Quit() => PlayerLoop.QuitRequested = true;
    }

    public static class Screen {
        /// <summary>
        /// Always 1920, whereas Unity gives the width of the real screen or window.
        /// </summary>
        public static int width => 1920;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.RequestScene(sceneBuildIndex);
    }
}
