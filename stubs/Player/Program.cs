// The start, standing in for the Unity player: registers the scenes and prefabs that the engine's
// scene files would hold, loads "main", runs frames and takes commands from standard input.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Host.Scene("main", () =>
        {
            Camera().AddComponent<MainGui>();
            var music = new GameObject("Music");
            AudioSource source = music.AddComponent<AudioSource>();
            Assets.SoundManager sound = music.AddComponent<Assets.SoundManager>();
            // Unity fills this private serialized field from the scene file; here reflection sets
            // it to the AudioSource added just above.
            typeof(Assets.SoundManager).GetField("_backgroundMusic", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sound, source);
            new GameObject("SDK").AddComponent<DebugADSKD>();
        });
        Host.Scene("Menu", () =>
        {
            Camera().AddComponent<MenuGUI>();
            new GameObject("Keyboard").AddComponent<KeyController>();
        });
        Host.Scene("game", () =>
        {
            GameObject camera = Camera();
            camera.AddComponent<GameGUI>();
            camera.AddComponent<POP>();
            camera.AddComponent<BLACK>();
        });
        string[] kinds = { "w", "ww", "b", "bb" };
        int[] states = { 1, 2, -1, -2 };
        for (int k = 0; k < 4; k++)
            for (int colour = 0; colour < 4; colour++)
                for (int shape = 0; shape < 3; shape++)
                    Host.Prefab("Item_" + kinds[k] + "_" + colour + "_" + shape, 1, 1).AddComponent<move>().state = states[k];
        Host.Prefab("Item_help", 0.6f, 0.6f).AddComponent<Help_Item>();
        for (int board = 0; board < 3; board++)
            Host.Prefab("bg_doska_" + board, 10.67f, 10.67f);
        Host.Prefab("bg_plashka_btn", 12, 2.4f);
        Host.Resource("STM65", new Font());
    }

    static GameObject Camera()
    {
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        return camera;
    }
}

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        Application.LoadLevel("main");
        // Unlike the Unity player, which runs frames on its own, frames run only here and while a
        // command waits on them.
        Host.Frame();
        string line;
        while (!Host.Quitted && (line = Console.ReadLine()) != null)
        {
            string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0)
                continue;
            try
            {
                switch (word[0])
                {
                    case "tap": Host.Tap(Number(word[1]), Number(word[2])); break;
                    case "drag": Host.Drag(Number(word[1]), Number(word[2]), Number(word[3]), Number(word[4])); break;
                    case "key": Host.Key(word[1]); break;
                    case "type": Host.Type(line.Substring(line.IndexOf("type") + 5)); break;
                    case "done": Host.Done(); break;
                    case "wait": Host.Wait(int.Parse(word[1])); break;
                    case "screen": PrintScreen(); break;
                    case "quit": return 0;
                    default: Console.WriteLine("commands: tap X Y | drag X1 Y1 X2 Y2 | key escape|backspace | type TEXT | done | wait N | screen | quit"); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
        return 0;
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static string Place(Rect r)
    {
        return string.Format("{0},{1} {2}x{3}", (int)Math.Round(r.x), (int)Math.Round(r.y), (int)Math.Round(r.width), (int)Math.Round(r.height));
    }

    static void PrintScreen()
    {
        foreach (Drawn d in Host.Screen)
            Console.WriteLine(string.Format("{0,-9} {1,-18}{2}{3}", d.Kind, Place(d.Rect), d.Text == null ? "" : "\"" + d.Text.Replace("\n", "\\n") + "\" ", d.Texture).TrimEnd());
        foreach (var sprite in Host.Sprites())
            Console.WriteLine("{0,-9} {1,-18}{2}", "sprite", Place(sprite.Value), sprite.Key);
    }
}
