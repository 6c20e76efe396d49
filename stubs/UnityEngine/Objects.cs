// Stand-in for the Unity engine: objects, components and scripts, with Unity's attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A plain field on each object here, so a component keeps its own name, null by default,
        /// whereas in Unity a component's name is its GameObject's.
        /// </summary>
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        /// <summary>
        /// Copies the object with its children and components, places the copy in the world, then
        /// parents it and wakes it.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Engine.Copy(original as GameObject ?? (original as Component).gameObject, copies);
            Engine.CopyFields(copies);

            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.SetParent(parent, true);
            Engine.Wake(copy);
            return (T)copies[original];
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();

        /// <summary>Takes effect at the frame's end.</summary>
        public static void Destroy(Object obj) => Engine.Destroyed.Add((GameObject)obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new();
        internal bool _active = true, _destroyed, _prefab;

        public readonly Transform transform;
        public int layer;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { _gameObject = this };
            Engine.Objects.Add(this);
        }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            _active = value;
            // Deactivating only clears the flag here, while Unity also runs OnDisable on the
            // object's enabled scripts.
            if (value) Engine.Wake(this);
        }

        /// <summary>Adds first what a RequireComponent attribute names, then wakes the component.</summary>
        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!_components.Any(required.type.IsInstanceOfType)) Add(required.type);

            Component component = Attach(type);
            Engine.Wake(this);
            return component;
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component._gameObject = this;
            Engine.FillSerialized(component);
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>The first active object of the scene with that name.</summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken, _started;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => _gameObject.TryGetComponent(out component);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it runs nothing, whereas in Unity enabling or disabling a
        /// Behaviour calls its OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs at once to the first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { _owner = this, _routine = routine };
            Engine.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal int _frame;
        internal double _resumeAt;

        /// <summary>
        /// Runs the routine to its next yield: null resumes next frame, WaitForSeconds after that
        /// much scaled time.
        /// </summary>
        internal void Advance()
        {
            if (!_routine.MoveNext())
            {
                Engine.Coroutines.Remove(this);
                return;
            }
            _frame = Engine.FrameCount;
            _resumeAt = _routine.Current is WaitForSeconds wait ? Engine.Clock + wait._seconds - 1e-4 : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) => _seconds = seconds;
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public sealed class MinAttribute : Attribute { public MinAttribute(float min) { } }

    /// <summary>
    /// The limits are dropped here; Unity's RangeAttribute keeps them in its min and max fields.
    /// </summary>
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }
}
