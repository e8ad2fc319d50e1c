// Plain stand-in for the Unity engine: the frame loop, time, input, contacts and scenes. Engine is the host
// side that Unity's player would be: the host gives the scenes, runs frames and says which colliders touch.
// No physics is simulated: bodies keep the values set on them and move only when a script moves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        class Contact
        {
            public GameObject a, b;
            public bool trigger;
        }

        const double FixedStep = 0.02;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Contact> contacts = new List<Contact>();
        internal static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static IList<(string name, Action build)> buildSettings;
        static int sceneIndex;
        static int sceneToLoad = -1;
        static double levelStart;
        static double fixedTime;

        // Scaled seconds since the start, and the number of the running frame.
        internal static double clock;
        internal static int frame;

        // Set by Application.Quit; the host ends its loop.
        public static bool QuitRequested { get; private set; }

        // Starts play: the build settings are the scene names in order, each with the code that makes its
        // objects. Build scene 0 is loaded.
        public static void Start(IList<(string name, Action build)> scenes)
        {
            buildSettings = scenes;
            Time.timeScale = 1f;
            Input.Clear();
            QuitRequested = false;
            Load(0);
        }

        // One frame of the given real seconds.
        public static void Step(double seconds)
        {
            frame++;
            double dt = seconds * Time.timeScale;
            clock += dt;
            // No cap is applied, unlike Unity, where deltaTime never exceeds
            // Time.maximumDeltaTime.
            Time.deltaTime = (float)dt;
            Time.timeSinceLevelLoad = (float)(clock - levelStart);

            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start", null);
            }
            if (Time.timeScale > 0f)
            {
                for (fixedTime += dt; fixedTime >= FixedStep - 1e-6; fixedTime -= FixedStep)
                {
                    Call("FixedUpdate");
                    foreach (Contact contact in contacts.Where(c => c.trigger).ToArray())
                    {
                        // Only trigger contacts get a stay message on each fixed step; Unity also
                        // sends OnCollisionStay2D to colliders that touch without being triggers.
                        Send(contact.a, contact.b, "OnTriggerStay2D", true);
                    }
                }
            }
            Call("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner == null)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame != frame && clock + 1e-6 >= routine.resumeAt)
                {
                    Resume(routine);
                }
            }
            Call("LateUpdate");

            foreach (GameObject gone in objects.Where(o => clock + 1e-6 >= o.destroyAt).ToArray())
            {
                Remove(gone);
            }
            contacts.RemoveAll(c => c.a == null || c.b == null);
            if (sceneToLoad >= 0)
            {
                Load(sceneToLoad);
            }
        }

        // The colliders of a and b begin touching: trigger messages when either is a trigger, else collision ones.
        public static void Touch(GameObject a, GameObject b)
        {
            Collider2D colliderA = a.GetComponent<Collider2D>(), colliderB = b.GetComponent<Collider2D>();
            if (colliderA == null || colliderB == null)
            {
                throw new ArgumentException((colliderA == null ? a.name : b.name) + " has no Collider2D");
            }
            if (!a.Live || !b.Live || ignored.Contains((colliderA, colliderB)))
            {
                return;
            }
            Contact contact = new Contact { a = a, b = b, trigger = colliderA.isTrigger || colliderB.isTrigger };
            contacts.Add(contact);
            Send(a, b, contact.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", contact.trigger);
        }

        // The colliders of a and b stop touching.
        public static void Part(GameObject a, GameObject b)
        {
            Contact contact = contacts.FirstOrDefault(c => c.a == a && c.b == b || c.a == b && c.b == a);
            if (contact != null)
            {
                contacts.Remove(contact);
                Send(a, b, contact.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", contact.trigger);
            }
        }

        static void Send(GameObject a, GameObject b, string message, bool trigger)
        {
            if (a.Live && b.Live)
            {
                a.Send(message, trigger ? b.GetComponent<Collider2D>() : new Collision2D(b));
                b.Send(message, trigger ? a.GetComponent<Collider2D>() : new Collision2D(a));
            }
        }

        // The running scene's object of that name, active or not, for the host.
        public static GameObject FindAny(string name) => objects.FirstOrDefault(o => o.name == name);

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.Live);

        static List<MonoBehaviour> Scripts() =>
            Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();

        static void Call(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                script.Call(message, null);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds that much scaled time.
        static void Resume(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.resumeAt = clock + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0.0);
        }

        /// <summary>
        /// Only flags and unlinks the object and its children; no OnDisable or OnDestroy message is
        /// sent, while Unity calls these on the scripts of a destroyed object.
        /// </summary>
        static void Remove(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            gameObject.destroyed = true;
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
        }

        // Keeps a made object and its children out of the scene, as a prefab.
        public static GameObject Prefab(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Prefab(child.gameObject);
            }
            return gameObject;
        }

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < buildSettings.Count; i++)
            {
                if (buildSettings[i].name == name)
                {
                    return i;
                }
            }
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= buildSettings.Count)
            {
                throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it is not in the build settings");
            }
            sceneToLoad = index;
        }

        internal static Scene ActiveScene => new Scene(buildSettings[sceneIndex].name, sceneIndex);

        /// <summary>
        /// The old scene's objects are dropped without calling OnDestroy on their scripts, which
        /// Unity does when a scene unloads.
        /// </summary>
        static void Load(int index)
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            ignored.Clear();
            sceneIndex = index;
            sceneToLoad = -1;
            levelStart = clock;
            Time.timeSinceLevelLoad = 0f;
            buildSettings[index].build();
        }

        internal static void Quit()
        {
            QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    // Buttons and axes the host sets between frames.
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, int> changedOnFrame = new Dictionary<string, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// Any button name is accepted here and an unknown one simply reads as not held, while
        /// Unity throws for a button that is not set up in its input settings.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && ChangedThisFrame(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && ChangedThisFrame(buttonName);
        /// <summary>
        /// Returns the value the host set, straight away and with no smoothing, while Unity's
        /// GetAxis can ease toward that value over frames, depending on the axis settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        static bool ChangedThisFrame(string buttonName) => changedOnFrame.TryGetValue(buttonName, out int f) && f == Engine.frame;

        public static void SetButton(string buttonName, bool down)
        {
            if (down != held.Contains(buttonName))
            {
                if (down)
                {
                    held.Add(buttonName);
                }
                else
                {
                    held.Remove(buttonName);
                }
                changedOnFrame[buttonName] = Engine.frame + 1;
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void Clear()
        {
            held.Clear();
            changedOnFrame.Clear();
            axes.Clear();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }

    public static class Physics2D
    {
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            Engine.ignored.Add((collider1, collider2));
            Engine.ignored.Add((collider2, collider1));
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Quit();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    // A load takes effect at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(Engine.SceneIndex(sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex);
        }

        public static Scene GetActiveScene() => Engine.ActiveScene;
    }
}
