// The start: does the engine's part. It registers a builder per scene, loads scene 0, then takes
// typed commands from standard input, one a line, as a player's input (the README lists them).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each input line becomes one command that presses keys, advances time, sends pointer events,
/// calls methods by reflection or prints the scene; a failing command prints its error and the loop
/// goes on.
/// </summary>
public static class Program {
    public static void Main() {
        // With the invariant culture, float.Parse reads "0.5" and vectors print with dots on every
        // machine; the first line covers threads started later, the second the current thread.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The builders must be registered before scene 0 is loaded, because LoadScene is given
        // only an index.
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        string line;
        // The loop ends on a quit request from the game, at the end of input, or on the word quit.
        while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null) {
            // RemoveEmptyEntries drops the empty words that repeated spaces would give, and a
            // blank line yields no words and is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) {
                continue;
            }
            if (words[0] == "quit") {
                break;
            }
            try {
                Run(words);
            }
            catch (Exception e) {
                // Reflection's Invoke wraps a called method's exception in another one, so the
                // inner exception is printed when there is one.
                Console.WriteLine("? " + (e.InnerException ?? e));
            }
        }
    }

    static void Run(string[] words) {
        switch (words[0]) {
            case "wait":
                // The argument is in seconds, so "wait 0.5" runs half a second of frames.
                PlayerLoop.Run(float.Parse(words[1]));
                break;
            case "hold":
            case "press":
                // "hold right 0.5" keeps the right arrow down for half a second; "press" holds it
                // for a single frame time, and in both cases the key is released afterwards.
                KeyCode key = Key(words[1]);
                Input.SetKey(key, true);
                PlayerLoop.Run(words[0] == "hold" ? float.Parse(words[2]) : PlayerLoop.FrameTime);
                Input.SetKey(key, false);
                break;
            case "mouse":
                // The button is reported as held for exactly one frame.
                Input.MouseButtonHeld = true;
                PlayerLoop.Frame();
                Input.MouseButtonHeld = false;
                break;
            case "pointer":
                // An optional fourth word "X,Y" sets the mouse position before the event is sent.
                if (words.Length > 3) {
                    Input.mousePosition = (Vector2)Parse(words[3], typeof(Vector2));
                }
                Pointer(words[1], Find(words[2]));
                break;
            case "call":
                Call(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "look":
                Look();
                break;
            case "show":
                // The rest of the words are joined with spaces, so names that contain spaces, such
                // as Main Camera, can be shown.
                foreach (Component component in Find(string.Join(" ", words.Skip(1))).GetComponents<Component>()) {
                    if (component is Transform transform) {
                        Console.WriteLine("Transform.position = " + transform.position + ", rotation = " + transform.rotation + ", localScale = " + transform.localScale);
                    }
                    foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                        Console.WriteLine(component.GetType().Name + "." + field.Name + " = " + Format(field.GetValue(component)));
                    }
                    // Transform's properties are skipped because its own line above covers them;
                    // DeclaredOnly leaves out inherited properties such as the name.
                    foreach (PropertyInfo property in component is Transform ? new PropertyInfo[0] : component.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
                        Console.WriteLine(component.GetType().Name + "." + property.Name + " = " + Format(property.GetValue(component)));
                    }
                }
                break;
            default:
                Console.WriteLine("? wait S | hold KEY S | press KEY | mouse | pointer down|up|enter|exit|drag NAME [X,Y] | call NAME METHOD [ARGS] | look | show NAME | quit");
                break;
        }
    }

    /// <summary>
    /// Only these four names are known; any other throws, and Main's catch prints the message.
    /// </summary>
    static KeyCode Key(string name) {
        switch (name) {
            case "left": return KeyCode.LeftArrow;
            case "right": return KeyCode.RightArrow;
            case "down": return KeyCode.DownArrow;
            case "space": return KeyCode.Space;
            default: throw new ArgumentException("keys: left, right, down, space");
        }
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so hidden ones count as not found.
    /// </summary>
    static GameObject Find(string name) {
        return GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
    }

    /// <summary>
    /// One event-data object is passed to every component on the target that handles the chosen
    /// kind.
    /// </summary>
    static void Pointer(string kind, GameObject target) {
        var data = new PointerEventData();
        foreach (Component component in target.GetComponents<Component>()) {
            switch (kind) {
                case "down": (component as IPointerDownHandler)?.OnPointerDown(data); break;
                case "up": (component as IPointerUpHandler)?.OnPointerUp(data); break;
                case "enter": (component as IPointerEnterHandler)?.OnPointerEnter(data); break;
                case "exit": (component as IPointerExitHandler)?.OnPointerExit(data); break;
                case "drag": (component as IDragHandler)?.OnDrag(data); break;
                default: throw new ArgumentException("pointer down|up|enter|exit|drag NAME [X,Y]");
            }
        }
    }

    /// <summary>
    /// Calls a public method of the named object's components, as a button's click does; a name
    /// with no object may be a singleton class, whose Instance makes it.
    /// </summary>
    static void Call(string name, string methodName, string[] args) {
        GameObject target = GameObject.Find(name);
        if (target == null) {
            PropertyInfo instance = typeof(GameManager).Assembly.GetType(name)?.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            // The fallback looks the name up as a type in the assembly that holds GameManager and
            // reads its public static Instance; the value has to be a Component to give an object.
            target = (instance?.GetValue(null) as Component)?.gameObject ?? throw new ArgumentException("no active object or singleton named " + name);
        }
        foreach (Component component in target.GetComponents<Component>()) {
            foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)) {
                ParameterInfo[] parameters = method.GetParameters();
                // A method matches when its name is equal, it has at least as many parameters as
                // there are arguments, and every parameter past the given arguments has a default.
                // With M(int a, bool b = false), "call X M 3" matches, but "call X M" does not.
                if (method.Name != methodName || args.Length > parameters.Length || parameters.Skip(args.Length).Any(p => !p.HasDefaultValue)) {
                    continue;
                }
                // Given words are parsed to each parameter's type, and missing trailing parameters
                // take their defaults.
                object[] values = parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                object result = method.Invoke(component, values);
                if (method.ReturnType != typeof(void)) {
                    Console.WriteLine(Format(result));
                }
                // The first match, in component order, is the only one called.
                return;
            }
        }
        throw new ArgumentException("no public method " + methodName + " with " + args.Length + " arguments on " + name);
    }

    /// <summary>
    /// Enums are parsed by member name, Vector2 from "x,y" such as "0.5,1", Color from four
    /// comma-separated floats "r,g,b,a", and anything else through ChangeType.
    /// </summary>
    static object Parse(string text, Type type) {
        if (type.IsEnum) {
            return Enum.Parse(type, text);
        }
        if (type == typeof(Vector2)) {
            string[] parts = text.Split(',');
            return new Vector2(float.Parse(parts[0]), float.Parse(parts[1]));
        }
        if (type == typeof(Color)) {
            float[] parts = text.Split(',').Select(float.Parse).ToArray();
            return new Color(parts[0], parts[1], parts[2], parts[3]);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints what the screen shows.</summary>
    static void Look() {
        Console.WriteLine("scene " + PlayerLoop.SceneIndex);
        foreach (GameObject go in PlayerLoop.ActiveObjects()) {
            foreach (Component component in go.GetComponents<Component>()) {
                // Text is itself a Graphic, so it has to be tested first to be printed as text
                // rather than as an image.
                if (component is Text text && text.enabled) {
                    Console.WriteLine("text " + go.name + ": " + text.text.Replace("\n", "\\n") + Alpha(text.color));
                }
                else if (component is Graphic graphic && graphic.enabled) {
                    Console.WriteLine("image " + go.name + Alpha(graphic.color));
                }
                else if (component is SpriteRenderer sprite && sprite.enabled) {
                    Console.WriteLine("image " + go.name + Alpha(sprite.color));
                }
            }
        }
        // Only the first active object tagged Player is reported.
        GameObject player = PlayerLoop.ActiveObjects().FirstOrDefault(go => go.tag == "Player");
        if (player != null) {
            Console.WriteLine("player at " + player.transform.position);
        }
    }

    /// <summary>
    /// The suffix appears only below full opacity; for example, 0.5 gives " (alpha 0.50)".
    /// </summary>
    static string Alpha(Color color) => color.a < 1f ? " (alpha " + color.a.ToString("F2") + ")" : string.Empty;

    static string Format(object value) {
        switch (value) {
            case null:
                return "null";
            // Strings are matched before IEnumerable, because a string would otherwise be listed
            // character by character.
            case string text:
                return "\"" + text.Replace("\n", "\\n") + "\"";
            case UnityEngine.Object obj:
                // Unity's == makes a destroyed object compare equal to null, so such an object
                // prints as null instead of failing on its name.
                return obj == null ? "null" : obj.name;
            case IEnumerable list:
                return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        Type type = value.GetType();
        // The && binds before the ||: serializable classes, and value types whose ToString still
        // returns the type name, are printed field by field, as in "{ x = 1, y = 2 }".
        if (type.IsClass && Attribute.IsDefined(type, typeof(SerializableAttribute)) || type.IsValueType && value.ToString() == type.ToString()) {
            return "{ " + string.Join(", ", type.GetFields().Select(f => f.Name + " = " + Format(f.GetValue(value)))) + " }";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
