// Stand-in for the Unity engine: only what the scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class SpaceAttribute : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

public class Object
{
    public virtual string name { get; set; }

    public static GameObject Instantiate(GameObject original, Transform parent = null)
    {
        var map = new Dictionary<Object, Object>();
        GameObject clone = Engine.Clone(original, map);
        clone.name += "(Clone)";
        foreach (var pair in map) Engine.Copy(pair.Key, pair.Value, map);
        clone.transform.SetParent(parent);
        return clone;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        Engine.objects.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        active = value;
        Engine.Refresh(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type, true);
        component.gameObject = this;
        components.Add(component);
        if (component is Behaviour behaviour) Engine.Refresh(behaviour);
        return component;
    }

    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    /// <summary>
    /// Children are searched whether they are active or not here, unlike Unity, whose
    /// GetComponentInChildren skips inactive objects by default.
    /// </summary>
    public T GetComponentInChildren<T>() where T : class =>
        GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;
    internal bool awoken, live, started;

    public bool enabled
    {
        get => m_Enabled;
        set
        {
            m_Enabled = value;
            Engine.Refresh(this);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine { routine = routine, owner = this };
        Engine.coroutines.Add(coroutine);
        Engine.Step(coroutine);
        return coroutine;
    }

    public void StopCoroutine(Coroutine coroutine) => Engine.coroutines.Remove(coroutine);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

    IEnumerator Repeat(string methodName, float time, float repeatRate)
    {
        yield return new WaitForSeconds(time);
        while (true)
        {
            Engine.Send(this, methodName);
            yield return new WaitForSeconds(repeatRate);
        }
    }
}

public class Coroutine
{
    internal IEnumerator routine;
    internal MonoBehaviour owner;
    internal float resumeAt;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion rotation;
    public Vector3 localScale = Vector3.one;
    public Transform parent { get; private set; }
    internal List<Transform> children = new List<Transform>();

    public Vector3 position
    {
        // The world position is only the parent's position plus the local one, ignoring the
        // parent's rotation and scale, unlike Unity.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void SetParent(Transform newParent)
    {
        // The local position is kept, so the world position moves with the new parent, unlike
        // Unity's SetParent, which by default keeps the world position.
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        Engine.Refresh(gameObject);
    }
}

public class RectTransform : Transform
{
    public Vector2 anchorMin, anchorMax, anchoredPosition;
}

// A sphere of this radius around the object's position.
public class Collider : Component
{
    public float radius = 0.5f;
}

public class Rigidbody : Component
{
    public Quaternion rotation => transform.rotation;
    public void MoveRotation(Quaternion rot) => transform.rotation = rot;
}

public class Animator : Behaviour
{
    Dictionary<string, object> parameters = new Dictionary<string, object>();

    public void SetBool(string name, bool value) => parameters[name] = value;
    public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
    public void SetTrigger(string name) => parameters[name] = true;
    public void SetInteger(string name, int value) => parameters[name] = value;
    public int GetInteger(string name) => parameters.TryGetValue(name, out object value) ? (int)value : 0;
}

public class SkinnedMeshRenderer : Component
{
    public Material material;
}

public class Material : Object
{
    Dictionary<string, Color> colors = new Dictionary<string, Color>();

    public Color GetColor(string name) => colors.TryGetValue(name, out Color color) ? color : default;
    public void SetColor(string name, Color color) => colors[name] = color;
}

public class ScriptableObject : Object
{
    public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
}

public class TextAsset : Object
{
    public string text;
}

public class Sprite : Object { }
public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public List<AudioClip> played { get; } = new List<AudioClip>();

    public void Play() => played.Add(clip);
    public void PlayOneShot(AudioClip sound) => played.Add(sound);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
        (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public override string ToString() => FormattableString.Invariant($"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})");
}

public struct Vector2
{
    public float x, y;
    public static Vector2 zero => default;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        (this.x, this.y, this.z) = (x, y, z);
    }

    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
}

// Kept as its Euler angles in degrees.
public struct Quaternion
{
    public Vector3 eulerAngles;
    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
}

public static class Mathf
{
    public static float Min(float a, float b) => Math.Min(a, b);
}

public static class Time
{
    public static float time, deltaTime;
}

public static class Random
{
    static System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class PlayerPrefs
{
    static Dictionary<string, object> prefs = new Dictionary<string, object>();

    /// <summary>
    /// Values live only in memory for this process, unlike Unity's PlayerPrefs, which last between
    /// runs.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object value) ? (int)value : defaultValue;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object value) ? (string)value : defaultValue;
    public static void DeleteAll() => prefs.Clear();
}

// Reads src/Resources: text as TextAssets, an .asset as the type on its first line, a field a line.
public static class Resources
{
    static string root => Path.Combine(AppContext.BaseDirectory, "Resources");

    public static Object Load(string path) => Directory.GetFiles(root, path + ".*", new EnumerationOptions()).Select(Read).FirstOrDefault();
    public static Object[] LoadAll(string path) => Directory.GetFiles(Path.Combine(root, path)).OrderBy(f => f).Select(Read).ToArray();

    static Object Read(string file)
    {
        string[] lines = File.ReadAllLines(file);
        if (!file.EndsWith(".asset")) return new TextAsset { text = File.ReadAllText(file) };
        ScriptableObject asset = ScriptableObject.CreateInstance(Type.GetType(lines[0]));
        asset.name = Path.GetFileNameWithoutExtension(file);
        foreach (string[] words in lines.Skip(1).Select(l => l.Split(' ')))
        {
            FieldInfo field = asset.GetType().GetField(words[0]);
            field.SetValue(asset, Activator.CreateInstance(field.FieldType));
            float[] c = words.Skip(2).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            (field.GetValue(asset) as Material)?.SetColor(words[1], new Color(c[0], c[1], c[2], c[3]));
        }
        return asset;
    }
}

// The host's part: the scene's objects, the frame that runs their scripts and the messages.
public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    // Advances time by one frame: triggers, Start, FixedUpdate, Update, then coroutines.
    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        Collider[] colliders = Object.FindObjectsOfType<Collider>();
        foreach (Collider a in colliders)
        {
            foreach (Collider b in colliders.Where(b => b.gameObject != a.gameObject))
            {
                // Every ordered pair of spheres is tested, so both objects get OnTriggerEnter when
                // they first overlap; Unity also needs a trigger collider and a Rigidbody for
                // this.
                if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) touching.Remove((a, b));
                else if (touching.Add((a, b))) foreach (MonoBehaviour script in a.gameObject.GetComponents<MonoBehaviour>()) Send(script, "OnTriggerEnter", b);
            }
        }
        Behaviour[] behaviours = Object.FindObjectsOfType<Behaviour>();
        foreach (Behaviour b in behaviours.Where(b => b.live && !b.started))
        {
            b.started = true;
            Send(b, "Start");
        }
        // FixedUpdate runs once each frame just before Update, unlike Unity, which runs it on its
        // own fixed timestep.
        foreach (Behaviour b in behaviours.Where(b => b.live && b.started)) { Send(b, "FixedUpdate"); Send(b, "Update"); }
        foreach (Coroutine c in coroutines.ToArray())
        {
            if (coroutines.Contains(c) && Time.time >= c.resumeAt) Step(c);
        }
    }

    // Unloads the scene, as loading another would.
    public static void Clear()
    {
        // The scripts get only OnDisable here; Unity would also destroy the objects and send
        // OnDestroy.
        foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToArray()) o.SetActive(false);
        objects.Clear();
        coroutines.Clear();
        touching.Clear();
    }

    // Calls a script's message (Awake, OnValidate, ...) if it has one.
    public static void Send(object target, string message, params object[] args)
    {
        MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    internal static void Step(Coroutine c)
    {
        if (!c.routine.MoveNext())
        {
            coroutines.Remove(c);
            return;
        }
        // A coroutine started in Start or Update that yields null resumes in the same frame's
        // coroutine pass, unlike Unity, where it waits for the next frame.
        c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
    }

    // Awake when the object is first active, OnEnable and OnDisable as it goes live or not.
    internal static void Refresh(GameObject o)
    {
        foreach (Behaviour b in o.GetComponents<Behaviour>()) Refresh(b);
        foreach (Transform child in o.transform.children.ToArray()) Refresh(child.gameObject);
    }

    internal static void Refresh(Behaviour b)
    {
        bool active = b.gameObject.activeInHierarchy;
        if (!active) coroutines.RemoveAll(c => c.owner == b);
        if (active && !b.awoken)
        {
            b.awoken = true;
            Send(b, "Awake");
        }
        if (b.live != (active && b.enabled))
        {
            b.live = !b.live;
            Send(b, b.live ? "OnEnable" : "OnDisable");
        }
    }

    internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
    {
        var clone = new GameObject(original.name) { tag = original.tag, active = false };
        map[original.transform] = clone.transform;
        foreach (Component c in original.components.Where(c => c != original.transform)) map[c] = clone.AddComponent(c.GetType());
        foreach (Transform child in original.transform.children) Clone(child.gameObject, map).transform.SetParent(clone.transform);
        clone.active = original.active;
        return clone;
    }

    // Copies the serialized fields, pointing references inside the cloned tree at the clone.
    internal static void Copy(Object from, Object to, Dictionary<Object, Object> map)
    {
        for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
            {
                object value = f.GetValue(from);
                // Lists and arrays are copied by reference, so the clone shares them with the
                // original, unlike Unity, which gives the clone its own copies.
                f.SetValue(to, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
            }
        }
    }
}
