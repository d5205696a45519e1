/*
 * Turns one typed line into an action: Run splits it into words, and Execute switches on the first
 * word to drive the engine or print the scene. Objects are named through Find, which walks the
 * same depth-first list of active objects that Show prints, so NAME#N counts matches in show's
 * order. Parse failures and missing words become exceptions that Run reports as one '?' line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's typed commands: time, input, collisions and a view of the scene.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        // '  wait   2 ' gives the words wait and 2; only spaces split, so a tab stays inside a
        // word.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        // A missing word throws IndexOutOfRangeException, a non-number FormatException and an
        // unknown key name ArgumentException; any other exception reaches the caller.
        try
        {
            Execute(w);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("? " + line + " (" + e.Message + ")");
        }
    }

    static void Execute(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                Engine.Run(Number(w[1]));
                Console.WriteLine("waited " + w[1] + " s");
                break;
            case "click":
                GameObject target = Find(w[1]);
                // A missing object and a false from Click both print the same no-active-button
                // line.
                bool clicked = target != null && Engine.Click(target.GetComponent<Button>());
                Console.WriteLine(clicked ? "clicked " + w[1] : "no active button " + w[1]);
                break;
            case "touch":
                Engine.Pointer(w[1], new Vector2(Number(w[2]), Number(w[3])));
                Console.WriteLine("touch " + w[1] + " at " + w[2] + " " + w[3]);
                break;
            case "hit":
            case "stay":
            case "enter":
            case "exit":
                GameObject a = Find(w[1]);
                GameObject b = Find(w[2]);
                if (a == null || b == null)
                {
                    Console.WriteLine("no active object " + (a == null ? w[1] : w[2]));
                    break;
                }
                // Non-null text means the contact is refused: nothing is sent, and the text is
                // echoed with the command.
                string refused = Engine.NoContact(a, b);
                if (refused != null)
                {
                    Console.WriteLine(refused + " (" + string.Join(" ", w) + ")");
                    break;
                }
                if (w[0] == "hit" || w[0] == "stay")
                {
                    // A stay is one contact report a fixed step; stay A B N sends N of them.
                    for (int i = w[0] == "stay" && w.Length > 3 ? int.Parse(w[3]) : 1; i > 0; i--)
                    {
                        // hit sends one report with the flag false; stay A B 3 sends three, stay A
                        // B sends one, and a count of 0 or less sends none, though the echo still
                        // prints.
                        Engine.Collide(a, b, w[0] == "stay");
                    }
                }
                else
                {
                    Engine.Trigger(a, b, w[0] == "exit");
                }
                Console.WriteLine(w[0] + " " + w[1] + " " + w[2]);
                break;
            case "key":
                // Enum.Parse is case-sensitive here; after the press the engine runs for one
                // FrameTime.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                Engine.Run(Engine.FrameTime);
                Console.WriteLine("key " + w[1]);
                break;
            case "dialog":
                // Split dropped the empty words, so dialog  Not   now looks for the label 'Not
                // now'.
                string label = string.Join(" ", w.Skip(1));
                Console.WriteLine(MobileNativePopups.Press(label) ? "pressed " + label : "no dialog button " + label);
                break;
            case "app":
                if (w[1] != "pause" && w[1] != "resume")
                {
                    throw new ArgumentException("app pause|resume");
                }
                Engine.ApplicationPause(w[1] == "pause");
                Console.WriteLine("app " + w[1]);
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("? " + string.Join(" ", w) + " (commands: wait, click, touch, hit, stay, enter, exit, key, dialog, app, show)");
                break;
        }
    }

    /// <summary>
    /// At most two decimals, with trailing zeros dropped: (1, 0.5, 0.33, 1).
    /// </summary>
    static string Colour(Color c)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
    }

    /// <summary>
    /// In invariant culture a comma is a thousands separator, so 0,5 reads as 5, not 0.5.
    /// </summary>
    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The active objects in show's order, each with its name.
    /// </summary>
    static IEnumerable<Tuple<GameObject, int>> Active()
    {
        // Roots are reversed so the first root pops first, and children are pushed last-to-first,
        // which gives a depth-first pre-order walk in hierarchy order; Item2 is the depth, 0 for
        // roots. An inactive object is never pushed, so its whole subtree is skipped too.
        Stack<Tuple<GameObject, int>> stack = new Stack<Tuple<GameObject, int>>(Engine.Roots().Where(g => g.activeSelf).Reverse().Select(g => Tuple.Create(g, 0)));
        while (stack.Count > 0)
        {
            Tuple<GameObject, int> top = stack.Pop();
            yield return top;
            for (int i = top.Item1.transform.childCount - 1; i >= 0; i--)
            {
                GameObject child = top.Item1.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    stack.Push(Tuple.Create(child, top.Item2 + 1));
                }
            }
        }
    }

    /// <summary>
    /// NAME or NAME#N, the N-th active object of that name; a clone also answers to its template's name.
    /// </summary>
    public static GameObject Find(string spec)
    {
        // Ball#3 skips two matches and takes the third; without # n is 1, and an n of 0 or less
        // skips nothing. The walk is lazy and stops at the match; no match gives null.
        string[] parts = spec.Split('#');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        return Active().Select(t => t.Item1).Where(g => g.name == parts[0] || g.name == parts[0] + "(Clone)").Skip(n - 1).FirstOrDefault();
    }

    public static string Show()
    {
        // Indents two spaces per depth, then appends only what the object has; newlines in a text
        // are escaped to keep one line per object, and an Image wins over a SpriteRenderer.
        StringBuilder sb = new StringBuilder();
        foreach (Tuple<GameObject, int> t in Active())
        {
            Transform tr = t.Item1.transform;
            sb.Append(new string(' ', t.Item2 * 2)).Append(t.Item1.name).Append(" pos ").Append(tr.position).Append(" scale ").Append(tr.localScale);
            Rigidbody2D body = t.Item1.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                sb.Append(" velocity ").Append(body.velocity);
            }
            Text text = t.Item1.GetComponent<Text>();
            if (text != null)
            {
                sb.Append(" text \"").Append(text.text.Replace("\n", "\\n")).Append("\" color ").Append(Colour(text.color));
            }
            Image image = t.Item1.GetComponent<Image>();
            SpriteRenderer renderer = t.Item1.GetComponent<SpriteRenderer>();
            if (image != null || renderer != null)
            {
                Sprite sprite = image != null ? image.sprite : renderer.sprite;
                sb.Append(" sprite ").Append(sprite != null ? sprite.name : "none").Append(" color ").Append(Colour(image != null ? image.color : renderer.color));
            }
            Camera camera = t.Item1.GetComponent<Camera>();
            if (camera != null)
            {
                sb.Append(" size ").Append(camera.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture));
            }
            sb.Append('\n');
        }
        return sb.ToString();
    }
}
