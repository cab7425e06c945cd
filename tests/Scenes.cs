using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Small scenes for the tests: one device, built by the test itself.</summary>
static class Scenes
{
    /// <summary>A fresh engine with one device whose scene is built by build.</summary>
    public static UnityEngine.SceneManagement.Scene One(Action build, int seed = 1)
    {
        Engine.Reset(seed);
        Engine.Builders["Test"] = build;
        return Engine.AddScene("test", "Test");
    }

    /// <summary>Makes the scene the running one, for calls the test makes between frames.</summary>
    public static void Enter(UnityEngine.SceneManagement.Scene scene) { Engine.Current = scene; }

    public static GameObject Object(string name, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>The orthographic camera tagged MainCamera, ten units in front of the origin.</summary>
    public static Camera MainCamera()
    {
        var camera = Object("Main Camera", "MainCamera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        return Add<Camera>(camera);
    }

    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static AudioClip Clip(string name, float seconds = 0.5f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

    /// <summary>Sound lines of the log that name this clip.</summary>
    public static string[] Sounds(string clip) { return Engine.Log.Where(l => l.StartsWith("[sound]") && l.Contains(": " + clip + " ")).ToArray(); }

    /// <summary>The start time written at the end of a sound line.</summary>
    public static double At(string soundLine)
    {
        return double.Parse(soundLine.Substring(soundLine.LastIndexOf(" at ") + 4).Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }
}
