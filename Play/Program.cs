// The start: the host's part of the engine, which the missing Unity scene and player would do. It
// builds what the scene held, runs frames, feeds the typed commands in as mouse and keys, and
// prints what is on the screen.
using System;
using System.Globalization;
using System.IO;
using Assets.Scripts.Entities;
using UnityEngine;

/// <summary>
/// What the scene held: one GameObject with Futile, SoundManager and its four AudioSources,
/// GameManager, FuseBoxx and Fuse, in that order, so GameManager starts before FuseBoxx.
/// </summary>
public class Scene : IDisposable
{
    public const int FramesAfterCommand = 5;
    private const int DragFrames = 10;

    public readonly SoundManager soundManager;

    public Scene(int width = 1024, int height = 768)
    {
        UnityEngine.Screen.width = width;
        UnityEngine.Screen.height = height;

        GameObject gameObject = new GameObject("Scene");
        gameObject.AddComponent<Futile>();
        soundManager = gameObject.AddComponent<SoundManager>();
        soundManager.musicSource = new AudioSource();
        soundManager.roomLoopSource = new AudioSource();
        soundManager.sfxSource = new AudioSource();
        soundManager.sfxSourceTwo = new AudioSource();
        GameManager gameManager = gameObject.AddComponent<GameManager>();
        gameManager.fuseBoxx = gameObject.AddComponent<FuseBoxx>();
        gameObject.AddComponent<Fuse>();

        Frames(1);
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject.Frame();
        }
    }

    public void Wait(float seconds)
    {
        Frames((int)Math.Round(seconds * 60f));
    }

    /// <summary>
    /// A touch down, then up, at a stage point: origin at the screen centre, y up.
    /// </summary>
    public void Tap(float x, float y)
    {
        MoveMouse(x, y);
        Input.SetMouseButton(true);
        Frames(1);
        Input.SetMouseButton(false);
        Frames(1);
    }

    public void Drag(float fromX, float fromY, float toX, float toY)
    {
        MoveMouse(fromX, fromY);
        Input.SetMouseButton(true);
        Frames(1);
        for (int i = 1; i <= DragFrames; i++)
        {
            MoveMouse(fromX + (toX - fromX) * i / DragFrames, fromY + (toY - fromY) * i / DragFrames);
            Frames(1);
        }
        Input.SetMouseButton(false);
        Frames(1);
    }

    /// <summary>
    /// That key down for one frame.
    /// </summary>
    public void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
    }

    private static void MoveMouse(float x, float y)
    {
        Input.mousePosition = new Vector3(x + Futile.screen.originX, y + Futile.screen.originY, 0f);
    }

    /// <summary>
    /// Runs one typed command; false once the game is to end.
    /// </summary>
    public bool Run(string command, TextWriter output)
    {
        string[] words = command.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }

        float[] numbers;
        KeyCode key;
        if (!Read(words, out numbers, out key))
        {
            output.WriteLine("cannot read: " + command);
            return true;
        }

        switch (words[0])
        {
            case "tap":
                Tap(numbers[0], numbers[1]);
                break;
            case "drag":
                Drag(numbers[0], numbers[1], numbers[2], numbers[3]);
                break;
            case "key":
                Key(key);
                break;
            case "wait":
                Wait(numbers[0]);
                break;
            case "screen":
                Print(output);
                return true;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + command);
                return true;
        }

        Frames(FramesAfterCommand);
        return true;
    }

    /// <summary>
    /// The numbers a command takes (two for tap, four for drag, one for wait) or its key name; false
    /// when one is missing or cannot be read.
    /// </summary>
    private static bool Read(string[] words, out float[] numbers, out KeyCode key)
    {
        int count = words[0] == "tap" ? 2 : words[0] == "drag" ? 4 : words[0] == "wait" ? 1 : 0;
        numbers = new float[count];
        key = KeyCode.None;
        for (int i = 0; i < count; i++)
        {
            if (i + 1 >= words.Length || !float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
            {
                return false;
            }
        }
        return words[0] != "key" || (words.Length > 1 && Enum.TryParse(words[1], out key));
    }

    /// <summary>
    /// Each visible node, indented by depth, with its class, its sprite element, label text or
    /// hotspot name, its stage bounds (a hotspot's tap area) and alpha; then the atlases loaded, the
    /// music and the last sound effects.
    /// </summary>
    public void Print(TextWriter output)
    {
        PrintNode(Futile.stage, 0, output);
        output.WriteLine("atlases: " + string.Join(", ", Futile.atlasManager.atlasNames));
        output.WriteLine("music: " + soundManager.MusicPath + (soundManager.musicSource.isPlaying ? " (playing)" : " (stopped)") + (soundManager.musicSource.mute ? " (muted)" : ""));
        output.WriteLine("sound: " + ClipName(soundManager.sfxSource.lastOneShot));
        output.WriteLine("sound two: " + ClipName(soundManager.sfxSourceTwo.lastOneShot));
    }

    private static string ClipName(AudioClip clip)
    {
        return clip == null ? "none" : clip.name;
    }

    private static void PrintNode(FNode node, int depth, TextWriter output)
    {
        if (!node.isVisible)
        {
            return;
        }

        string line = new string(' ', depth * 2) + node.GetType().Name;
        if (node is FSprite)
        {
            line += " " + ((FSprite)node).element.name;
        }
        else if (node is FLabel)
        {
            line += " \"" + ((FLabel)node).text.Replace("\n", "\\n") + "\"";
        }
        else if (node is Hotspot)
        {
            line += " " + ((Hotspot)node).Name;
        }
        Rect? bounds = Bounds(node);
        if (bounds.HasValue)
        {
            line += string.Format(CultureInfo.InvariantCulture, " [{0:0.#},{1:0.#} {2:0.#},{3:0.#}]", bounds.Value.xMin, bounds.Value.yMin, bounds.Value.xMax, bounds.Value.yMax);
        }
        line += string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", node.alpha);
        output.WriteLine(line);

        FContainer container = node as FContainer;
        if (container != null)
        {
            for (int i = 0; i < container.GetChildCount(); i++)
            {
                PrintNode(container.GetChildAt(i), depth + 1, output);
            }
        }
    }

    /// <summary>
    /// The stage rectangle a node covers: a sprite's or label's own, a hotspot's tap area, a
    /// container's visible children together.
    /// </summary>
    private static Rect? Bounds(FNode node)
    {
        if (node is Hotspot)
        {
            return StageRect(node, ((Hotspot)node).BoundingBox);
        }
        if (node is FSprite)
        {
            return StageRect(node, ((FSprite)node).textureRect);
        }
        if (node is FLabel)
        {
            return StageRect(node, ((FLabel)node).textRect);
        }

        Rect? bounds = null;
        FContainer container = node as FContainer;
        for (int i = 0; container != null && i < container.GetChildCount(); i++)
        {
            FNode child = container.GetChildAt(i);
            Rect? childBounds = child.isVisible ? Bounds(child) : null;
            if (childBounds.HasValue)
            {
                bounds = bounds.HasValue ? Union(bounds.Value, childBounds.Value) : childBounds;
            }
        }
        return bounds;
    }

    private static Rect StageRect(FNode node, Rect local)
    {
        Vector2[] corners =
        {
            node.LocalToGlobal(new Vector2(local.xMin, local.yMin)),
            node.LocalToGlobal(new Vector2(local.xMax, local.yMin)),
            node.LocalToGlobal(new Vector2(local.xMin, local.yMax)),
            node.LocalToGlobal(new Vector2(local.xMax, local.yMax))
        };
        Rect rect = new Rect(corners[0].x, corners[0].y, 0f, 0f);
        foreach (Vector2 corner in corners)
        {
            rect = Union(rect, new Rect(corner.x, corner.y, 0f, 0f));
        }
        return rect;
    }

    private static Rect Union(Rect a, Rect b)
    {
        float xMin = Math.Min(a.xMin, b.xMin);
        float yMin = Math.Min(a.yMin, b.yMin);
        return new Rect(xMin, yMin, Math.Max(a.xMax, b.xMax) - xMin, Math.Max(a.yMax, b.yMax) - yMin);
    }

    /// <summary>
    /// Ends the game: every component is destroyed.
    /// </summary>
    public void Dispose()
    {
        GameObject.DestroyAll();
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        int width = 1024;
        int height = 768;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--width")
            {
                width = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--height")
            {
                height = int.Parse(args[i + 1]);
            }
        }

        using (Scene scene = new Scene(width, height))
        {
            string line;
            while ((line = Console.ReadLine()) != null && scene.Run(line, Console.Out))
            {
            }
        }
    }
}
