// Shared by the tests: a fresh engine, an empty save folder and the game's data loaded as App.Start loads it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>The game's static state as a new launch finds it, put back before each test.</summary>
    private static readonly (FieldInfo field, object value)[] launchState = typeof(App).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();

    protected GameTest()
    {
        Engine.Reset();
        foreach ((FieldInfo field, object value) in launchState)
        {
            field.SetValue(null, value);
        }
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "traingame-tests-" + System.Environment.ProcessId);
        Directory.CreateDirectory(Application.persistentDataPath);
        PlayerPrefs.DeleteAll();
        Settings.brilaTorUrl = Settings.papercraftUrl = "http://127.0.0.1:9/";
        Settings.Init();
        Localizing.Init();
        Info.Init();
        Profile.Init();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
    }

    /// <summary>A prefab the code loads from Resources under path: built out of the scene, like an asset.</summary>
    protected static GameObject Prefab(string path)
    {
        GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
        Engine.SetAsset(path, prefab);
        return prefab;
    }

    // Gives every unset serialized object field of c a child holding it; a back-reference gets the owner.
    public static T Fill<T>(T c, Component owner = null, int depth = 3) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            System.Type t = f.FieldType;
            if (t.IsArray && f.GetValue(c) == null) f.SetValue(c, System.Array.CreateInstance(t.GetElementType(), 0));
            if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector)) || t.IsAbstract || !(t == typeof(GameObject) || t.IsSubclassOf(typeof(Component)))) continue;
            if (owner != null && t.IsInstanceOfType(owner)) { f.SetValue(c, owner); continue; }
            GameObject go = new GameObject(f.Name, typeof(RectTransform));
            go.transform.SetParent(c.transform, false);
            object v = t == typeof(GameObject) ? go : (object)(go.GetComponent(t) ?? go.AddComponent(t));
            f.SetValue(c, v);
            if (v is MonoBehaviour mb && depth > 0) Fill(mb, c, depth - 1);
        }
        return c;
    }

    protected static T Add<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent.transform, false);
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }
}
