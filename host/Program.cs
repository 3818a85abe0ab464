using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: boots the game in the engine stand-in and reads one command a line from standard
/// input or from the file given as argument (see README.md).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        GameScenes.Boot(string.IsNullOrEmpty(save) ? "save" : save);
        Engine.Run(GameScenes.BootSeconds);
        Console.Write(Commands.Show());
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
            if (line.Trim() == "quit") break;
            Console.WriteLine("> " + line);
            try { Console.Write(Commands.Run(line)); }
            catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
        }
        return 0;
    }
}

/// <summary>The commands of the start, also used by the tests.</summary>
public static class Commands
{
    /// <summary>Runs one command line and one frame after it; returns what it prints.</summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        switch (w[0])
        {
            case "show": output = Show(); break;
            case "click": Click(w[1], w[2], w.Skip(3).ToArray()); break;
            case "type": Type(w[1], w[2], string.Join(" ", w.Skip(3))); break;
            case "menu": Menu(w[1], w[2], w.Skip(3).ToArray()); break;
            case "open": UIManager.instance.ShowPanel(w[1]); break;
            case "run": Run(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
            case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return "";
            default: return "unknown command: " + w[0] + "\n";
        }
        Engine.Frame();
        return output;
    }

    /// <summary>What the run scene does while the player runs: the round's distance and score grow.</summary>
    static void Run(float metres, float points)
    {
        DynamicData.RunDistance += metres;
        DynamicData.RunScore += points;
    }

    /// <summary>Each active panel under the UI root and each alert tip, with its active labels.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        if (UIManager.instance == null || Application.quitRequested) return "";
        foreach (Transform panel in Children(UIManager.instance.UIRoot))
        {
            if (!panel.gameObject.activeInHierarchy) continue;
            sb.AppendLine("[" + Plain(panel.name) + "]");
            foreach (UILabel label in panel.GetComponentsInChildren<UILabel>())
                if (!string.IsNullOrEmpty(label.text)) sb.AppendLine("  " + label.name + ": " + label.text);
        }
        if (UIManager.instance.AlertTipPanel != null)
            foreach (Transform tip in Children(UIManager.instance.AlertTipPanel.transform))
                if (tip.gameObject.activeInHierarchy)
                    foreach (UILabel label in tip.GetComponentsInChildren<UILabel>())
                        sb.AppendLine("[tip] " + label.text);
        return sb.ToString();
    }

    static Transform[] Children(Transform t)
    {
        var list = new Transform[t.childCount];
        for (int i = 0; i < list.Length; i++) list[i] = t.GetChild(i);
        return list;
    }

    static string Plain(string name) { return name.Replace("(Clone)", ""); }

    /// <summary>The active object of that name: a panel under the UI root first, else a scene object, else the carrier of that component.</summary>
    public static GameObject Find(string name)
    {
        if (UIManager.instance != null)
            foreach (Transform panel in Children(UIManager.instance.UIRoot))
                if (panel.gameObject.activeInHierarchy && Plain(panel.name) == name) return panel.gameObject;
        GameObject go = GameObject.Find(name);
        // Else the object that carries an active component of that class (LTUIInterface sits on DataController's object).
        if (go == null) go = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(c => c.GetType().Name == name).Select(c => c.gameObject).FirstOrDefault();
        if (go == null) throw new ArgumentException("no active object " + name);
        return go;
    }

    /// <summary>What the editor's menu item does: the component on a fresh object of the current scene, then the method.</summary>
    public static void Menu(string className, string method, string[] args)
    {
        System.Type type = typeof(UIManager).Assembly.GetType(className, true);
        // A tool class that is no component is made and called as it is.
        if (!typeof(Component).IsAssignableFrom(type)) { type.GetMethod(method).Invoke(Activator.CreateInstance(type), null); return; }
        // A scene object: fields the inspector would have wired are placeholders.
        GameObject go = Engine.SceneObject(className, type);
        Call(go, method, args);
    }

    /// <summary>Calls the method on the components of the object, as a button wired to it would.</summary>
    public static void Click(string objectName, string method, string[] args)
    {
        Call(Find(objectName), method, args);
    }

    static void Call(GameObject go, string method, string[] args)
    {
        bool called = false;
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => x.Name == method).OrderBy(x => Math.Abs(x.GetParameters().Length - args.Length)).FirstOrDefault();
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType, go)
                    : ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
            object result = m.Invoke(c, values);
            if (result is IEnumerator routine) c.StartCoroutine(routine);
            called = true;
            break;
        }
        if (!called) throw new ArgumentException(go.name + " has no method " + method);
    }

    static object Convert(string text, System.Type type, GameObject owner)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            // A button that no field holds is a child of the prefab: on a placeholder, Find makes it.
            Transform child = FindDeep(owner.transform, text) ?? owner.transform.Find(text);
            if (child == null) throw new ArgumentException(owner.name + " has no child " + text);
            return type.IsAssignableFrom(typeof(GameObject)) ? child.gameObject : (object)child.GetComponent(type);
        }
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(Vector3))
        {
            float[] v = text.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static Transform FindDeep(Transform t, string name)
    {
        foreach (Transform c in Children(t))
        {
            if (c.name == name) return c;
            Transform found = FindDeep(c, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>Puts text into the label held in that field, as typing into its input does.</summary>
    public static void Type(string objectName, string field, string text)
    {
        foreach (MonoBehaviour c in Find(objectName).GetComponents<MonoBehaviour>())
        {
            FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null && f.GetValue(c) is UILabel label) { label.text = text; return; }
        }
        throw new ArgumentException(objectName + " has no label field " + field);
    }
}
