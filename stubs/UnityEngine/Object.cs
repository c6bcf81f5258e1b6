// A stand-in for the Unity engine's scene objects: game objects, their components and transforms.
// It holds the live objects so that the scripts can find them; the host plays the frames.
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Every game object that has been made and not destroyed, prefabs included.
        /// </summary>
        private protected static readonly List<GameObject> LiveObjects = new List<GameObject>();

        public string name;

        /// <summary>
        /// Returns an active copy named as the engine names it, with copies of the original's
        /// components, under parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = original.transform.position;
            copy.transform.parent = parent;
            foreach (var component in original.Components.Where(c => !(c is Transform)))
            {
                var clone = (Component) component.MemberwiseClone();
                clone.gameObject = copy;
                copy.Components.Add(clone);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            var gameObject = obj is Component component ? component.gameObject : obj as GameObject;
            LiveObjects.Remove(gameObject);
        }

        /// <summary>
        /// The active game objects, and their components, that are of type T.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return LiveObjects.Where(g => g.activeSelf)
                .SelectMany(g => g.Components.Prepend<Object>(g))
                .OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            LiveObjects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public Transform transform => GetComponent<Transform>();

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return LiveObjects.FirstOrDefault(g => g.activeSelf && g.name == name);
        }

        /// <summary>
        /// Calls the method of that name, public or not, on every component that has one, as the
        /// engine calls Start and Update.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in Components.ToArray())
            {
                var method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }
}
