// Host example: does Unity's part for the scene: runs frames, carries out one typed action at a time, prints the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the Unity player: the constructor builds and settles the scene, Run carries out
/// one typed action, and Screen renders the visible state as text.
/// </summary>
public class Player
{
    /// <summary>
    /// Game seconds per frame that Settle runs.
    /// </summary>
    const float FrameTime = 0.02f;

    readonly List<GameObject> roots;
    /// <summary>
    /// Clipboard text as last seen, so Screen reports the clipboard only when it changes.
    /// </summary>
    string clipboard = GUIUtility.systemCopyBuffer;
    /// <summary>
    /// Never started before the first Run, so that Run waits 0 seconds; Restart at the end of each
    /// Run measures the time until the next action.
    /// </summary>
    readonly Stopwatch sinceLastAction = new Stopwatch();

    /// <summary>Clears what an earlier scene left, builds the scene and runs it until nothing is pending.</summary>
    public Player()
    {
        PlayerLoop.DestroyAll();
        roots = Scene.Build();
        // Runs frames until the work the new scene starts, web requests included, is done before
        // the first Screen.
        Settle();
    }

    /// <summary>Frames until no web request is on its way and a few more have passed, at most 30 seconds.</summary>
    public void Settle()
    {
        var clock = Stopwatch.StartNew();
        // Stops after 3 frames in a row with nothing busy, or after 30 seconds on the wall clock;
        // busy, idle, idle, busy resets the count to 0, so 3 more idle frames are needed.
        for (int idle = 0; idle < 3 && clock.Elapsed.TotalSeconds < 30;)
        {
            PlayerLoop.RunFrame(FrameTime);
            idle = PlayerLoop.Busy ? 0 : idle + 1;
            if (PlayerLoop.Busy)
            {
                // Gives a pending request real time to arrive instead of spinning frames.
                Thread.Sleep(1);
            }
        }
    }

    /// <summary>Frames for that many seconds of game time.</summary>
    public void Wait(float seconds)
    {
        // Runs 0.1 second steps until the total reaches seconds: Wait(0.25) runs frames at 0, 0.1
        // and 0.2, so 0.3 seconds pass, and Wait(0) runs none before Settle.
        for (float passed = 0; passed < seconds; passed += 0.1f)
        {
            PlayerLoop.RunFrame(0.1f);
            // Zero-length frames while a request is out, so game time does not move on while
            // waiting for an answer.
            while (PlayerLoop.Busy)
            {
                Thread.Sleep(1);
                PlayerLoop.RunFrame(0);
            }
        }
        Settle();
    }

    /// <summary>"Type.field=text", "Type.Method [arg]" (Type#2 for the second), or "wait N"; gives the screen after it.</summary>
    public string Run(string action)
    {
        // The frames go on while a person reads the screen and types, as in Unity.
        Wait((float)sinceLastAction.Elapsed.TotalSeconds);
        action = action.Trim();
        string error = null;
        try
        {
            if (action.StartsWith("wait "))
            {
                Wait(float.Parse(action.Substring(5), CultureInfo.InvariantCulture));
            }
            else if (action.Split(' ')[0].Contains('='))
            {
                // The '=' must be in the first space-separated word, so "X.Method a=b" stays a
                // call; the text after the first '=' may hold spaces or more '=' signs.
                int equals = action.IndexOf('=');
                Type(action.Substring(0, equals), action.Substring(equals + 1));
            }
            else
            {
                // With no space the arg is null; "X.Method a b" passes "a b" as one argument.
                int space = action.IndexOf(' ');
                Call(space < 0 ? action : action.Substring(0, space), space < 0 ? null : action.Substring(space + 1));
            }
        }
        catch (Exception e)
        {
            // Invoke wraps what the method throws, so the inner message is the useful one.
            error = "error: " + (e is TargetInvocationException ? e.InnerException : e).Message;
        }
        // Runs even after an error, so frames the failed action started still finish before the
        // screen is read.
        Settle();
        sinceLastAction.Restart();
        return (error == null ? "" : error + "\n") + Screen();
    }

    /// <summary>
    /// Only InputField and Text fields can be set; any other field type fails the cast, and Run
    /// reports the error.
    /// </summary>
    void Type(string target, string text)
    {
        // The last '.' splits off the field, so the part before it keeps any "#n" index.
        int dot = target.LastIndexOf('.');
        object element = Field(Find(target.Substring(0, dot)), target.Substring(dot + 1));
        if (element is InputField input)
        {
            input.text = text;
        }
        else
        {
            ((Text)element).text = text;
        }
    }

    /// <summary>
    /// Picks the first public instance method of that name whose required parameters fit the
    /// arguments given: with no arg it needs all-optional parameters, with an arg at least one
    /// parameter and at most one required.
    /// </summary>
    void Call(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        MonoBehaviour component = Find(target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= (arg == null ? 0 : 1) && m.GetParameters().Length >= (arg == null ? 0 : 1))
            ?? throw new MissingMethodException(component.GetType().Name, name);
        // The first parameter gets the converted arg; every other parameter gets Type.Missing, so
        // Invoke uses its default value.
        object[] args = method.GetParameters().Select((p, i) => i == 0 && arg != null ? Convert(arg, p.ParameterType) : System.Type.Missing).ToArray();
        method.Invoke(component, args);
    }

    /// <summary>
    /// Enums parse by name or number, strings pass as they are, and other types convert with the
    /// invariant culture, so "1.5" always reads as one and a half.
    /// </summary>
    static object Convert(string arg, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, arg);
        }
        return type == typeof(string) ? arg : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Only public instance fields are found; anything else throws MissingFieldException.
    /// </summary>
    static object Field(MonoBehaviour component, string name)
    {
        FieldInfo field = component.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance) ?? throw new MissingFieldException(component.GetType().Name, name);
        return field.GetValue(component);
    }

    /// <summary>The n-th active script of that class name, in scene order: "Type" or "Type#n".</summary>
    public MonoBehaviour Find(string typeAndIndex)
    {
        // The index counts from 1: "LPopup#2" skips one match, and no '#' means the first.
        string[] parts = typeAndIndex.Split('#');
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // Walks every root depth-first, keeps objects active in the hierarchy and compares the
        // short class name, so a script on an inactive layer is not found.
        return roots.SelectMany(Tree).Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
            .Where(c => c.GetType().Name == parts[0]).Skip(index - 1).FirstOrDefault()
            ?? throw new ArgumentException("no active " + typeAndIndex);
    }

    /// <summary>
    /// Pre-order: the object, then each child's whole subtree in sibling order.
    /// </summary>
    static IEnumerable<GameObject> Tree(GameObject gameObject)
    {
        yield return gameObject;
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            foreach (GameObject child in Tree(gameObject.transform.GetChild(i).gameObject))
            {
                yield return child;
            }
        }
    }

    /// <summary>The shown layers, loading, the notify, the top layer's texts, inputs and images, and a changed clipboard.</summary>
    public string Screen()
    {
        var screen = new StringBuilder();
        UILayerController controller = UILayerController.Instance;
        UILayer top = null;
        var shown = new List<string>();
        // Layers are listed in enum order, not stack order; top is the one IsCurrentLayer names.
        foreach (UILayerKey key in Enum.GetValues(typeof(UILayerKey)))
        {
            if (controller.GetLayer(key) != null)
            {
                shown.Add(key.ToString());
                top = controller.IsCurrentLayer(key) ? controller.GetLayer(key) : top;
            }
        }
        screen.AppendLine("== layers: " + string.Join(", ", shown) + (top == null ? "" : " | top: " + top.Key));
        if (controller.loading.gameObject.activeSelf)
        {
            screen.AppendLine("[loading]");
        }
        if (NotifyController.Instance.txtNotify.gameObject.activeInHierarchy)
        {
            screen.AppendLine("notify: " + NotifyController.Instance.txtNotify.text);
        }
        if (top != null)
        {
            // One line per Text, InputField and sprite-carrying Image on each active descendant of
            // the top layer, named by its path below that layer.
            foreach (GameObject gameObject in Tree(top.gameObject).Where(o => o.activeInHierarchy && o != top.gameObject))
            {
                string path = Path(gameObject.transform, top.transform);
                Text text = gameObject.GetComponent<Text>();
                InputField input = gameObject.GetComponent<InputField>();
                Image image = gameObject.GetComponent<Image>();
                if (text != null)
                {
                    screen.AppendLine(path + ": " + text.text);
                }
                if (input != null)
                {
                    screen.AppendLine(path + ": [" + input.text + "]");
                }
                if (image != null && image.sprite != null)
                {
                    // The sprite's size tells blank sprites apart, since Scene makes them 1 or 2
                    // pixels wide.
                    screen.AppendLine(path + ": " + image.sprite.texture.width + "x" + image.sprite.texture.height);
                }
            }
        }
        // Compared with the last text seen, so a copy shows once on the screen after it happens.
        if (GUIUtility.systemCopyBuffer != clipboard)
        {
            clipboard = GUIUtility.systemCopyBuffer;
            screen.AppendLine("clipboard: " + clipboard);
        }
        return screen.ToString();
    }

    /// <summary>
    /// Builds a path such as "gLogin/inpUsername" by climbing parents; the transform must sit below
    /// layer, which the Tree walk in Screen ensures.
    /// </summary>
    static string Path(Transform transform, Transform layer)
    {
        return transform.parent == layer ? transform.gameObject.name : Path(transform.parent, layer) + "/" + transform.gameObject.name;
    }
}
