// The player: does the engine's part. It builds the garden scene, then reads commands from
// standard input, one a line, and runs frames. End of input is the same as quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Set once by Main from Garden.Build; press and release call it directly as well as updating
    /// Input.
    /// </summary>
    static mouse pointer;

    public static void Main()
    {
        // Invariant culture makes numbers in commands parse with a dot as the decimal point and
        // makes printed floats look the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // All console output goes through this buffered writer, so a command's output reaches
        // standard output only when the next line has been read and the writer is flushed, with
        // one last flush after quit.
        StreamWriter output = new StreamWriter(Console.OpenStandardOutput());
        Console.SetOut(output);
        pointer = Garden.Build();
        string line;
        do
        {
            line = Console.ReadLine();
            output.Flush();
        } while (Run(line ?? "quit"));
        output.Flush();
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public static bool Run(string line)
    {
        // A blank or all-space line splits into no words, so FirstOrDefault gives null and nothing
        // runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Any exception from a command, such as a missing word or a number that does not parse, is
        // printed as a "cannot run" line and the loop carries on.
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "frames":
                    // "frames 3 0.1" runs three frames of 0.1 seconds each, "frames 3" uses 0.05,
                    // and a count of zero or less runs none.
                    float seconds = words.Length > 2 ? float.Parse(words[2]) : 0.05f;
                    for (int i = int.Parse(words[1]); i > 0; i--)
                    {
                        Engine.Frame(seconds);
                    }
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    break;
                case "press":
                    // Mouse0 is marked held and pressed for this frame, and then the pointer gets
                    // its click and mouse-down calls, in that order.
                    Input.KeyDown(KeyCode.Mouse0);
                    pointer.gotMouseClick();
                    pointer.gotMouseDown();
                    break;
                case "release":
                    Input.KeyUp(KeyCode.Mouse0);
                    pointer.gotMouseUp();
                    break;
                case "keydown":
                    Input.KeyDown(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "keyup":
                    Input.KeyUp(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "call":
                    // Every word after the method name is joined back with single spaces into one
                    // argument, which is empty when there are none.
                    Call(words[1], words[2], string.Join(' ', words.Skip(3)));
                    break;
                case "set":
                    // "set TYPE#N field value": the one-word value is converted to the field's
                    // type, and private fields can be set too.
                    Component target = Target(words[1]);
                    FieldInfo field = target.GetType().GetField(words[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    field.SetValue(target, Convert.ChangeType(words[3], field.FieldType));
                    break;
                case "enter":
                case "exit":
                    // Each enter or exit makes a new object named and tagged with the word, takes
                    // it out of the scene, and passes a new Collider2D on it to every live
                    // component's trigger message.
                    GameObject touched = Engine.MakePrefab(new GameObject(words[1]) { tag = words[1] });
                    Engine.Broadcast(words[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", touched.AddComponent<Collider2D>());
                    break;
                case "focus":
                    Engine.Broadcast("OnApplicationFocus", bool.Parse(words[1]));
                    break;
                case "pause":
                    Engine.Broadcast("OnApplicationPause", bool.Parse(words[1]));
                    break;
                case "quit":
                    Engine.Broadcast("OnApplicationQuit");
                    return false;
                case "screen":
                    // Prints the text of each live TextMeshProUGUI, one per line, in creation
                    // order.
                    foreach (TextMeshProUGUI text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>())
                    {
                        Console.WriteLine(text.text);
                    }
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot run \"" + line + "\": " + e.Message);
        }
        return true;
    }

    /// <summary>TYPE or TYPE#N: the N-th (from 1) live component of that type.</summary>
    static Component Target(string spec)
    {
        // "bee#2" gives the second live bee component and "bee" the first; First throws when no
        // loaded Component type has that name, and the index throws when there are too few.
        string[] parts = spec.Split('#');
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .First(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t));
        return (Component)Engine.Find(type)[parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0];
    }

    /// <summary>
    /// What a UI button does: calls a method, with an int, float, bool or named object. A value it
    /// returns is printed.
    /// </summary>
    static void Call(string spec, string methodName, string argument)
    {
        Component target = Target(spec);
        // Takes the first public method with that name that has no parameter when the argument is
        // empty, or exactly one parameter otherwise; later overloads with the same count are never
        // chosen.
        MethodInfo method = target.GetType().GetMethods()
            .First(m => m.Name == methodName && m.GetParameters().Length == (argument == "" ? 0 : 1));
        object[] args = new object[method.GetParameters().Length];
        if (args.Length == 1)
        {
            Type wanted = method.GetParameters()[0].ParameterType;
            // A Component parameter gets the first live component of that type whose object has
            // the argument as its name; anything else goes through Convert.ChangeType, so "3"
            // becomes 3 for an int.
            args[0] = typeof(Component).IsAssignableFrom(wanted)
                ? Engine.Find(wanted).Cast<Component>().First(c => c.gameObject.name == argument)
                : Convert.ChangeType(argument, wanted);
        }
        try
        {
            object result = method.Invoke(target, args);
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine(result);
            }
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the called method is logged here and never reaches Run's
            // catch, so no "cannot run" line is printed.
            Debug.Log(e.InnerException);
        }
    }
}
