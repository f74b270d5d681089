// Stand-in for the Unity engine, which can't be had here: only the members that the scripts in src/ call,
// plus the host's side (Engine, Input.down and Input.axes, NavMesh.triangulation) through which the example
// program plays Unity's part. It draws nothing and simulates no physics: a scene is a list of objects, and
// Engine.Frame runs one frame of Unity's loop over them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Only a GameObject original is handled here. Unity's Instantiate also takes a component,
        /// clones that component's whole object and returns the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var gameObject = original as GameObject;
            return (T)(Object)gameObject.Copy(gameObject.name + "(Clone)", position, rotation);
        }

        /// <summary>
        /// The object leaves the scene at once here, while Unity destroys it after the current
        /// Update loop. Unity also destroys a single component when given one, which this stub does
        /// not handle.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Remove(obj as GameObject);
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();

        // A new object joins the active scene, as in Unity; the host takes prefabs out of Engine.objects.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Any tag that no active object carries gives an empty array here. Unity throws for a tag
        /// that is not defined in its tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
            => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal GameObject Copy(string copyName, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(copyName) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.components.AddRange(components.Where(c => !(c is Transform)).Select(c => c.CopyTo(copy)));
            foreach (Transform child in transform)
                child.gameObject.Copy(child.gameObject.name, child.position - transform.position + position, child.rotation).transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour script)
                script.awake = script.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)GetType().GetMethod(methodName, Engine.AnyInstance).Invoke(this, null);
            if (routine.MoveNext())
                Engine.coroutines.Add((this, routine));
        }
    }

    // Positions are world positions: moving a parent leaves its children where they are.
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        // No parent turns here, so the local angles are the world angles.
        public Vector3 localEulerAngles
        {
            get => eulerAngles;
            set => eulerAngles = value;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);

        /// <summary>
        /// Only a direct child with exactly that name is found. Unity's Transform.Find also accepts
        /// a path such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Only the other object's position point is tested, against a box centred on this object
        /// that neither turns nor scales. Unity's BoxCollider has a center offset, tests
        /// overlapping volumes, and raises triggers only with isTrigger set and a Rigidbody
        /// involved.
        /// </summary>
        internal bool Contains(Vector3 point)
        {
            var d = point - transform.position;
            return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2 && Math.Abs(d.z) <= size.z / 2;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && v == this;

        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    // A rotation, kept here as its Euler angles in degrees, each in 0..360 as Unity reports them.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
            => new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

        // A critically damped spring toward target, solved exactly over Time.deltaTime. It stops on the
        // target rather than pass it, and stays there once it is on it.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float omega = 2 / smoothTime, offset = current - target, decay = MathF.Exp(-omega * Time.deltaTime);
            float drift = (currentVelocity + omega * offset) * Time.deltaTime;
            float next = target + (offset + drift) * decay;
            currentVelocity = (currentVelocity - omega * drift) * decay;
            if ((next - target) * offset > 0)
                return next;
            currentVelocity = 0;
            return target;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        public static float value => (float)random.NextDouble();
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        // The host's side: the keys that go down and the axes that move in this frame, cleared at its end.
        public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        // To standard error, as Unity's player writes its log aside.
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void LoadLevel(int index) => LoadLevel(Engine.scenes[index].name);

        public static void LoadLevel(string name) => Engine.loading = new AsyncOperation(name);

        public static void Quit() => Engine.quit = true;
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal readonly string scene;

        internal AsyncOperation(string scene) => this.scene = scene;

        public bool isDone { get; internal set; }

        public bool allowSceneActivation = true;
    }

    // The host's side of the engine: the scenes that it registers in build order, the active scene's
    // objects, and the frame loop that the host calls once a frame.
    public static class Engine
    {
        public static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static bool quit;
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static AsyncOperation loading;
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static HashSet<(BoxCollider, Collider)> contacts = new HashSet<(BoxCollider, Collider)>();

        // Destroys the active scene's objects and builds the named scene with its registered builder.
        public static void Load(string name)
        {
            objects.Clear();
            coroutines.Clear();
            contacts.Clear();
            loading = null;
            scene = name;
            scenes.First(s => s.name == name).build();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Awake and Start wait for the next Frame call here. Unity calls Awake as soon as a
            // script is added to, or instantiated with, an active object.
            foreach (var script in Active<MonoBehaviour>().Where(s => !s.awake))
            {
                script.awake = true;
                Send(script, "Awake");
            }
            foreach (var script in Active<MonoBehaviour>().Where(s => s.awake && !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (var script in Active<MonoBehaviour>().Where(s => s.started))
                Send(script, "Update");
            foreach (var coroutine in coroutines.ToList())
                if (!Live(coroutine.owner) || Due(coroutine.routine.Current) && !coroutine.routine.MoveNext())
                    coroutines.Remove(coroutine);
            foreach (var agent in Active<AI.NavMeshAgent>())
                agent.Move(deltaTime);
            Touch();
            if (loading != null && loading.allowSceneActivation)
            {
                var done = loading;
                Load(done.scene);
                done.isDone = true;
            }
            Input.down.Clear();
            Input.axes.Clear();
        }

        internal static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            gameObject.transform.parent = null;
            foreach (Transform child in gameObject.transform)
                Remove(child.gameObject);
        }

        static List<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

        static bool Live(Component component) => objects.Contains(component.gameObject) && component.gameObject.activeInHierarchy;

        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            if (Live(script))
                script.GetType().GetMethod(message, AnyInstance)?.Invoke(script, args);
        }

        static bool Due(object wait) => wait switch
        {
            WaitForSeconds seconds => (seconds.seconds -= Time.deltaTime) <= 0,
            AsyncOperation operation => operation.isDone,
            _ => true,
        };

        // Each object with a collider that comes inside a BoxCollider's box sends OnTriggerEnter to the box
        // object's scripts, once per entry.
        static void Touch()
        {
            var now = new HashSet<(BoxCollider, Collider)>();
            foreach (var box in Active<BoxCollider>())
                foreach (var other in Active<Collider>())
                    if (other.gameObject != box.gameObject && Live(box) && Live(other) && box.Contains(other.transform.position)
                        && now.Add((box, other)) && !contacts.Contains((box, other)))
                        foreach (var script in box.gameObject.GetComponents<MonoBehaviour>())
                            Send(script, "OnTriggerEnter", other);
            contacts = now;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }

    public class Slider : Component
    {
        /// <summary>
        /// Setting value here neither clamps it to the slider's range nor raises onValueChanged, as
        /// Unity's Slider does.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination at a fixed speed, each frame, unless stopped.
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination;
        bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasDestination = true;
        }

        internal void Move(float deltaTime)
        {
            if (!hasDestination || isStopped)
                return;
            var way = destination - transform.position;
            float step = speed * deltaTime;
            transform.position = way.magnitude <= step ? destination : transform.position + way * (step / way.magnitude);
        }
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
    }

    public static class NavMesh
    {
        // The host's side: the floor of the scene that it builds.
        public static NavMeshTriangulation triangulation;

        public static NavMeshTriangulation CalculateTriangulation() => triangulation;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame in which allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.loading = new AsyncOperation(sceneName);
    }
}
