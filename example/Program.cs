/*
 * Runs the game headless. It registers the code-built scenes, loads scene 0, then reads standard
 * input a line at a time and hands each line to Run. It stops when input ends or when
 * Application.Quit raises quitting, which sets the shared quit flag. Run can step frames and
 * report draws, print an object's state, set the screen size, turn the Head object, or send a
 * message to a named active object. An exception from any command is printed and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Unity player's part: loads scene 0, then runs frames and typed commands, one a line,
/// until the input ends or Application.Quit is called.
/// </summary>
public static class Program
{
    static bool quit;

    public static void Main()
    {
        Scenes.Register();
        Application.quitting += () => quit = true;
        SceneManager.LoadScene(0);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // These are the words after the command, rejoined with single spaces, so "show Main
        // Camera" finds Main Camera.
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "frames":
                // "frames 3" runs three frames of 1/60 s. The report covers only the last of them,
                // since each frame clears the draw list first.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Engine.Frame(1 / 60f);
                }
                Report();
                break;
            case "show":
                Show(Find(rest));
                break;
            case "screen":
                Screen.width = int.Parse(words[1]);
                Screen.height = int.Parse(words[2]);
                break;
            case "look":
                // The first number is the yaw about y and the second the pitch about x: "look 90
                // 10" faces +x, tilted 10 degrees.
                Find("Head").transform.rotation = Quaternion.Euler(Number(words[2]), Number(words[1]), 0);
                break;
            default:
                object arg = Argument(words[^1]);
                // When the last word parses as an argument, the word before it is the method;
                // otherwise the last word is the method. "Obstacle 3 Hit 2" sends Hit with 2 to
                // Obstacle 3, and "Obstacle 3 Hit" sends Hit with no argument.
                int nameWords = words.Length - (arg == null ? 1 : 2);
                Find(string.Join(" ", words.Take(nameWords))).SendMessage(words[nameWords], arg);
                break;
        }
    }

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>An int, a float, x,y for a Vector2, or null where the word is none of these.</summary>
    static object Argument(string word)
    {
        // A word with one comma must be a pair of numbers, so "1,x" throws instead of giving null.
        // Ints are tried before floats, so "2" stays an int.
        string[] xy = word.Split(',');
        if (xy.Length == 2)
        {
            return new Vector2(Number(xy[0]), Number(xy[1]));
        }
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
        {
            return i;
        }
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : null;
    }

    /// <summary>For each camera, how many draws of each mesh the renderer was given in the last frame.</summary>
    static void Report()
    {
        foreach (var camera in Graphics.draws.GroupBy(d => d.camera.name))
        {
            Console.WriteLine(camera.Key + ": " + string.Join(", ", camera.GroupBy(d => d.mesh.name).Select(m => m.Key + " " + m.Count())));
        }
        if (Graphics.draws.Count == 0)
        {
            Console.WriteLine("no draws");
        }
    }

    /// <summary>What the inspector shows: the object, its children and its components' public fields.</summary>
    static void Show(GameObject g)
    {
        Console.WriteLine($"{g.name}: active {g.activeSelf}, position {g.transform.position}, rotation {g.transform.rotation}");
        foreach (Transform child in g.transform)
        {
            Console.WriteLine($"  child {child.name}: active {child.gameObject.activeSelf}");
        }
        foreach (Component c in g.GetComponents<Component>())
        {
            // Fields declared on Transform itself are left out, since the first printed line
            // already gives position and rotation.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType != typeof(Transform)))
            {
                Console.WriteLine($"  {c.GetType().Name}.{f.Name} = {Text(f.GetValue(c))}");
            }
        }
    }

    /// <summary>
    /// An array is listed by names when its first element is an engine object, and otherwise only
    /// by its length. Formattable values print in the invariant culture.
    /// </summary>
    static string Text(object value) => value switch
    {
        null => "none",
        UnityEngine.Object o => o.name,
        Array a when a.Length > 0 && a.GetValue(0) is UnityEngine.Object => string.Join(", ", a.Cast<UnityEngine.Object>().Select(Text)),
        Array a => "length " + a.Length,
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString()
    };
}
