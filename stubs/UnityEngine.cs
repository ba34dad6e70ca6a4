// Plain stand-in for the Unity engine: only what the scripts, the host and iTween use, on a flat X-Z plane.
using System.Reflection;
using StbImageSharp;

namespace UnityEngine;

public class Object
{
    public string name;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var prefab = (GameObject)original;
        var copy = new GameObject(prefab.name) { layer = prefab.layer, transform = new() { position = position, rotation = rotation } };
        foreach (var c in prefab.components) copy.Add((Component)c.MemberwiseClone());
        return copy;
    }

    /// <summary>
    /// Removes the object at once, unlike Unity, which destroys it at the end of the current frame.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is Component c) c.gameObject.components.Remove(c);
        else Application.scene.Remove((GameObject)obj);
    }
}

public class GameObject : Object
{
    public int layer;
    public Transform transform = new();
    internal List<Component> components = [];

    // A prefab is made with inScene false.
    public GameObject(string name, bool inScene = true)
    {
        this.name = name;
        if (inScene) Application.scene.Add(this);
    }

    internal T Add<T>(T c) where T : Component
    {
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component, new() => Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// A message that no component has is skipped silently here, whereas Unity logs an error by
    /// default.
    /// </summary>
    public void SendMessage(string methodName, params object[] args)
    {
        foreach (var c in components.ToArray()) c.Call(methodName, args);
    }

    /// <summary>
    /// Reaches only this object, unlike Unity, which also sends the message to every parent.
    /// </summary>
    public void SendMessageUpwards(string methodName, object value) => SendMessage(methodName, value);
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool started;
    public Transform transform => gameObject.transform;

    internal void Call(string methodName, object[] args) =>
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class MonoBehaviour : Component
{
    public static void print(object message) => Debug.Log(message);
}

// A box of size units round its object's position.
public class Collider : Component
{
    public float size;

    internal bool Holds(Vector3 p, float reach) => Math.Abs(p.x - transform.position.x) < reach && Math.Abs(p.z - transform.position.z) < reach;
}

public class ExecuteInEditMode : Attribute;
public class GUIStyle;

public class Transform
{
    public Vector3 position;
    public Quaternion rotation;

    public Vector3 TransformDirection(Vector3 d)
    {
        float angle = rotation.y * MathF.PI / 180, cos = MathF.Cos(angle), sin = MathF.Sin(angle);
        return new(d.x * cos + d.z * sin, d.y, d.z * cos - d.x * sin);
    }

    public Vector3 TransformPoint(Vector3 point) => position + TransformDirection(point);
    public void Translate(float x, float y, float z) => position = TransformPoint(new(x, y, z));
}

public record struct Vector2(float x, float y);

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    // "+ 0f" turns the -0 that a turn's rounding leaves into 0.
    public override string ToString() => $"({MathF.Round(x, 2) + 0f}, {MathF.Round(y, 2) + 0f}, {MathF.Round(z, 2) + 0f})";
}

// A turn of y degrees.
public record struct Quaternion(float y)
{
    public Vector3 eulerAngles => new(0, (y % 360 + 360) % 360, 0);
}

public record struct Color(float r, float g, float b, float a = 1);
public record struct Rect(float x, float y, float width, float height);

public record struct LayerMask(int value)
{
    public static implicit operator int(LayerMask mask) => mask.value;
}

public static class Time
{
    /// <summary>
    /// Fixed at 1/60 s, unlike Unity's, which is measured each frame.
    /// </summary>
    public const float deltaTime = 1 / 60f;
}

public static class Screen
{
    public const int width = 640, height = 480;
}

public static class GUI
{
    public static List<string> screen = [];

    /// <summary>
    /// Only records the text and ignores position and style, unlike Unity, which draws it.
    /// </summary>
    public static void Label(Rect position, string text, GUIStyle style) => screen.Add(text);
}

public static class Gizmos
{
    /// <summary>
    /// Adds a text line to GUI.screen, unlike Unity, which draws the ray in the scene view.
    /// </summary>
    public static void DrawRay(Vector3 from, Vector3 direction) => GUI.screen.Add($"ray {from} {direction}");
}

public static class Debug
{
    public static void Log(object message, Object context = null) => Console.WriteLine(message);
}

public class Texture2D
{
    public int width;
    Color[] pixels;

    public void LoadImage(byte[] data)
    {
        StbImage.stbi_set_flip_vertically_on_load(1);
        var image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
        width = image.Width;
        pixels = image.Data.Chunk(4).Select(p => new Color(p[0] / 255f, p[1] / 255f, p[2] / 255f, p[3] / 255f)).ToArray();
    }

    // Bottom row first.
    public Color[] GetPixels() => pixels;
}

public static class Input
{
    static readonly Dictionary<string, string> keys = File.ReadLines(AppContext.BaseDirectory + "src/InputManager.txt")
        .Select(line => line.Split(' ')).ToDictionary(words => words[0], words => words[1]);
    static string[] held = [], before = [];

    internal static void Hold(string[] now) => (before, held) = (held, now);
    public static bool GetButton(string buttonName) => held.Contains(keys[buttonName]);
    public static bool GetButtonUp(string buttonName) => GetKeyUp(keys[buttonName]);
    public static bool GetKeyUp(string name) => before.Contains(name) && !held.Contains(name);
}

public static class Physics
{
    static HashSet<(Collider, Collider)> touching = [];

    static Collider[] Colliders() => Application.scene.SelectMany(g => g.components).OfType<Collider>().ToArray();

    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
    {
        direction *= 1 / MathF.Sqrt(direction.x * direction.x + direction.z * direction.z);
        return Colliders().Any(c => (layerMask >> c.gameObject.layer & 1) == 1 && !c.Holds(origin, c.size / 2)
            && Enumerable.Range(1, (int)(maxDistance * 100)).Any(step => c.Holds(origin + direction * (step / 100f), c.size / 2)));
    }

    // Sends OnTriggerEnter to both objects of each pair of colliders that began to overlap.
    internal static void Triggers()
    {
        var all = Colliders();
        var now = new HashSet<(Collider, Collider)>();
        // Any overlapping pair counts here, while Unity needs a trigger collider and a rigidbody.
        for (int i = 0; i < all.Length; i++)
            for (int j = i + 1; j < all.Length; j++)
                if (all[i].Holds(all[j].transform.position, (all[i].size + all[j].size) / 2) && now.Add((all[i], all[j])) && !touching.Contains((all[i], all[j])))
                {
                    all[i].gameObject.SendMessage("OnTriggerEnter", all[j]);
                    all[j].gameObject.SendMessage("OnTriggerEnter", all[i]);
                }
        touching = now;
    }
}

public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer }

public static class Application
{
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    public static bool quit;
    public static List<GameObject> scene = [];
    // The scenes of the build, in order.
    public static (string name, Action build)[] levels;
    static int? next;

    public static void Quit() => quit = true;
    public static void LoadLevel(int index) => next = index;
    public static void LoadLevel(string name) => next = Array.FindIndex(levels, level => level.name == name);

    public static void Open(int index)
    {
        scene.Clear();
        levels[index].build();
    }

    public static void Frame(params string[] keys)
    {
        Input.Hold(keys);
        GUI.screen.Clear();
        foreach (var c in scene.ToArray().SelectMany(g => g.components.ToArray()).Where(c => !c.started))
        {
            c.started = true;
            c.Call("Start", null);
        }
        // Runs once per frame, unlike Unity, which runs FixedUpdate on its own fixed step, zero or
        // more times a frame.
        Send("FixedUpdate");
        Physics.Triggers();
        Send("Update", "OnGUI", "OnDrawGizmos");
        if (next is int index)
        {
            next = null;
            Open(index);
        }
    }

    static void Send(params string[] messages)
    {
        foreach (var message in messages) foreach (var g in scene.ToArray()) g.SendMessage(message);
    }
}
