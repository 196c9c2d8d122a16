/*
 * Sets Scenes.Build as the scene builder, loads the level named by the first argument or boot,
 * runs one frame, then reads commands from standard input until it ends or quit arrives. Execute
 * dispatches each command. The input commands inject keys, taps or touches and then advance one
 * frame. The show command prints the tree of active scene objects, listing the state of the
 * drawable components on each.
 */
using System;
using System.Globalization;
using System.Linq;
using PPTech;
using UnityEngine;

// The engine's part: builds the scene named on the command line, then runs frames and input read from stdin.
public static class Program
{
    /// <summary>
    /// Thirty frames per second; each Host.Frame call advances by this fixed step.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public static void Main(string[] args)
    {
        Host.buildScene = Scenes.Build;
        Host.LoadLevel(args.Length > 0 ? args[0] : "boot");
        Host.Frame(FrameTime);

        string line;
        // The loop body is empty: Execute does the work, and the loop ends when stdin runs out or
        // Execute returns false.
        while ((line = Console.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>
    /// Runs one input line; false for quit.
    /// </summary>
    public static bool Execute(string line)
    {
        // RemoveEmptyEntries drops runs of spaces, so a blank or space-only line yields no words
        // and falls to the empty case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "":
                break;
            case "frames":
                // The count is the second word; frames 30 advances one second of game time at
                // FrameTime.
                Frames(int.Parse(words[1]));
                break;
            case "key":
                // Every word after key is parsed as a KeyCode name, so key A Space passes both
                // codes to PressKeys in one call.
                Host.PressKeys(words.Skip(1).Select(k => Enum.Parse<KeyCode>(k)).ToArray());
                Frames(1);
                break;
            case "tap":
                // Prints whether a button was found and accepted the tap; the frame advances
                // either way.
                Console.WriteLine(Tap(words[1]) ? "tapped " + words[1] : "no button " + words[1]);
                Frames(1);
                break;
            case "touch":
                // Coordinates come from the second and third words, as in touch 10 -20.
                PPTouchManager.InjectBegin(Point(words));
                Frames(1);
                break;
            case "move":
                PPTouchManager.InjectMove(Point(words));
                Frames(1);
                break;
            case "release":
                PPTouchManager.InjectEnd();
                Frames(1);
                break;
            case "hover":
                PPTouchManager.InjectHover(Point(words));
                Frames(1);
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
        return true;
    }

    public static void Frames(int count)
    {
        for (; count > 0; --count)
        {
            Host.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Taps the newest active object of that name that has a button.
    /// </summary>
    public static bool Tap(string name)
    {
        // LastOrDefault takes the last match in sceneObjects order. Objects without a PPButtonBase
        // give null and are passed over rather than ending the search.
        var button = Host.sceneObjects.Where(o => o.name == name && o.activeInHierarchy)
            .Select(o => o.GetComponent<PPButtonBase>()).LastOrDefault(b => b != null);
        // False both when no button matches and when DoTap itself returns false.
        return button != null && button.DoTap();
    }

    static Vector2 Point(string[] words)
    {
        // Invariant culture keeps the decimal separator a dot whatever the machine's locale, so
        // 1.5 parses the same everywhere.
        return new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
    }

    public static void Show()
    {
        Console.WriteLine("level " + Application.loadedLevelName);
        foreach (var go in Host.sceneObjects.Where(o => o.transform.parent == null))
        {
            Show(go.transform, 0);
        }
    }

    static void Show(Transform transform, int depth)
    {
        // An object switched off by itself is skipped together with its whole subtree; children of
        // such an object are never reached, since the recursion stops here.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }

        var p = transform.position;
        // Two spaces per depth level indent the line, and the world position shows at most two
        // decimals; an object at depth 1 at x 1.5 prints as two spaces, its name, then (1.5, 0,
        // 0).
        var text = string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##}, {3:0.##}, {4:0.##})", new string(' ', 2 * depth), transform.gameObject.name, p.x, p.y, p.z);
        foreach (var c in transform.gameObject.GetComponents<Component>())
        {
            text += Describe(c);
        }
        Console.WriteLine(text);
        for (var i = 0; i < transform.childCount; ++i)
        {
            Show(transform.GetChild(i), depth + 1);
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
        // If the object also holds a PPTextMesh, that component's own branch prints the text, so
        // this plain TextMesh adds nothing.
        if (mesh != null && c.GetComponent<PPTextMesh>() == null)
        {
            return " text=\"" + mesh.text + "\"";
        }
        var background = c as BackgroundSprite;
        if (background != null)
        {
            var r = background.uvArea;
            return string.Format(CultureInfo.InvariantCulture, " crop=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##}) size=({4:0.##}, {5:0.##})", r.x, r.y, r.width, r.height, background.backgroundSize.x, background.backgroundSize.y);
        }
        var controller = c as PPOpacityController;
        if (controller != null)
        {
            return string.Format(CultureInfo.InvariantCulture, " opacity={0:0.##}", controller.effectiveOpacity);
        }
        // Components of none of these types add nothing to the line.
        return "";
    }
}
