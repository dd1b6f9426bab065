using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the player: its scenes and prefabs, a fresh data folder, the game's
/// statics as they were before the first run, then "main" loaded. Helpers act as a user would.
/// </summary>
public abstract class Play : IDisposable
{
    static readonly List<KeyValuePair<FieldInfo, object>> initial = typeof(GameGUI).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();

    static object Copy(object value) { return value is Array a ? a.Clone() : value; }

    protected Play()
    {
        foreach (var f in initial)
            f.Key.SetValue(null, Copy(f.Value));
        Host.Reset();
        Host.Out = null;
        Host.DataPath = Path.Combine(Path.GetTempPath(), "checkers-test-" + Guid.NewGuid().ToString("N"));
        Scenes.Register();
        Application.LoadLevel("main");
        Host.Frame();
    }

    public void Dispose()
    {
        if (Directory.Exists(Host.DataPath))
            Directory.Delete(Host.DataPath, true);
        Assert.Empty(Host.Errors);
    }

    /// <summary>What the last frame drew with this text or texture.</summary>
    protected static Drawn Find(string textOrTexture)
    {
        return Host.Screen.FirstOrDefault(d => d.Text == textOrTexture || d.Texture == textOrTexture);
    }
    protected static bool Shows(string textOrTexture) { return Find(textOrTexture) != null; }

    protected static void Tap(string textOrTexture)
    {
        Drawn d = Find(textOrTexture);
        Assert.True(d != null, "nothing drawn as " + textOrTexture);
        Host.Tap(d.Rect.x + d.Rect.width / 2, d.Rect.y + d.Rect.height / 2);
    }
}
