// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): it keeps the scene's state; the engine player (stubs/UnityPlayer)
// sends the lifecycle messages. Instantiate copies a game object with its components and
// children, as the engine copies a prefab; references inside the copied hierarchy point to the
// copies. Nothing is drawn.
namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Base of every engine object; keeps the list of live objects.
    /// </summary>
    public class Object
    {
        private static readonly List<Object> LiveObjects = new List<Object>();

        /// <summary>
        /// Objects whose destruction was asked for a later game time, with that time.
        /// </summary>
        private static readonly List<KeyValuePair<Object, float>> TimedDestructions = new List<KeyValuePair<Object, float>>();

        /// <summary>
        /// Objects destroyed since the engine player last sent their OnDestroy message.
        /// </summary>
        internal static readonly List<Object> DestroyedObjects = new List<Object>();

        public Object()
        {
            Object.LiveObjects.Add(this);
        }

        public virtual string name { get; set; }

        /// <summary>
        /// Gets whether Destroy was called on this object.
        /// </summary>
        internal bool IsDestroyed { get; private set; }

        public static implicit operator bool(Object value)
        {
            return value is object && !value.IsDestroyed;
        }

        public static void Destroy(Object value)
        {
            if (value is object && !value.IsDestroyed)
            {
                value.IsDestroyed = true;
                Object.LiveObjects.Remove(value);
                Object.DestroyedObjects.Add(value);
                Component component = value as Component;
                if (component is object)
                {
                    component.gameObject.Components.Remove(component);
                }

                GameObject gameObject = value as GameObject;
                if (gameObject is object)
                {
                    Transform transform = gameObject.transform;
                    foreach (Transform child in transform.Children.ToArray())
                    {
                        Object.Destroy(child.gameObject);
                    }

                    if (transform.parent is object)
                    {
                        transform.parent.Children.Remove(transform);
                    }

                    foreach (Component child in gameObject.Components.ToArray())
                    {
                        Object.Destroy(child);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the object once the given seconds of game time have passed.
        /// </summary>
        public static void Destroy(Object value, float delay)
        {
            if (delay <= 0f)
            {
                Object.Destroy(value);
            }
            else if (value is object)
            {
                Object.TimedDestructions.Add(new KeyValuePair<Object, float>(value, Time.time + delay));
            }
        }

        public static void DestroyImmediate(Object value)
        {
            Object.Destroy(value);
        }

        public static void DestroyImmediate(Object value, bool allowDestroyingAssets)
        {
            Object.Destroy(value);
        }

        /// <summary>
        /// Copies an object; a game object (or a component's game object) is copied with its
        /// components and children, and the copy is placed at the scene's root.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            Component component = original as Component;
            GameObject gameObject = component is object ? component.gameObject : original as GameObject;
            if (gameObject is null)
            {
                Object copy = original.Clone();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject root = gameObject.CloneHierarchy(copies);
            foreach (Object copy in copies.Values)
            {
                Object.RemapReferences(copy, copies);
            }

            root.name = gameObject.name + "(Clone)";
            if (Resources.IsActivePrefab(gameObject))
            {
                root.SetActive(true);
            }

            return component is object ? copies[component] : root;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Object.Instantiate(original);
            GameObject gameObject = copy as GameObject;
            Transform transform = gameObject is object ? gameObject.transform : ((Component)copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Object.Instantiate((Object)original);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Object.LiveObjects.OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Object.LiveObjects.OfType<T>().FirstOrDefault();
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Destroys the objects whose time has come; the game clock calls it as it advances.
        /// </summary>
        internal static void DestroyDue()
        {
            foreach (KeyValuePair<Object, float> destruction in Object.TimedDestructions.Where(item => item.Value <= Time.time).ToArray())
            {
                Object.TimedDestructions.Remove(destruction);
                Object.Destroy(destruction.Key);
            }
        }

        /// <summary>
        /// Finds the instance method of that name that takes at most one argument, whatever its
        /// access, as the engine's messages and named coroutines do.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(item => item.Name == name && item.GetParameters().Length <= 1);
                if (method != null)
                {
                    return method;
                }
            }

            return null;
        }

        internal static object Invoke(MethodInfo method, object target, object value)
        {
            return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        /// <summary>
        /// Makes a live copy of this object alone; engine types that hold collections give the
        /// copy its own.
        /// </summary>
        internal virtual Object Clone()
        {
            Object copy = (Object)this.MemberwiseClone();
            Object.LiveObjects.Add(copy);
            return copy;
        }

        /// <summary>
        /// Points a copied script's fields (and the arrays and lists it holds) at the copies of
        /// the objects they referred to within the copied hierarchy.
        /// </summary>
        private static void RemapReferences(Object copy, Dictionary<Object, Object> copies)
        {
            for (Type type = copy.GetType(); type.Assembly != typeof(Object).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    IList list = value as IList;
                    if (list != null && (value is Array || (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))))
                    {
                        IList listCopy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
                        for (int index = 0; index < listCopy.Count; index++)
                        {
                            listCopy[index] = Object.Remap(listCopy[index], copies);
                        }

                        field.SetValue(copy, listCopy);
                    }
                    else
                    {
                        field.SetValue(copy, Object.Remap(value, copies));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            Object reference = value as Object;
            Object copy;
            return reference is object && copies.TryGetValue(reference, out copy) ? copy : value;
        }
    }

    /// <summary>
    /// A scene object holding components; its transform places it in the scene's hierarchy.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal List<Component> Components = new List<Component>();

        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            this.transform = this.AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get
            {
                return this;
            }
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get
            {
                return this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Finds an active game object by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Object.FindObjectsOfType<GameObject>().FirstOrDefault(item => item.name == name && item.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component, and first the components that its type requires.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent requirement in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!this.Components.Any(requirement.RequiredType.IsInstanceOfType))
                {
                    this.AddComponent(requirement.RequiredType);
                }
            }

            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            this.Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return this.Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return this.Components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Gets the first such component on this object or its active children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return this.GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// Gets such components on this object and its children, depth first; inactive objects
        /// only when asked.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            this.CollectComponents(found, includeInactive);
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }

        /// <summary>
        /// Calls the method of that name on every script of this object, as the engine does; an
        /// error is logged when none has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            this.SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in this.Components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo method = Object.FindMethod(behaviour.GetType(), methodName);
                if (method != null)
                {
                    received = true;
                    try
                    {
                        Object.Invoke(method, behaviour, value);
                    }
                    catch (TargetInvocationException exception)
                    {
                        Debug.LogException(exception.InnerException);
                    }
                }
            }

            if (!received)
            {
                Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
            }
        }

        internal override Object Clone()
        {
            GameObject copy = (GameObject)base.Clone();
            copy.Components = new List<Component>();
            return copy;
        }

        /// <summary>
        /// Copies this object, its components and its children, noting each copy by original.
        /// </summary>
        internal GameObject CloneHierarchy(Dictionary<Object, Object> copies)
        {
            GameObject copy = (GameObject)this.Clone();
            copies[this] = copy;
            foreach (Component component in this.Components)
            {
                Component componentCopy = (Component)component.Clone();
                componentCopy.gameObject = copy;
                copy.Components.Add(componentCopy);
                copies[component] = componentCopy;
            }

            copy.transform = (Transform)copies[this.transform];
            foreach (Transform child in this.transform.Children)
            {
                child.gameObject.CloneHierarchy(copies).transform.SetParent(copy.transform, false);
            }

            return copy;
        }

        private void CollectComponents<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || this.activeInHierarchy)
            {
                found.AddRange(this.Components.OfType<T>());
                foreach (Transform child in this.transform.Children)
                {
                    child.gameObject.CollectComponents(found, includeInactive);
                }
            }
        }
    }

    /// <summary>
    /// Base of what a game object holds; its name is its game object's.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get
            {
                return this.gameObject.transform;
            }
        }

        public override string name
        {
            get
            {
                return this.gameObject != null ? this.gameObject.name : base.name;
            }

            set
            {
                if (this.gameObject != null)
                {
                    this.gameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return this.gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    /// <summary>
    /// A component that can be enabled.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled
        {
            get
            {
                return this.enabled && this.gameObject.activeInHierarchy;
            }
        }
    }

    /// <summary>
    /// A script component; its coroutines are stepped by the engine player once a frame.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            this.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Starts the coroutine that this behaviour's method of that name returns.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return this.StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Object.FindMethod(this.GetType(), methodName);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError(string.Format("Coroutine '{0}' couldn't be started!", methodName));
                return null;
            }

            return this.StartCoroutine((IEnumerator)Object.Invoke(method, this, value));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        /// <summary>
        /// Stops the coroutines started with that enumerator.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in this.Coroutines.Where(item => item.Routine == routine))
            {
                coroutine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in this.Coroutines)
            {
                coroutine.Stop();
            }
        }

        /// <summary>
        /// Steps every running coroutine of this behaviour once and drops the finished ones.
        /// </summary>
        internal void StepCoroutines()
        {
            foreach (Coroutine coroutine in this.Coroutines.ToArray())
            {
                coroutine.Step();
            }

            this.Coroutines.RemoveAll(coroutine => coroutine.IsDone);
        }

        internal override Object Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.Coroutines = new List<Coroutine>();
            return copy;
        }
    }
}
