// The Unity player's part: registers the scenes, loads Boot, runs frames and turns typed lines into
// taps, key presses and calls. One frame runs after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// One frame is a sixtieth of a second; every Host.Step here advances by this much.
    /// </summary>
    public const float Frame = 1f / 60;

    static void Main()
    {
        // The invariant culture makes float.Parse in "wait" read a dot as the decimal point, and
        // makes the colours and vectors printed by "screen" use a dot, whatever the machine's
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        string line;
        // Input ends at the end of the stream, or at a line that reads "quit" once trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    /// <summary>Registers the scenes, loads Boot and runs the frames in which it hands over to Battle.</summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Boot");
        for (int i = 0; i < 6; i++)
        {
            Host.Step(Frame);
        }
    }

    /// <summary>Runs one command line, then one frame. A bad command or path prints why.</summary>
    public static void Run(string line)
    {
        // Splitting drops empty entries, so repeated spaces do no harm. A blank line gives no
        // words, so the null case returns without running a frame.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "tap":
                    // When Host.Click returns false, the object is reported as not active, and the
                    // frame after the command still runs.
                    if (!Host.Click(Find(words[1])))
                    {
                        Host.Print("not active: " + words[1]);
                    }
                    break;
                case "key":
                    // Key names are matched without regard to case, so "key escape" gives
                    // KeyCode.Escape. An unknown name throws and is printed by the catch below.
                    Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    break;
                case "wait":
                    // The loop stops before i reaches 1 because one more frame runs after every
                    // command. For "wait 1", 1 / Frame rounds to 60, so 59 frames run here and one
                    // runs below, 60 in all. A wait shorter than about a frame runs only that last
                    // frame.
                    for (int i = (int)Math.Round(float.Parse(words[1]) / Frame); i > 1; i--)
                    {
                        Host.Step(Frame);
                    }
                    break;
                case "call":
                    // Every word after the component and method is passed as a string argument.
                    Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                    break;
                case "scene":
                    SceneManager.LoadScene(words[1]);
                    break;
                case "screen":
                    foreach (var root in Host.Roots)
                    {
                        Print(root, "");
                    }
                    break;
                default:
                    Host.Print("unknown command: " + words[0]);
                    // This returns instead of breaking, so an unknown command runs no frame.
                    return;
            }
            Host.Step(Frame);
        }
        catch (Exception e)
        {
            // Invoke by reflection wraps a thrown exception in a TargetInvocationException, so the
            // inner message is shown. A missing word fails with an index error that ends up here.
            // Either way the frame is skipped, because Step sits inside the try.
            Host.Print("error: " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>A hierarchy path such as Canvas/MenuPause/Sound; a number picks a child by index.</summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        var go = Named(Host.Roots, names[0]);
        foreach (var name in names.Skip(1))
        {
            var children = go?.transform.Cast<Transform>().Select(c => c.gameObject).ToList();
            // For "Canvas/MenuPause/0" the last step takes the first child of MenuPause. A segment
            // that parses as a number is always read as an index, so a child whose name is all
            // digits can't be reached by name. A miss anywhere gives null, which carries through
            // to the throw below.
            go = int.TryParse(name, out var i) ? children?.ElementAtOrDefault(i) : Named(children, name);
        }
        return go ?? throw new ArgumentException("no object at " + path);
    }

    /// <summary>As GameObject.Find, an active object of that name first; else an inactive one.</summary>
    static GameObject Named(IEnumerable<GameObject> objects, string name)
    {
        // OrderBy sorts false before true, so active objects come first. The sort is stable, so
        // among equals the first in hierarchy order wins.
        return objects?.Where(o => o.name == name).OrderBy(o => !o.activeSelf).FirstOrDefault();
    }

    static void Call(GameObject go, string target, string[] args)
    {
        var parts = target.Split('.');
        var component = FindComponent(go, parts[0]);
        // Takes the first public method with that name whose parameters beyond the supplied
        // arguments are all optional. For example, two words after the target can match Show(int,
        // bool) or Show(int, bool, bool = true). A target without a dot fails with an index error.
        var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional))
            ?? throw new ArgumentException("no method " + target + " taking " + args.Length + " arguments");
        // Trailing parameters that were not supplied get their declared defaults. Enum parameters
        // are parsed by name with case counting. Other parameters go through Convert.ChangeType,
        // so "2.5" becomes a float and "true" a bool.
        var values = method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        var result = method.Invoke(component, values);
        if (method.ReturnType != typeof(void))
        {
            // Only methods that return a value print. A null result prints an empty line.
            Console.WriteLine(result);
        }
    }

    static Component FindComponent(GameObject go, string typeName)
    {
        // Types are matched by simple name in Host's assembly first and then in the game's
        // assembly, and the first match wins.
        var found = typeof(Host).Assembly.GetTypes().Concat(typeof(ZoomButtonCtrl).Assembly.GetTypes()).FirstOrDefault(t => t.Name == typeName);
        // GetComponent has to be built for the found type at run time. A null result becomes the
        // "no X on Y" error.
        return found == null ? throw new ArgumentException("no component " + typeName) : (Component)typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(found).Invoke(go, null) ?? throw new ArgumentException("no " + typeName + " on " + go.name);
    }

    /// <summary>The renderer's stand-in: the active hierarchy with what each object shows.</summary>
    static void Print(GameObject go, string indent)
    {
        // An inactive object is skipped along with its whole subtree.
        if (!go.activeSelf)
        {
            return;
        }
        var t = go.transform;
        var line = indent + go.name;
        foreach (var c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text text:
                    line += " \"" + text.text.Replace("\n", "\\n") + "\" " + text.color;
                    break;
                case Image image:
                    // The fill amount appears only below 1, and "(off)" marks a disabled Image.
                    line += " image " + (image.sprite?.name ?? "-") + " " + image.color + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00") : "") + (image.enabled ? "" : " (off)");
                    break;
                case SpriteRenderer sprite:
                    line += " sprite " + (sprite.sprite?.name ?? "-") + " " + sprite.color + (sprite.sortingLayerName != "Default" ? " layer " + sprite.sortingLayerName : "");
                    break;
                case CanvasGroup group when group.alpha < 1:
                    line += " alpha " + group.alpha.ToString("0.00");
                    break;
                case Camera camera:
                    line += " background " + camera.backgroundColor;
                    break;
            }
        }
        // UI objects report anchoredPosition as a Vector2, so z is dropped. A zero position, unit
        // scale in x and y, and a zero z-rotation are left out to keep lines short.
        Vector3 position = t is RectTransform rect ? rect.anchoredPosition : t.localPosition;
        if (position.x != 0 || position.y != 0 || position.z != 0)
        {
            line += " position " + (t is RectTransform ? ((Vector2)position).ToString() : position.ToString());
        }
        if (t.localScale.x != 1 || t.localScale.y != 1)
        {
            line += " scale " + t.localScale;
        }
        if (t.localRotation.eulerAngles.z != 0)
        {
            line += " rotation " + t.localRotation.eulerAngles.z.ToString("0.#");
        }
        Console.WriteLine(line);
        foreach (Transform child in t)
        {
            // Each level of depth adds two spaces of indent.
            Print(child.gameObject, indent + "  ");
        }
    }
}
