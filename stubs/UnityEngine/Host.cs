// Stand-in for the Unity engine: the host side. Runs the frames in Unity's order, holds the scenes
// and resources that the player registers, takes taps, drags, keys and typing, and records what
// each frame drew. Used by the player (stubs/Player) and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Drawn
    {
        public string Kind, Text, Texture;
        public Rect Rect;
    }

    public static class Host
    {
        public static int Width = 720, Height = 1280;
        /// <summary>
        /// Every frame advances time by exactly this step, so Time.deltaTime is fixed, where in
        /// Unity it follows the real frame time.
        /// </summary>
        public const float Step = 1f / 30;
        public static string DataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "checkers");
        public static TextWriter Out = Console.Out;
        public static bool Quitted;
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        /// <summary>What the last frame drew, front-most script first.</summary>
        public static List<Drawn> Screen = new List<Drawn>();
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }
        /// <summary>How many coroutines are running.</summary>
        public static int Routines { get { return routines.Count; } }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, int> javaStatics = new Dictionary<string, int>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool makingAsset;
        internal static string pendingLevel;
        internal static TouchScreenKeyboard keyboard;
        internal static Vector3 mouse, tap;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroying = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Queue<char> typing = new Queue<char>();
        static List<MonoBehaviour> sleeping;
        static List<Drawn> drawing = new List<Drawn>();
        static float time;
        static bool tapped, tapTaken, held;
        static Vector3? press, release;
        static GameObject pressed;

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeAt;
        }

        /// <summary>Forgets every object, scene, resource and input, as a new run starts.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                Remove(go);
            behaviours.Clear(); destroying.Clear(); routines.Clear();
            scenes.Clear(); resources.Clear(); javaStatics.Clear(); typing.Clear(); keysUp.Clear();
            Log.Clear(); Errors.Clear(); Screen = new List<Drawn>();
            pendingLevel = null; keyboard = null; pressed = null; press = release = null;
            tapped = held = Quitted = false;
            time = 0;
            GUI.depth = 0;
        }

        public static void Scene(string name, Action build) { scenes[name] = build; }
        public static void Resource(string name, Object resource)
        {
            resource.name = name;
            resources[name] = resource;
        }
        /// <summary>A prefab: an object outside the scene whose sprite is width x height world units.</summary>
        public static GameObject Prefab(string name, float width, float height)
        {
            makingAsset = true;
            var prefab = new GameObject(name) { spriteWidth = width, spriteHeight = height };
            makingAsset = false;
            Resource(name, prefab);
            return prefab;
        }
        public static void SetJavaStatic(string className, string fieldName, int value) { javaStatics[className + "." + fieldName] = value; }
        public static void Print(string line)
        {
            Log.Add(line);
            if (Out != null)
                Out.WriteLine(line);
        }
        internal static void Quit()
        {
            Quitted = true;
            Print("Application.Quit");
        }

        // ---- input, each followed by a frame that shows its result ----

        public static void Wait(int frames)
        {
            for (int i = 0; i < frames && !Quitted; i++)
                Frame();
        }
        /// <summary>A tap at screen pixels from the top-left: press and release in one frame.</summary>
        public static void Tap(float x, float y)
        {
            press = release = tap = new Vector3(x, y, 0);
            tapped = true;
            Wait(2);
        }
        /// <summary>Press, move over several frames, release.</summary>
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            Press(x1, y1);
            const int steps = 8;
            for (int i = 1; i < steps && !Quitted; i++)
            {
                mouse = ToMouse(new Vector3(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, 0));
                Frame();
            }
            Release(x2, y2);
        }
        /// <summary>Presses and holds in one frame.</summary>
        public static void Press(float x, float y)
        {
            press = new Vector3(x, y, 0);
            Frame();
        }
        public static void Release(float x, float y)
        {
            release = new Vector3(x, y, 0);
            Wait(2);
        }
        public static void Key(string name)
        {
            if (name == "backspace")
            {
                Type("\b");
                return;
            }
            keysUp.Add((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
            Wait(2);
        }
        /// <summary>Types into the open on-screen keyboard, one character a frame; with none open
        /// the text goes nowhere.</summary>
        public static void Type(string text)
        {
            foreach (char c in text)
                typing.Enqueue(c);
            while (typing.Count > 0 && !Quitted && keyboard != null && keyboard.active)
                Frame();
            typing.Clear();
            Wait(1);
        }
        /// <summary>Closes the on-screen keyboard.</summary>
        public static void Done()
        {
            if (keyboard != null)
                keyboard.active = false;
            Wait(1);
        }

        /// <summary>Each live sprite with its name and screen rect (pixels from the top-left).</summary>
        public static List<KeyValuePair<string, Rect>> Sprites()
        {
            var list = new List<KeyValuePair<string, Rect>>();
            foreach (GameObject go in objects)
                if (go.spriteWidth > 0)
                    list.Add(new KeyValuePair<string, Rect>(go.name, ScreenRect(go)));
            return list;
        }
        static Rect ScreenRect(GameObject go)
        {
            Camera cam = Camera.main;
            Transform t = go.transform;
            float w = go.spriteWidth * t.localScale.x / 2, h = go.spriteHeight * t.localScale.y / 2;
            Vector3 a = cam.WorldToScreenPoint(new Vector3(t.position.x - w, t.position.y + h, 0));
            Vector3 b = cam.WorldToScreenPoint(new Vector3(t.position.x + w, t.position.y - h, 0));
            return new Rect(a.x, Height - a.y, b.x - a.x, a.y - b.y);
        }
        static Vector3 ToMouse(Vector3 screen) { return new Vector3(screen.x, Height - screen.y, 0); }

        // ---- the frame ----

        public static void Frame()
        {
            time += Step;
            if (pendingLevel != null)
                LoadLevel();
            if (keyboard != null && keyboard.active && typing.Count > 0)
            {
                char c = typing.Dequeue();
                keyboard.text = c == '\b' ? keyboard.text.Substring(0, Math.Max(0, keyboard.text.Length - 1)) : keyboard.text + c;
            }
            foreach (MonoBehaviour b in Live())
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            MouseEvents();
            foreach (MonoBehaviour b in Live())
                if (b.started)
                    Send(b, "Update");
            foreach (Routine r in routines.ToArray())
                if (r.owner.destroyed)
                    routines.Remove(r);
                else if (time >= r.resumeAt)
                    Resume(r);
            drawing = new List<Drawn>();
            tapTaken = false;
            // OnGUI runs once a frame, lowest depth first, where Unity calls it several times a
            // frame for layout, repaint and each event; lowest first matches Unity drawing low
            // depth on top, and through TapIn it lets that script take a tap first.
            foreach (MonoBehaviour b in Live().OrderBy(m => m.guiDepth).ToList())
                if (b.started && !b.destroyed)
                {
                    GUI.depth = b.guiDepth;
                    Send(b, "OnGUI");
                    b.guiDepth = GUI.depth;
                }
            Screen = drawing;
            tapped = false;
            keysUp.Clear();
            foreach (Object o in destroying.ToArray())
                Remove(o);
            destroying.Clear();
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.FindAll(b => !b.destroyed);
        }

        static void LoadLevel()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.kept)
                    Remove(go);
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Print("Level '" + name + "' couldn't be loaded");
                return;
            }
            Complete(build);
        }

        /// <summary>Builds a scene or a prefab copy; its behaviours wake once it is complete.</summary>
        static void Complete(Action build)
        {
            List<MonoBehaviour> outer = sleeping;
            sleeping = new List<MonoBehaviour>();
            build();
            List<MonoBehaviour> waking = sleeping;
            sleeping = outer;
            foreach (MonoBehaviour b in waking)
                Send(b, "Awake");
        }

        /// <summary>Awake when a component is added, or once its scene or prefab copy is complete.</summary>
        internal static void Added(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (sleeping != null)
                sleeping.Add(b);
            else
                Send(b, "Awake");
        }

        /// <summary>Copies a prefab with its components and their serialized field values.</summary>
        internal static GameObject Clone(GameObject prefab)
        {
            var go = new GameObject(prefab.name + "(Clone)") { spriteWidth = prefab.spriteWidth, spriteHeight = prefab.spriteHeight };
            go.transform.position = prefab.transform.position;
            go.transform.localScale = prefab.transform.localScale;
            Complete(() =>
            {
                foreach (Component original in prefab.components)
                {
                    if (original is Transform)
                        continue;
                    var copy = (Component)Activator.CreateInstance(original.GetType(), true);
                    // Field values are copied as they stand, so a list or array is shared by
                    // prefab and copy, and references are not remapped to the copy's own
                    // components as Unity does.
                    for (System.Type t = original.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                                f.SetValue(copy, f.GetValue(original));
                    go.Attach(copy);
                }
            });
            return go;
        }

        internal static void Destroy(Object o) { destroying.Add(o); }
        /// <summary>
        /// No OnDisable or OnDestroy message is sent here, unlike Unity.
        /// </summary>
        static void Remove(Object o)
        {
            var go = o as GameObject;
            if (go == null)
            {
                var c = (Component)o;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.Remove(c as MonoBehaviour);
                return;
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                behaviours.Remove(c as MonoBehaviour);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Resume(r);
            return new Coroutine();
        }
        static void Resume(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            var wait = r.steps.Current as WaitForSeconds;
            // A yielded Coroutine is not waited on: like null it only resumes at the next check,
            // where Unity waits for that coroutine to end.
            r.resumeAt = time + (wait == null ? 0 : wait.seconds);
        }

        /// <summary>OnMouseDown on the object under the press, OnMouseDrag while held, OnMouseUp on that object at release.</summary>
        static void MouseEvents()
        {
            if (press.HasValue)
            {
                mouse = ToMouse(press.Value);
                pressed = Under(press.Value);
                SendAll(pressed, "OnMouseDown");
                held = true;
                press = null;
            }
            else if (held)
                SendAll(pressed, "OnMouseDrag");
            if (release.HasValue)
            {
                mouse = ToMouse(release.Value);
                SendAll(pressed, "OnMouseUp");
                held = false;
                pressed = null;
                release = null;
            }
        }
        /// <summary>
        /// Hit testing uses the sprite's screen rect, where Unity raycasts against colliders; among
        /// overlapping hits the smallest z, nearest the camera at z = -10, wins, and on equal z the
        /// later object in the list wins.
        /// </summary>
        static GameObject Under(Vector3 point)
        {
            GameObject hit = null;
            foreach (GameObject go in objects)
                if (go.spriteWidth > 0 && ScreenRect(go).Contains(point) && Handles(go)
                    && (hit == null || go.transform.position.z <= hit.transform.position.z))
                    hit = go;
            return hit;
        }
        /// <summary>
        /// An object with neither OnMouseDown nor OnMouseUp is passed over, so it does not block
        /// one below it, where in Unity any collider stops the ray.
        /// </summary>
        static bool Handles(GameObject go)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour && (Method(c.GetType(), "OnMouseDown") ?? Method(c.GetType(), "OnMouseUp")) != null)
                    return true;
            return false;
        }
        static void SendAll(GameObject go, string message)
        {
            if (go == null)
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b)
                    Send(b, message);
        }

        // ---- GUI record ----

        internal static void Draw(string kind, Rect rect, string text, Texture texture)
        {
            drawing.Add(new Drawn { Kind = kind, Rect = rect, Text = text, Texture = texture == null ? null : texture.name });
        }
        /// <summary>The first control hit by this frame's tap takes it.</summary>
        internal static bool TapIn(Rect rect)
        {
            if (!tapped || tapTaken || !rect.Contains(tap))
                return false;
            tapTaken = true;
            return true;
        }

        // ---- messages ----

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static MethodInfo Method(System.Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m))
                return m;
            for (System.Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            return methods[key] = m;
        }
        /// <summary>Calls the message if the behaviour has it; an exception is logged and the frame goes on, as in Unity.</summary>
        static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null)
                return;
            try
            {
                // An IEnumerator Start or other message is invoked but its returned enumerator is
                // dropped, so its body never runs; Unity would run it as a coroutine.
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException.ToString());
                Print("Exception in " + b.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }
    }
}
