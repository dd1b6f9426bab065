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

    /// <summary>The centre of a board square, named as in notation ("c3"), from the board's sprite.</summary>
    protected static Vector3 Square(string name)
    {
        Rect board = Host.Sprites().First(s => s.Key.StartsWith("bg_doska")).Value;
        float cell = board.width / 8;
        return new Vector3(board.x + cell * (name[0] - 'a' + 0.5f), board.y + cell * ('8' - name[1] + 0.5f), 0);
    }
    protected static void Move(string from, string to)
    {
        Vector3 a = Square(from), b = Square(to);
        Host.Drag(a.x, a.y, b.x, b.y);
    }

    /// <summary>The 32 dark squares from the top row down, as the engine gets them.</summary>
    protected static string Squares()
    {
        string squares = "";
        for (int y = 0; y < 8; y++)
            for (int x = 1 - y % 2; x < 8; x += 2)
                squares += GameGUI.Position.GetC(x, y);
        return squares;
    }

    /// <summary>Opens the game from the menu, as a loaded save does, with the given squares and side to move.</summary>
    protected static void Setup(int players, string squares, int color = 1)
    {
        Tap(players == 1 ? "One Player" : "Two Player");
        if (players == 1)
            Tap("New Game");
        var position = new GamePosition { color = color, pl_color = 1, name1 = "white", name2 = "black" };
        for (int i = 0; i < 32; i++)
            position.Set(2 * (i % 4) + 1 - i / 4 % 2, i / 4, squares[i]);
        MenuGUI.StartPosition = position;
        Application.LoadLevel("game");
        Host.Wait(2);
    }
}
