using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts and the engine stand-in keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as a new process would and drives it as the example's host does.
/// </summary>
static class Play
{
    // The scripts' static fields as they are before any scene has run.
    static readonly (FieldInfo field, object value)[] firstValues = typeof(S_GameManager).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    // A fresh start (static fields back at their first values, as after a domain load), then the scene.
    public static void Load(string scene = null)
    {
        foreach ((FieldInfo field, object value) in firstValues)
        {
            field.SetValue(null, value);
        }
        Engine.Start(Scenes.Build);
        if (scene != null)
        {
            SceneManager.LoadScene(scene);
            Engine.Step(0);
        }
    }

    // The scene, past the two seconds that the intro music holds the player.
    public static void Unfrozen(string scene)
    {
        Load(scene);
        Wait(2.1);
    }

    public static void Wait(double seconds) => Program.Wait(seconds);
    public static void Step() => Engine.Step(Program.FrameTime);
    public static void Press(string button) => Program.Press(button);
    public static void Touch(string a, string b) => Engine.Touch(Program.Named(a), Program.Named(b));
    public static void Part(string a, string b) => Engine.Part(Program.Named(a), Program.Named(b));
    public static void Click(string name, string method) => Program.Named(name).SendMessage(method);
    public static GameObject Find(string name) => Engine.FindAny(name);
    public static T Get<T>(string name) => Program.Named(name).GetComponent<T>();
    public static string Sprite(string name) => Get<SpriteRenderer>(name).sprite.name;
    public static Vector3 At(string name) => Program.Named(name).transform.position;
    public static string Scene => SceneManager.GetActiveScene().name;

    public static void Put(string name, float x, float y)
    {
        Program.Named(name).transform.position = new Vector3(x, y, 0f);
    }
}
