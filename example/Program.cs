using System;
using System.Globalization;
using System.Linq;
using PPTech;
using UnityEngine;

// The engine's part: builds the scene named on the command line, then runs frames and input read from stdin.
public static class Program
{
    public const float FrameTime = 1f / 30f;

    public static void Main(string[] args)
    {
        Host.buildScene = Scenes.Build;
        Host.LoadLevel(args.Length > 0 ? args[0] : "boot");
        Host.Frame(FrameTime);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }

            switch (words[0])
            {
                case "frames":
                    for (var i = int.Parse(words[1]); i > 0; --i)
                    {
                        Host.Frame(FrameTime);
                    }
                    break;
                case "key":
                    Host.PressKeys(words.Skip(1).Select(k => Enum.Parse<KeyCode>(k)).ToArray());
                    Host.Frame(FrameTime);
                    break;
                case "tap":
                    var button = Host.sceneObjects.Where(o => o.name == words[1] && o.activeInHierarchy)
                        .Select(o => o.GetComponent<PPButtonBase>()).LastOrDefault(b => b != null);
                    Console.WriteLine(button != null && button.DoTap() ? "tapped " + words[1] : "no button " + words[1]);
                    Host.Frame(FrameTime);
                    break;
                case "touch":
                    PPTouchManager.InjectBegin(Point(words));
                    Host.Frame(FrameTime);
                    break;
                case "move":
                    PPTouchManager.InjectMove(Point(words));
                    Host.Frame(FrameTime);
                    break;
                case "release":
                    PPTouchManager.InjectEnd();
                    Host.Frame(FrameTime);
                    break;
                case "hover":
                    PPTouchManager.InjectHover(Point(words));
                    Host.Frame(FrameTime);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }
    }

    static Vector2 Point(string[] words)
    {
        return new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
    }

    public static void Show()
    {
        Console.WriteLine("level " + Application.loadedLevelName);
        foreach (var go in Host.sceneObjects.Where(o => o.activeInHierarchy))
        {
            var depth = 0;
            for (var t = go.transform.parent; t != null; t = t.parent)
            {
                ++depth;
            }

            var p = go.transform.position;
            var text = string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##}, {3:0.##}, {4:0.##})", new string(' ', 2 * depth), go.name, p.x, p.y, p.z);
            foreach (var c in go.GetComponents<Component>())
            {
                text += Describe(c);
            }
            Console.WriteLine(text);
        }
    }

    static string Describe(Component c)
    {
        var sprite = c as PPSprite;
        if (sprite != null)
        {
            return string.Format(CultureInfo.InvariantCulture, " sprite={0} opacity={1:0.##}", sprite.currentSprite, sprite.effectiveOpacity);
        }
        var textMesh = c as PPTextMesh;
        if (textMesh != null)
        {
            return string.Format(CultureInfo.InvariantCulture, " text=\"{0}\" opacity={1:0.##}", textMesh.text, textMesh.effectiveOpacity);
        }
        var label = c as PPTextLabel;
        if (label != null)
        {
            return string.Format(CultureInfo.InvariantCulture, " text=\"{0}\" opacity={1:0.##}", label.text, label.effectiveOpacity);
        }
        var mesh = c as TextMesh;
        if (mesh != null && c.GetComponent<PPTextMesh>() == null)
        {
            return " text=\"" + mesh.text + "\"";
        }
        var controller = c as PPOpacityController;
        if (controller != null)
        {
            return string.Format(CultureInfo.InvariantCulture, " opacity={0:0.##}", controller.effectiveOpacity);
        }
        return "";
    }
}
