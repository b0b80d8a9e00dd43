using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using com.sdk.bridge;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's scene builders and host, as the start command does, each
/// time with its own data folder and with the game's static fields as a new start of the app has them.
/// </summary>
static class Play
{
    // The game's static fields as the app starts with them.
    static readonly (FieldInfo, object)[] statics = typeof(scr_Game).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t =>
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        })
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    public static StringWriter Log;
    public static string Data;

    public static void Start(string save = null, int seed = 1, int width = 720, int height = 1280, bool audit = false, string data = null)
    {
        Engine.Reset();
        foreach (var (field, value) in statics)
            field.SetValue(null, value is Array a ? a.Clone() : value is IList l ? Activator.CreateInstance(value.GetType(), l) : value);
        NativeBridge.remote.Clear();
        NativeBridge.videoFinished = true;
        Data = data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        // A save written by the game has every field; the settings are on unless the test says otherwise.
        if (save != null)
            File.WriteAllText(Path.Combine(Data, "data2.dat"), "{\"bl_setVibrate\":true,\"bl_setSound\":true," + save.Substring(1));
        Console.SetOut(Log = new StringWriter());
        Scenes.Register();
        if (audit)
            Engine.AddScene(0, () =>
            {
                Scenes.Game();
                UnityEngine.Object.FindObjectOfType<scr_Game>().is_Audit = true;
            });
        Host.Start(seed, Data, width, height);
    }

    public static string Do(params string[] commands) => string.Concat(commands.Select(Host.Run));

    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static bool Shown(string name) => Find(name) != null;
    public static int Count(string line) => Log.ToString().Split('\n').Count(l => l == "android: " + line);
    public static string Saved => File.ReadAllText(Path.Combine(Data, "data2.dat"));
    public static scr_Game Game => UnityEngine.Object.FindObjectOfType<scr_Game>();
    public static scr_Cup Cup(int i) => scr_Game.scr_cup[i];

    // Runs a round at level 0 straight down the middle (won) or held to the right (lost).
    public static void Win() { Do("wait 0.5", "tap 360 640", "wait 20"); }
    public static void Lose() { Do("wait 0.5", "tap 360 640", "down 360 640", "move 720 640", "up", "wait 10"); }
}
