// Stand-in for the Unity engine's core (UnityEngine), which no registry serves and which cannot run
// here. It holds only the types and members that the game's scripts call, each doing the plain thing
// that its name says, and the Engine class: the host calls that Unity itself makes and the scripts
// never do (running frames, physics contacts, quitting, clearing for a test).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal bool destroyed;

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Walks up and marks the root, so a child keeps its whole hierarchy. Unity applies
            // DontDestroyOnLoad to root objects only and merely warns for a child.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        /// <summary>
        /// Copies the object with its components and children, named "(Clone)". References that
        /// point inside the copied hierarchy are pointed at the copies, as Unity does.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Engine.Copy(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Copies and remaps every instance field, private and unserialized ones too.
                    // Unity carries over only serialized fields and leaves the rest as a new
                    // component has them.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object mapped))
                            field.SetValue(component, mapped);
                    }
                }
            }
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)copies[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool keptOnLoad;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only sets the flag; Awake of newly active scripts waits for the next Engine frame.
            // Unity calls Awake and OnEnable inside SetActive.
            active = value;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake runs at the start of the next Engine frame, not inside AddComponent as in
            // Unity.
            var component = new T();
            Attach(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            // Includes inactive objects, where Unity's default skips them.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Includes inactive children, where Unity by default leaves them out.
            return Engine.Tree(this).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            // Matches whole names only; Unity also reads a name with slashes as a path.
            return Engine.Live().FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, where Unity throws.
            return Engine.Live().Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            // A copy gets Awake and Start in the next Engine frame, whereas Unity calls Awake
            // during Instantiate.
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>Calls the named method of this script after the given scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Scheduled { owner = this, method = methodName, due = Engine.now + time });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Runs the first step at once, as Unity does, but also on an inactive object, which
            // Unity refuses with an error. Such a routine is dropped at the next frame.
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Step(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Engine.Method(GetType(), methodName);
            object[] args = value == null ? new object[0] : new[] { value };
            if (method == null || method.GetParameters().Length != args.Length)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)method.Invoke(this, args));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int yieldFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 keptPosition = position;
                Quaternion keptRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keptPosition;
                rotation = keptRotation;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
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

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget / distance * maxDistanceDelta;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(axis, v);
            return v + q.w * t + Vector3.Cross(axis, t);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return dot > 0.999999f ? 0f : (float)(Math.Acos(dot) * 2.0 * 180.0 / Math.PI);
        }

        /// <summary>The rotation that looks along forward with up above; a zero forward gives identity.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            if (f.sqrMagnitude < 1e-10f) return identity;
            Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
            if (r.sqrMagnitude < 1e-10f) r = new Vector3(1, 0, 0);
            Vector3 u = Vector3.Cross(f, r);
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            float s2 = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
            return new Quaternion((m02 + m20) / s2, (m12 + m21) / s2, 0.25f * s2, (m10 - m01) / s2);
        }

        /// <summary>Turns from toward to by at most maxDegreesDelta.</summary>
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0f || maxDegreesDelta >= angle) return to;
            float t = maxDegreesDelta / angle;
            if (Dot(from, to) < 0) to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
            double theta = Math.Acos(Math.Min(Dot(from, to), 1f));
            float a = (float)(Math.Sin((1 - t) * theta) / Math.Sin(theta)), b = (float)(Math.Sin(t * theta) / Math.Sin(theta));
            return new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
        }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Leaves out max, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get { return Engine.Frame; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { ints[key] = value; }

        /// <summary>
        /// Does nothing, as nothing is written to storage; Unity's Save writes the values to disk.
        /// </summary>
        public static void Save() { }

        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }

        /// <summary>
        /// Only logs; Unity hands the address to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("URL opened: " + url); }
    }

    public enum ScreenOrientation { LandscapeLeft }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; }
    }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Knows only the built-in layer names. A layer a project adds gives -1 here, where Unity
        /// returns its index.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
    }

    public static class Physics
    {
        /// <summary>The active, enabled colliders whose objects lie within radius of position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // Tests each object's position, not its collider's shape. Unity counts every collider
            // whose volume meets the sphere.
            return Engine.Live().Where(o => o.activeInHierarchy && Vector3.Distance(o.transform.position, position) <= radius)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        /// <summary>Pushes the body away from position, less with distance, none beyond radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (distance > explosionRadius) return;
            Vector3 direction = distance > 1e-5f ? away / distance : Vector3.up;
            // Acts as if the mass were 1; Unity's default force mode divides by the mass.
            velocity = velocity + direction * (explosionForce * (1f - distance / explosionRadius) * Time.fixedDeltaTime);
        }

        /// <summary>
        /// Turns at once; Unity applies MoveRotation at the next physics step.
        /// </summary>
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    /// <summary>Stores the values set on it.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, float> ikWeights = new Dictionary<AvatarIKGoal, float>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[goal] = goalPosition; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { return ikPositions.TryGetValue(goal, out Vector3 v) ? v : Vector3.zero; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikWeights[goal] = value; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return ikWeights.TryGetValue(goal, out float v) ? v : 0f; }
    }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true for good, since no clip ever plays; Unity clears it when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        /// <summary>
        /// Does nothing; Unity plays the clip from a temporary object at that position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class Mesh : Object
    {
        List<int[]> submeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];

        public int subMeshCount
        {
            get { return submeshes.Count; }
            set { submeshes = Enumerable.Range(0, value).Select(i => i < submeshes.Count ? submeshes[i] : new int[0]).ToList(); }
        }

        public int[] triangles
        {
            get { return submeshes.SelectMany(s => s).ToArray(); }
            set { submeshes = new List<int[]> { value }; }
        }

        public int[] GetTriangles(int submesh) { return submeshes[submesh]; }

        public void SetTriangles(int[] triangles, int submesh) { submeshes[submesh] = triangles; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];

        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { materials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    /// <summary>
    /// The engine's own loop and physics contacts, which Unity runs and the scripts never call: the
    /// host (the example, or a test) calls these.
    /// </summary>
    public static class Engine
    {
        /// <summary>The length of one frame, in seconds; also the fixed physics step.</summary>
        public const float Frame = 0.02f;

        internal class Scheduled
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Scheduled> invokes = new List<Scheduled>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Object, double> doomed = new Dictionary<Object, double>();
        static readonly List<(GameObject, GameObject)> touching = new List<(GameObject, GameObject)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;
        static int frame;

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(o => !o.destroyed).ToList();
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        /// <summary>Runs the game for the given seconds, in frames of 0.02 s; at least one frame.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Frame)); i++)
            {
                RunFrame();
            }
        }

        static void RunFrame()
        {
            frame++;
            // Every frame lasts exactly 0.02 s times timeScale; Unity's frames take as long as the
            // device needs.
            Time.deltaTime = Frame * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours(false).Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in Behaviours(true).Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // At any scale above 0, exactly one fixed step runs per frame. Unity runs as many as
            // the scaled time calls for, so at half speed only every other frame.
            if (Time.timeScale > 0f)
            {
                Send(Behaviours(true), "FixedUpdate");
                foreach (Rigidbody body in Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).Where(r => !r.isKinematic))
                {
                    // Bodies move by their velocity alone, with no gravity or collision response,
                    // both of which Unity's physics applies.
                    body.transform.position = body.transform.position + body.velocity * Frame;
                }
                touching.RemoveAll(pair => !pair.Item1 || !pair.Item2);
                foreach ((GameObject a, GameObject b) in touching.ToList())
                {
                    Trigger(a, b, "OnTriggerStay");
                }
            }
            Send(Behaviours(true), "Update");
            // Sent to every script beside an enabled Animator, for layer 0 only. Unity sends it
            // only for layers with IK Pass turned on.
            Send(Behaviours(true).Where(b => b.GetComponent<Animator>() is Animator a && a.enabled), "OnAnimatorIK", 0);
            foreach (Scheduled call in invokes.Where(c => c.due <= now + 1e-6).OrderBy(c => c.due).ToList())
            {
                invokes.Remove(call);
                if (!call.owner) continue;
                MethodInfo method = Method(call.owner.GetType(), call.method);
                if (method == null)
                    Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                else
                    Call(call.owner, method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (frame > c.yieldFrame && now + 1e-6 >= c.wakeAt)
                {
                    coroutines.Remove(c);
                    Step(c);
                }
            }
            foreach (KeyValuePair<Object, double> entry in doomed.Where(d => d.Value <= now + 1e-6).ToList())
            {
                doomed.Remove(entry.Key);
                DestroyNow(entry.Key);
            }
        }

        static List<MonoBehaviour> Behaviours(bool enabledOnly)
        {
            return Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList())
                .Where(b => !enabledOnly || b.enabled).ToList();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        static void Send(IEnumerable<MonoBehaviour> behaviours, string message, object argument = null)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (b && b.enabled && b.gameObject.activeInHierarchy) Send(b, message, argument);
            }
        }

        static void Send(MonoBehaviour b, string message, object argument = null)
        {
            MethodInfo method = Method(b.GetType(), message);
            if (method != null) Call(b, method, argument);
        }

        /// <summary>Calls a script's method; an exception is logged and the game goes on, as in Unity.</summary>
        static void Call(MonoBehaviour b, MethodInfo method, object argument = null)
        {
            try
            {
                object result = method.Invoke(b, method.GetParameters().Length == 1 ? new[] { argument } : new object[0]);
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + method.Name + ")");
            }
        }

        internal static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) return;
            c.yieldFrame = frame;
            // Anything yielded other than WaitForSeconds, a Coroutine included, waits one frame;
            // Unity waits for a yielded Coroutine to finish.
            c.wakeAt = now + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            coroutines.Add(c);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            double due = now + t;
            doomed[obj] = doomed.TryGetValue(obj, out double earlier) ? Math.Min(earlier, due) : due;
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (GameObject o in Tree(go).ToList())
                {
                    o.destroyed = true;
                    // No OnDestroy is sent; Unity sends it to destroyed scripts whose objects had
                    // been active.
                    o.components.ForEach(c => c.destroyed = true);
                    objects.Remove(o);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else obj.destroyed = true;
        }

        internal static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component c = component.Copy();
                copy.Attach(c);
                copies[component] = c;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject childCopy = Copy(child.gameObject, copies);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return copy;
        }

        /// <summary>Destroys every object but those kept with DontDestroyOnLoad (all of them for a test).</summary>
        internal static void Unload(bool all = false)
        {
            foreach (GameObject o in Live().Where(o => o.transform.parent == null && (all || !o.keptOnLoad)))
            {
                DestroyNow(o);
            }
        }

        static Collider ColliderOf(GameObject o)
        {
            // A missing collider is added on the spot so the message has one to pass; in Unity an
            // object without a collider never touches.
            return o.GetComponent<Collider>() ?? o.AddComponent<BoxCollider>();
        }

        static void SendTo(GameObject o, string message, object argument)
        {
            Send(o.components.OfType<MonoBehaviour>().ToList(), message, argument);
        }

        static void Trigger(GameObject a, GameObject b, string message)
        {
            SendTo(a, message, ColliderOf(b));
            SendTo(b, message, ColliderOf(a));
        }

        /// <summary>The two objects' triggers meet: OnTriggerEnter now, OnTriggerStay each step until they part.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            touching.Add((a, b));
            Trigger(a, b, "OnTriggerEnter");
        }

        public static void Part(GameObject a, GameObject b)
        {
            touching.RemoveAll(pair => pair == (a, b) || pair == (b, a));
            Trigger(a, b, "OnTriggerExit");
        }

        /// <summary>The two objects collide: OnCollisionEnter to both.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            SendTo(a, "OnCollisionEnter", new Collision(ColliderOf(b)));
            SendTo(b, "OnCollisionEnter", new Collision(ColliderOf(a)));
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours(false)) Send(b, "OnApplicationQuit");
        }

        /// <summary>Clears every object, timer, saved value and service state, for a test.</summary>
        public static void Clear()
        {
            Unload(all: true);
            invokes.Clear();
            coroutines.Clear();
            doomed.Clear();
            touching.Clear();
            now = 0;
            frame = 0;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            SceneManager.Clear();
            Advertisements.Advertisement.Clear();
        }
    }
}
