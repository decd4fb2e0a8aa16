// A plain stand-in for the Unity engine, which can't be had here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }

public enum KeyCode { A, D, Space, Escape }

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
}

public static class Input
{
    public static HashSet<KeyCode> pressed = new();

    public static bool GetKey(KeyCode key) => pressed.Contains(key);
    /// <summary>
    /// True for as long as the key stays in the set, unlike Unity, where GetKeyDown is true only in
    /// the frame the key went down.
    /// </summary>
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
}

public static class Time
{
    public static float timeScale = 1;
    /// <summary>
    /// Fixed at 0.1 seconds per frame times timeScale, whereas Unity measures the real frame time.
    /// </summary>
    public static float deltaTime => 0.1f * timeScale;
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Screen
{
    public static bool fullScreen;
}

public static class Application
{
    public static string persistentDataPath = ".";
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}

public static class JsonUtility
{
    private static JsonSerializerOptions options = new() { IncludeFields = true };

    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
}

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original)
    {
        GameObject copy = new GameObject(original.name) { tag = original.tag };
        copy.components = original.components.ConvertAll(c => (Component)c.MemberwiseClone());
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform = copy.GetComponent<Transform>();
        return copy;
    }

    /// <summary>
    /// Removes the object from the scene list at once, while Unity destroys it only after the
    /// current frame's updates. Here any object still holding a reference keeps the removed object.
    /// </summary>
    public static void Destroy(GameObject obj) => GameObject.scene.Remove(obj);
}

public class GameObject : Object
{
    public static List<GameObject> scene = new();

    internal List<Component> components = new();
    public string tag;
    public bool activeSelf { get; private set; } = true;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string value) => tag == value;
    public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

    public T AddComponent<T>() where T : Component, new()
    {
        components.Add(new T { gameObject = this });
        return (T)components[^1];
    }

    /// <summary>
    /// A component without the method is skipped silently and exceptions are only printed, whereas
    /// Unity's default SendMessage reports a missing receiver.
    /// </summary>
    public void SendMessage(string methodName, object value) => Array.ForEach(components.ToArray(), c => c.Call(methodName, value));

    public static void PlayFrame()
    {
        foreach (string message in new[] { "Start", "Update" })
        {
            foreach (MonoBehaviour behaviour in scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.gameObject.activeSelf && scene.Contains(behaviour.gameObject) && (message == "Start") != behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call(message, null);
                }
            }
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal void Call(string methodName, object value)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(e.InnerException);
        }
    }
}

public class MonoBehaviour : Component
{
    internal bool started;
}

public class Transform : Component
{
    public Vector3 position;
    public Transform parent;

    public Transform GetChild(int index) => GameObject.scene.FindAll(o => o.transform.parent == this)[index].transform;
}

public enum RigidbodyType2D { Dynamic, Kinematic }

public class Rigidbody2D : Component
{
    public RigidbodyType2D bodyType;
}

public class Collider2D : Component
{
    public bool isTrigger;
}

public class Collision2D
{
    public GameObject gameObject;
}
