// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): only what the game's scripts call. Engine.cs runs the engine's loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// A copy of a GameObject with copies of its components and children; Awake runs on the
        /// copies. Fields keep pointing at what the original's fields pointed at.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // The copy keeps the original's name, whereas Unity adds a (Clone) suffix. Only a
            // GameObject can be passed here; Unity also takes a component, copies its object and
            // returns the copied component.
            GameObject copy = ((GameObject)original).copy(null);
            copy.awakeTree();
            return copy;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;

        private bool _active = true;
        private List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool active
        {
            get { return _active; }
        }

        internal bool activeInHierarchy
        {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal List<Component> components
        {
            get { return _components; }
        }

        /// <summary>
        /// As in the engine, Awake runs at once on an active object, and on an inactive one when it
        /// is activated, so inspector fields can be set on an inactive object first.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            _components.Add(component);
            awakeTree();
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            collect(found);
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            _active = value;
            // Only Awake runs on activation here; Unity also sends OnEnable, and OnDisable when an
            // object is deactivated.
            awakeTree();
        }

        public void SetActiveRecursively(bool value)
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.SetActiveRecursively(value);
            }
            SetActive(value);
        }

        /// <summary>
        /// Calls the method, public or not, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in _components.ToArray())
            {
                Engine.call(component, methodName, value);
            }
        }

        private void collect<T>(List<T> found) where T : Component
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    found.Add((T)component);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.collect(found);
            }
        }

        internal GameObject copy(Transform parent)
        {
            GameObject go = new GameObject(name);
            go._active = _active;
            go.transform.parent = parent;
            go.transform.copyFrom(transform);
            foreach (Component component in _components)
            {
                go._components.Add(component.copyFor(go));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.copy(go.transform);
            }
            return go;
        }

        internal void awakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component component in _components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Engine.call(behaviour, "Awake", null);
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.awakeTree();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component copyFor(GameObject go)
        {
            Component component = (Component)MemberwiseClone();
            component.gameObject = go;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.awoken = false;
                behaviour.started = false;
            }
            return component;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Returns nothing here, whereas Unity returns a Coroutine that StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.startCoroutine(routine);
        }

        /// <summary>
        /// Starts the named coroutine method of this behaviour, public or not.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.call(this, methodName, null));
        }
    }
}
