// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): it keeps the scene's state; the engine player
// (stubs/UnityPlayer) sends the lifecycle messages. Nothing is drawn.
namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Base of every engine object; keeps the list of live objects.
    /// </summary>
    public class Object
    {
        private static readonly List<Object> LiveObjects = new List<Object>();

        /// <summary>
        /// Objects destroyed since the engine player last sent their OnDestroy message.
        /// </summary>
        internal static readonly List<Object> DestroyedObjects = new List<Object>();

        public Object()
        {
            Object.LiveObjects.Add(this);
        }

        public string name { get; set; }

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
                if (component != null)
                {
                    component.gameObject.Components.Remove(component);
                }

                GameObject gameObject = value as GameObject;
                if (gameObject != null)
                {
                    foreach (Component child in gameObject.Components.ToArray())
                    {
                        Object.Destroy(child);
                    }
                }
            }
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
    }

    /// <summary>
    /// A scene object holding components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            this.transform = this.AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get
            {
                return this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            component.name = this.name;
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

        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }
    }

    /// <summary>
    /// Base of what a game object holds.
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

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// The position of a game object in the scene's hierarchy.
    /// </summary>
    public class Transform : Component
    {
        public Transform parent { get; set; }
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
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            this.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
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
    }
}
