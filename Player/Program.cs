// The host's part of the game: what Unity does for a player. It starts at scene Logo, runs the
// frame loop on simulated time and turns typed lines into a player's taps:
//   tap Type.Method [arg...]   calls the method on the active instance of Type, as its button would
//                              (Type[N]: the N-th active one, e.g. a list's row N from 0)
//   set Type.member value      sets a field or property (a UIInput takes the text; x,y,z for a Vector3)
//   wait SECONDS               runs the frame loop for that much simulated time
//   screen                     prints the scene, the open windows and every active label's text
//   quit                       OnApplicationQuit, then exit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>Frames run after each command, so what it started gets going.</summary>
    public const int FramesPerCommand = 3;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Execute(line, Console.Out))
                return 0;
        }
        EngineHost.Quit();
        return 0;
    }

    /// <summary>Registers the scenes and prefabs and opens scene Logo, as the game starts.</summary>
    public static void Start()
    {
        Scenes.Register();
        Prefabs.Register();
        // The project's physics settings: a monster's search sphere collides with the layer of the hero and the cart alone.
        for (int layer = 0; layer < 32; layer++)
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("SearchCollider"), layer, layer != LayerMask.NameToLayer("Building_Hero"));
        EngineHost.LoadScene("Logo");
        EngineHost.RunFrames(FramesPerCommand);
    }

    /// <summary>Runs one typed line; false after quit.</summary>
    public static bool Execute(string line, System.IO.TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        try
        {
            switch (words[0])
            {
                case "tap":
                    Tap(words[1], words.Length > 2 ? words[2].Split(' ') : new string[0]);
                    break;
                case "set":
                    Set(words[1], words.Length > 2 ? words[2] : string.Empty);
                    break;
                case "wait":
                    EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    output.Write(Screen());
                    return true;
                case "quit":
                    EngineHost.Quit();
                    return false;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    return true;
            }
        }
        catch (Exception e)
        {
            Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            output.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
        }
        EngineHost.RunFrames(FramesPerCommand);
        return true;
    }

    /// <summary>
    /// The active scene object of the named type (the last one made, when there are several);
    /// "Type[N]" names the N-th active one in the order made (a list's row N, from 0).
    /// </summary>
    public static Component Find(string typeName)
    {
        int bracket = typeName.IndexOf('[');
        int n = bracket < 0 ? -1 : int.Parse(typeName.Substring(bracket + 1).TrimEnd(']'));
        Type type = FindType(bracket < 0 ? typeName : typeName.Substring(0, bracket));
        List<Component> found = new List<Component>();
        foreach (GameObject go in EngineHost.SceneObjects)
        {
            if (go == null || !go.activeInHierarchy)
                continue;
            Component c = go.GetComponent(type);
            if (c != null)
                found.Add(c);
        }
        if (found.Count == 0 || n >= found.Count)
            throw new InvalidOperationException("no active " + typeName);
        return n < 0 ? found[found.Count - 1] : found[n];
    }

    public static Type FindType(string typeName)
    {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetType(typeName);
            if (type != null && typeof(Component).IsAssignableFrom(type))
                return type;
        }
        throw new InvalidOperationException("no type " + typeName);
    }

    static void Tap(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        Component c = Find(target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        MethodInfo method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == name && m.GetParameters().Length == args.Length)
            .FirstOrDefault();
        if (method == null)
            throw new InvalidOperationException("no method " + target + " with " + args.Length + " arguments");
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
            values[i] = Convert(args[i], parameters[i].ParameterType);
        method.Invoke(c, values);
    }

    static void Set(string target, string text)
    {
        int dot = target.LastIndexOf('.');
        Component c = Find(target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = c.GetType().GetField(name, flags);
        PropertyInfo property = field == null ? c.GetType().GetProperty(name, flags) : null;
        if (field == null && property == null)
            throw new InvalidOperationException("no member " + target);
        Type type = field != null ? field.FieldType : property.PropertyType;
        if (type == typeof(UIInput))
        {
            UIInput input = (UIInput)(field != null ? field.GetValue(c) : property.GetValue(c));
            input.value = text;
            return;
        }
        object value = Convert(text, type);
        if (field != null)
            field.SetValue(c, value);
        else
            property.SetValue(c, value);
    }

    static object Convert(string text, Type type)
    {
        if (type == typeof(string))
            return text;
        if (type.IsEnum)
            return Enum.Parse(type, text);
        if (type == typeof(GameObject))
            return GameObject.Find(text);
        if (type == typeof(Vector3))
        {
            float[] v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The scene name, the open windows and the text of every active label.</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene: " + EngineHost.ActiveScene);
        List<GameObject> objects = EngineHost.SceneObjects.Where(go => go != null && go.activeInHierarchy).ToList();
        IEnumerable<string> windows = objects.Where(go => go.GetComponent<UIWindow>() != null).Select(go => go.name);
        sb.AppendLine("windows: " + string.Join(", ", windows));
        foreach (GameObject go in objects)
        {
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
                sb.AppendLine("  " + go.name + ": " + label.text.Replace("\n", " / "));
        }
        return sb.ToString();
    }
}
