// Stand-in for the Unity engine: objects, components and behaviours of the scene the host builds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool IsDestroyed
        {
            get { return false; }
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = (object)a != null && !a.IsDestroyed;
            bool bAlive = (object)b != null && !b.IsDestroyed;
            return aAlive || bAlive ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        // An active copy of the object, with copies of its components and children.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            // This stub always makes the copy active, unlike Unity, whose copy keeps the
            // original's active state.
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // After t seconds the object and its children leave the scene.
        public static void Destroy(GameObject obj, float t)
        {
            Host.Schedule(t, obj.Remove);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> Scene = new List<GameObject>();

        internal List<Component> Components = new List<Component>();
        internal bool Destroyed;
        bool activeSelf = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.Add(this);
        }

        public Transform transform { get; }

        internal override bool IsDestroyed
        {
            get { return Destroyed; }
        }

        // An inactive object, or one under an inactive parent, takes no part in the scene.
        internal bool ActiveInHierarchy
        {
            get { return activeSelf && !Destroyed && (transform.parent == null || transform.parent.gameObject.ActiveInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // The engine's serializer hands every public list field an empty list.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            // Inactive children and components are included here, unlike Unity's
            // GetComponentsInChildren, which by default leaves out inactive objects.
            List<Component> found = Components.Where(type.IsInstanceOfType).ToList();
            foreach (Transform child in transform.Children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren(type));
            }
            return found.ToArray();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            return Active().FirstOrDefault(gameObject => gameObject.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Active().FirstOrDefault(gameObject => gameObject.CompareTag(tag));
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Active().Where(gameObject => gameObject.CompareTag(tag)).ToArray();
        }

        internal static IEnumerable<GameObject> Active()
        {
            return Scene.Where(gameObject => gameObject.ActiveInHierarchy).ToList();
        }

        internal static List<T> Every<T>() where T : Component
        {
            return Active().SelectMany(gameObject => gameObject.Components.OfType<T>()).ToList();
        }

        internal GameObject Copy(Transform parent)
        {
            // The copy keeps the original's name, while Unity's Instantiate adds "(Clone)" to the
            // top object's name.
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in Components.Where(component => !(component is Transform)))
            {
                Component componentCopy = copy.AddComponent(component.GetType());
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field, private or not, is copied as it stands, so a field pointing
                        // to an object of the original still points there. Unity copies only
                        // serialized fields and points references inside the copied object at the
                        // copy's own.
                        field.SetValue(componentCopy, field.GetValue(component));
                    }
                }
            }
            foreach (Transform child in transform.Children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }

        internal void Remove()
        {
            Destroyed = true;
            Scene.Remove(this);
            foreach (Transform child in transform.Children)
            {
                child.gameObject.Remove();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool IsDestroyed
        {
            get { return gameObject.Destroyed; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool Started;

        // Calls the named method, private or not, that many seconds later, unless the behaviour is gone.
        public void Invoke(string methodName, float time)
        {
            Host.Schedule(time, () =>
            {
                if (this != null)
                {
                    Send(methodName);
                }
            });
        }

        // The engine's messages are found by name, whatever their access.
        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        Transform parentTransform;
        internal List<Transform> Children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        // The facing that LookAt set.
        public Vector3 forward { get; private set; } = new Vector3(0, 0, 1);

        public Vector3 position
        {
            // Only the parent's position is added here; Unity also applies the parent's rotation
            // and scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Setting the parent keeps the world position; the child then moves with its parent.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.Children.Remove(this);
                parentTransform = value;
                parentTransform?.Children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Only forward changes and the rotation is left as it was, unlike Unity, where LookAt sets
        /// the rotation and forward follows it.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 facing = worldPosition - position;
            facing.Normalize();
            forward = facing;
        }
    }
}
