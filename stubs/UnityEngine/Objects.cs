// Stand-in for the Unity engine (UnityEngine): objects, components and behaviours, headless.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
        internal bool destroyed;

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || IsNull(a) && IsNull(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return this == o as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only a GameObject can be copied: a component fails the cast, where Unity copies the
        /// component's object and returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Host.Clone((GameObject)original); }
        public static void Destroy(Object obj) { Host.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool asset = Host.makingAsset;
        internal bool kept;
        /// <summary>World size of the object's sprite before scaling; zero for an object without one.</summary>
        internal float spriteWidth, spriteHeight;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            if (!asset)
                Host.objects.Add(this);
        }
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }
        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            c.OnAttach();
            if (!asset && c is MonoBehaviour b)
                Host.Added(b);
        }
        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
        /// <summary>
        /// Each call gives a new, unattached NetworkView, unlike Unity, which returns the object's
        /// own one or null.
        /// </summary>
        public NetworkView networkView { get { return new NetworkView(); } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        internal virtual void OnAttach() { }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal int guiDepth;
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float pixelWidth { get { return Host.Width; } }
        public float pixelHeight { get { return Host.Height; } }

        /// <summary>The scene's camera: the first live one.</summary>
        public static Camera main
        {
            get
            {
                // The first live object with a Camera is taken, where Unity looks for an enabled
                // camera tagged MainCamera.
                foreach (GameObject go in Host.objects)
                    if (go.GetComponent<Camera>() is Camera c)
                        return c;
                return null;
            }
        }
        /// <summary>
        /// Adding a camera moves its object to z = -10; in Unity adding the component leaves the
        /// transform where it is.
        /// </summary>
        internal override void OnAttach() { transform.position = new Vector3(0, 0, -10); }

        float UnitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }
        /// <summary>Screen point (origin bottom-left, z the distance from the camera) to the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2) * UnitsPerPixel, c.z + p.z);
        }
        internal Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + pixelWidth / 2, (w.y - c.y) / UnitsPerPixel + pixelHeight / 2, w.z - c.z);
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public void Play() { Host.Print("AudioSource: " + gameObject.name + " plays"); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }
}
