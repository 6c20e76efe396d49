// Stand-in for the Unity engine: the host's loop (scenes, frames, messages, input) and the static
// services the scripts call (Time, Input, Cursor, Debug, SceneManager).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: the start registers a builder for each scene's build index, feeds input and
    /// runs frames of 0.02 s; a scene's builder also sets serialized fields, as the Inspector does.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        public static readonly Dictionary<string, float> Axes = new();
        public static readonly HashSet<int> MouseButtons = new();
        public static readonly HashSet<KeyCode> Keys = new();

        internal static readonly List<GameObject> Objects = new();
        internal static readonly List<Coroutine> Coroutines = new();
        internal static readonly HashSet<GameObject> Destroyed = new();
        internal static int FrameCount, ActiveScene, PendingScene = -1;
        internal static double Clock;

        private static readonly Dictionary<int, Action> _scenes = new();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new();
        private static bool _building;
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Register(int buildIndex, Action build) => _scenes[buildIndex] = build;

        /// <summary>Destroys the scene's objects, builds scene buildIndex and then wakes it.</summary>
        public static void Load(int buildIndex)
        {
            foreach (GameObject gameObject in Objects.ToList()) Kill(gameObject);
            Time.timeSinceLevelLoad = 0;
            ActiveScene = buildIndex;

            _building = true;
            _scenes[buildIndex]();
            _building = false;
            foreach (GameObject gameObject in Objects.ToList()) Wake(gameObject);
        }

        /// <summary>Keeps it out of the scene, as a prefab, until it is instantiated.</summary>
        public static void Prefab(GameObject prefab)
        {
            prefab._prefab = true;
            foreach (Transform child in prefab.transform) Prefab(child.gameObject);
        }

        public static void Set(object target, string field, object value)
        {
            FieldInfo info = target.GetType().GetField(field, Declared);
            Type fieldType = info.FieldType;
            info.SetValue(target, fieldType.IsEnum ? Enum.ToObject(fieldType, value) : value);
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Frame();
        }

        /// <summary>
        /// Start, FixedUpdate and the physics step, Update, coroutines, animators, LateUpdate; then
        /// destroys, clears the input of this frame and loads a pending scene.
        /// </summary>
        public static void Frame()
        {
            FrameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Clock += Time.deltaTime;

            foreach (MonoBehaviour script in Scripts().Where(s => !s._started))
            {
                script._started = true;
                Send(script, "Start");
            }
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour script in Scripts()) Send(script, "FixedUpdate");
                Physics.Step();
            }
            foreach (MonoBehaviour script in Scripts()) Send(script, "Update");
            foreach (Coroutine coroutine in Coroutines.ToList())
            {
                GameObject owner = coroutine._owner.gameObject;
                if (owner._destroyed || !owner.activeInHierarchy) Coroutines.Remove(coroutine);
                else if (coroutine._frame < FrameCount && Clock >= coroutine._resumeAt) coroutine.Advance();
            }
            foreach (Animator animator in Live<Animator>().Where(a => a.enabled)) animator.Step();
            foreach (MonoBehaviour script in Scripts()) Send(script, "LateUpdate");

            foreach (GameObject gameObject in Destroyed.ToList()) Kill(gameObject);
            Destroyed.Clear();
            Axes.Remove("Mouse X");
            Axes.Remove("Mouse Y");
            MouseButtons.Clear();
            Keys.Clear();
            (int scene, PendingScene) = (PendingScene, -1);
            if (scene >= 0) Load(scene);
        }

        internal static IEnumerable<GameObject> Live() => Objects.Where(o => !o._prefab && o.activeInHierarchy).ToList();

        internal static IEnumerable<T> Live<T>() => Live().SelectMany(o => o._components.OfType<T>()).ToList();

        private static List<MonoBehaviour> Scripts() => Live<MonoBehaviour>().Where(s => s.enabled && s._awoken).ToList();

        /// <summary>Awake for the object's and its children's components, once, when they are active.</summary>
        internal static void Wake(GameObject gameObject)
        {
            if (_building || gameObject._prefab || !gameObject.activeInHierarchy) return;
            foreach (Component component in gameObject._components.Where(c => !c._awoken).ToList())
            {
                component._awoken = true;
                Send(component, "Awake");
            }
            foreach (Transform child in gameObject.transform) Wake(child.gameObject);
        }

        /// <summary>Destroys the object and its children; OnDestroy goes to what had Awake.</summary>
        private static void Kill(GameObject gameObject)
        {
            if (gameObject._destroyed) return;
            foreach (Transform child in gameObject.transform) Kill(child.gameObject);
            gameObject._destroyed = true;
            gameObject.transform.SetParent(null, false);
            Objects.Remove(gameObject);
            foreach (Component component in gameObject._components.Where(c => c._awoken)) Send(component, "OnDestroy");
        }

        /// <summary>Calls a message by name, private ones too, where the script has it.</summary>
        internal static void Send(Component component, string message, params object[] args)
        {
            Type type = component.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                    method = t.GetMethod(message, Declared);
                _messages[(type, message)] = method;
            }
            method?.Invoke(component, args);
        }

        /// <summary>The fields Unity serializes: public or marked SerializeField, up to the engine's Component.</summary>
        private static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(Declared))
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        yield return field;
        }

        /// <summary>Leaves no serialized field null: arrays empty, events, curves and gradients new.</summary>
        internal static void FillSerialized(Component component)
        {
            foreach (FieldInfo field in Serialized(component.GetType()).Where(f => f.GetValue(component) == null))
            {
                Type type = field.FieldType;
                if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if (type == typeof(UnityEvent) || type == typeof(AnimationCurve) || type == typeof(Gradient))
                    field.SetValue(component, Activator.CreateInstance(type));
            }
        }

        /// <summary>Copies the object, its components and its children, recording each copy.</summary>
        internal static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { layer = source.layer, _active = source._active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;

            foreach (Component component in source._components) copies[component] = copy.Attach(component.GetType());
            foreach (Transform child in source.transform) Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// Copies serialized fields; references to objects inside the copy point at their copies, and
        /// events are new.
        /// </summary>
        internal static void CopyFields(Dictionary<Object, Object> copies)
        {
            object Map(object value)
            {
                if (value is UnityEvent) return new UnityEvent();
                if (value is Object original) return copies.GetValueOrDefault(original, original);
                if (value is not Object[] array) return value;
                var mapped = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) mapped.SetValue(Map(array[i]), i);
                return mapped;
            }

            foreach ((Object original, Object copy) in copies)
                if (original is Component component && component is not Transform)
                    foreach (FieldInfo field in Serialized(component.GetType()))
                        field.SetValue(copy, Map(field.GetValue(component)));
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode { Q = 113 }

    public static class Input
    {
        public static float GetAxis(string axisName) => Engine.Axes.GetValueOrDefault(axisName);
        public static bool GetMouseButtonDown(int button) => Engine.MouseButtons.Contains(button);
        public static bool GetKeyDown(KeyCode key) => Engine.Keys.Contains(key);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the frame's end.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.PendingScene = sceneBuildIndex;

        public static Scene GetActiveScene() => new() { buildIndex = Engine.ActiveScene };
    }
}
