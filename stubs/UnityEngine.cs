// A plain stand-in for the Unity engine, which no registry here serves: the members that the game's
// scripts call, plus what a host needs to do the engine's part (the live objects, the level builders,
// one frame, input and the labels drawn). It renders nothing, and every collider is a sphere.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // A new active object with a new instance of each component, its public fields copied, so
    // that each component's constructor runs as the engine's would.
    public static Object Instantiate(Object original)
    {
        // Only public instance fields are copied, so a private [SerializeField] field starts at
        // its default, and the clone is active even when the original is not; Unity also copies
        // serialized private fields and gives an inactive original an inactive clone.
        GameObject o = (GameObject) original;
        GameObject copy = new GameObject(o.name + "(Clone)") { layer = o.layer, tag = o.tag };
        copy.transform.position = o.transform.position;
        copy.transform.rotation = o.transform.rotation;
        copy.transform.localScale = o.transform.localScale;
        foreach (Component c in o.components)
        {
            Component n = (Component) Activator.CreateInstance(c.GetType());
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                f.SetValue(n, f.GetValue(c));
            copy.Add(n);
        }
        return copy;
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = (GameObject) Instantiate(original);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(Object obj)
    {
        // Removal takes effect at once and only a GameObject is accepted, so a component throws
        // InvalidCastException; Unity also destroys components and delays destruction until after
        // the current Update loop.
        GameObject g = (GameObject) obj;
        g.gone = true;
        GameObject.all.Remove(g);
    }

    public static void DontDestroyOnLoad(Object target) => ((GameObject) target).kept = true;
}

public class GameObject : Object
{
    public static List<GameObject> all = new();
    public int layer;
    public string tag = "Untagged";
    // A prefab is an inactive object: Find, the frames and physics pass it over.
    public bool active = true;
    public Transform transform;
    internal bool kept, gone;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        all.Add(this);
    }

    public Rigidbody rigidbody => (Rigidbody) GetComponent(typeof(Rigidbody));
    public static GameObject Find(string name) => all.Find(g => g.active && g.name == name);
    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
    public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
    public T AddComponent<T>() where T : Component, new() => (T) Add(new T());

    internal Component Add(Component c)
    {
        c.gameObject = this;
        MonoBehaviour.building = false;
        components.Add(c);
        return c;
    }

    internal static List<T> Live<T>() => all.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToList();

    // Sends a message by method name to each of its behaviours, as the engine does.
    internal void Send(string message, params object[] args)
    {
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            if (!gone)
                b.Call(message, args);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    internal static bool building;

    public MonoBehaviour() => building = true;
    /// <summary>
    /// Only public methods are found, unlike Unity, which also calls private Start, Update and
    /// other message methods.
    /// </summary>
    internal void Call(string message, object[] args) => GetType().GetMethod(message)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public void Translate(Vector3 translation) => position = position + rotation * translation;
    public void Rotate(Vector3 eulerAngles) => rotation = rotation * Quaternion.AngleAxis(eulerAngles.y, Vector3.up) * Quaternion.AngleAxis(eulerAngles.x, new Vector3(1, 0, 0)) * Quaternion.AngleAxis(eulerAngles.z, new Vector3(0, 0, 1));
}

public class Rigidbody : Component
{
    public float mass = 1;
    public bool useGravity = true;
    public Vector3 velocity, angularVelocity;
    public void AddForce(Vector3 force) => velocity = velocity + force * (Time.deltaTime / mass);
    /// <summary>
    /// Angular velocity is stored, but Physics.Step never turns a body by it, and inertia is
    /// ignored; Unity rotates the body.
    /// </summary>
    public void AddTorque(Vector3 torque) => angularVelocity = angularVelocity + torque * Time.deltaTime;
}

public class Collider : Component
{
    public float radius = 0.5f;
    public bool isTrigger;

    internal float Reach
    {
        get
        {
            Vector3 s = transform.localScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
    }
}

public class Collision
{
    public Transform transform;
}

public class Camera : Behaviour
{
    public float fieldOfView = 60;
    public Color backgroundColor;
    /// <summary>
    /// Any live camera is returned, tagged or not; Unity returns the first enabled camera tagged
    /// MainCamera.
    /// </summary>
    public static Camera main => GameObject.Live<Camera>().FirstOrDefault();
    public static Camera mainCamera => main;

    public Ray ScreenPointToRay(Vector3 position)
    {
        float perPixel = (float) Math.Tan(fieldOfView * Math.PI / 360) / (Screen.height / 2f);
        Vector3 d = new Vector3((position.x - Screen.width / 2f) * perPixel, (position.y - Screen.height / 2f) * perPixel, 1);
        return new Ray(transform.position, transform.rotation * d);
    }
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction * (1 / direction.magnitude));
}

public struct RaycastHit
{
    public Transform transform;
}

public static class Physics
{
    static HashSet<(Collider, Collider)> touching = new();

    // The nearest collider that the ray meets within distance; one it starts inside is not met.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
    {
        hitInfo = default(RaycastHit);
        foreach (Collider c in GameObject.Live<Collider>())
        {
            Vector3 toCentre = c.transform.position - ray.origin;
            float along = Vector3.Dot(toCentre, ray.direction);
            float inside = c.Reach * c.Reach - (Vector3.Dot(toCentre, toCentre) - along * along);
            float hit = along - (float) Math.Sqrt(inside);
            if (inside >= 0 && hit >= 0 && hit <= distance)
            {
                distance = hit;
                hitInfo.transform = c.transform;
            }
        }
        return hitInfo.transform != null;
    }

    // Gravity and velocity move the bodies, then each pair that starts to touch is told once.
    internal static void Step()
    {
        foreach (Rigidbody b in GameObject.Live<Rigidbody>())
        {
            if (b.useGravity)
                b.velocity = b.velocity + new Vector3(0, -9.81f * Time.deltaTime, 0);
            b.transform.position = b.transform.position + b.velocity * Time.deltaTime;
        }
        List<Collider> colliders = GameObject.Live<Collider>();
        HashSet<(Collider, Collider)> now = new();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                if ((a.gameObject.rigidbody == null && b.gameObject.rigidbody == null) ||
                    (a.transform.position - b.transform.position).magnitude >= a.Reach + b.Reach)
                    continue;
                now.Add((a, b));
                if (touching.Contains((a, b)))
                    continue;
                // Bodies are never pushed apart, and no Stay or Exit message is sent; Unity
                // separates colliding non-trigger bodies and sends both.
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.Send("OnTriggerEnter", b);
                    b.gameObject.Send("OnTriggerEnter", a);
                }
                else
                {
                    a.gameObject.Send("OnCollisionEnter", new Collision { transform = b.transform });
                    b.gameObject.Send("OnCollisionEnter", new Collision { transform = a.transform });
                }
            }
        touching = now;
    }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    internal float magnitude => (float) Math.Sqrt(Dot(this, this));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        Vector3 v = axis * ((float) Math.Sin(angle * Math.PI / 360) / axis.magnitude);
        return new Quaternion(v.x, v.y, v.z, (float) Math.Cos(angle * Math.PI / 360));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

public struct Rect
{
    // Where a label goes; nothing is drawn here.
    public Rect(float x, float y, float width, float height)
    {
    }
}

public class GUIStyle
{
}

public static class GUI
{
    // What was drawn this frame.
    public static List<string> labels = new();

    public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
}

public static class Screen
{
    public static int width = 800, height = 600;
}

public static class Input
{
    public static Vector3 mousePosition;
    public static HashSet<string> held = new(), heldBefore = new();

    public static bool GetButton(string buttonName) => held.Contains(buttonName);
    public static bool GetButtonUp(string buttonName) => heldBefore.Contains(buttonName) && !held.Contains(buttonName);
}

public static class Time
{
    static float now;
    public static float deltaTime = 0.02f;

    // As in the engine, a behaviour's constructor may not read the time; its Start may.
    public static float time
    {
        get => MonoBehaviour.building ? throw new InvalidOperationException("get_time is not allowed to be called from a MonoBehaviour constructor") : now;
        set => now = value;
    }
}

public static class Mathf
{
    public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
    public static float Floor(float f) => (float) Math.Floor(f);
    public static float Repeat(float t, float length) => Math.Clamp(t - Floor(t / length) * length, 0, length);

    // Goes the short way round from a to b.
    public static float LerpAngle(float a, float b, float t)
    {
        float delta = Repeat(b - a, 360);
        return a + (delta > 180 ? delta - 360 : delta) * Clamp01(t);
    }
}

public static class Random
{
    // Seeded, so that a run repeats.
    static System.Random rng = new System.Random(1);

    public static int Range(int min, int max) => rng.Next(min, max);
    public static Quaternion rotation => Quaternion.AngleAxis(rng.Next(360), new Vector3(rng.NextSingle() - 0.5f, rng.NextSingle() - 0.5f, rng.NextSingle() - 0.5f));
}

public static class RenderSettings
{
    public static Color fogColor;
}

public enum RuntimePlatform
{
    OSXWebPlayer,
    WindowsWebPlayer,
    LinuxPlayer
}

public static class LayerMask
{
    public static List<string> names = new();

    public static int NameToLayer(string layerName) => names.IndexOf(layerName);
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class Application
{
    // The level builders, by index, and the level that LoadLevel asked for (-1 for none).
    public static List<Action> levels = new();
    public static int pendingLevel = -1;
    public static bool quit;
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    public static void LoadLevel(int index) => pendingLevel = index;
    public static void Quit() => quit = true;

    public static void RunFrame()
    {
        if (pendingLevel >= 0)
        {
            foreach (GameObject g in GameObject.all.Where(g => !g.kept))
                g.gone = true;
            GameObject.all.RemoveAll(g => g.gone);
            int level = pendingLevel;
            pendingLevel = -1;
            levels[level]();
        }
        // Every frame lasts 0.02 s and runs FixedUpdate exactly once; Unity varies deltaTime with
        // the frame rate and runs FixedUpdate zero or more times per frame.
        Time.time += Time.deltaTime;
        StartNew();
        Physics.Step();
        Send("FixedUpdate");
        StartNew();
        Send("Update");
        GUI.labels.Clear();
        // OnGUI runs once a frame here, whereas Unity calls it at least twice, for layout and
        // repaint.
        Send("OnGUI");
        Input.heldBefore = new HashSet<string>(Input.held);
    }

    // New objects are started before their first FixedUpdate or Update; those that a Start makes,
    // in the same frame.
    static void StartNew()
    {
        List<MonoBehaviour> fresh;
        while ((fresh = GameObject.Live<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0)
            foreach (MonoBehaviour b in fresh)
            {
                b.started = true;
                if (!b.gameObject.gone)
                    b.Call("Start", null);
            }
    }

    static void Send(string message)
    {
        foreach (GameObject g in GameObject.all.Where(g => g.active).ToList())
            g.Send(message);
    }
}
