using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new player in a new save folder, started as `dotnet run --project host` starts.</summary>
public static class Play
{
    public static string Folder;

    /// <summary>A new player; the save may already hold these "key&lt;TAB&gt;value" lines, as edited by hand.</summary>
    public static void NewPlayer(string prefs = null)
    {
        Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        if (prefs != null)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "PlayerPrefs.txt"), prefs);
        }
        Start();
    }

    /// <summary>Starts again over the same save folder, with the game's statics as a new process has them.</summary>
    public static void Start()
    {
        foreach (Type type in typeof(UIManager).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition) continue;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (type.TypeInitializer != null) Rerun(type.TypeInitializer);
        }
        GameScenes.Boot(Folder);
        Engine.Run(GameScenes.BootSeconds);
    }

    // ConstructorInfo.Invoke does not run a type initializer again; a call from IL does.
    static void Rerun(ConstructorInfo cctor)
    {
        var dm = new DynamicMethod("cctor", null, Type.EmptyTypes, cctor.Module, true);
        ILGenerator il = dm.GetILGenerator();
        il.Emit(OpCodes.Call, cctor);
        il.Emit(OpCodes.Ret);
        dm.Invoke(null, null);
    }

    /// <summary>The shipped config of that name, edited, in the save's XML folder, which the game reads instead.</summary>
    public static void EditConfig(string name, Func<string, string> edit)
    {
        Directory.CreateDirectory(Path.Combine(Folder, "XML"));
        File.WriteAllText(Path.Combine(Folder, "XML", name + ".xml"), edit(File.ReadAllText(Path.Combine(Resources.Root, name + ".xml"))));
    }

    public static int Count(int id) { return ItemManager.instance.GetItem(id).Count; }

    public static int Count(ItemID id) { return Count((int)id); }

    /// <summary>What the commands print, together with the log lines they cause.</summary>
    public static string Logged(params string[] lines)
    {
        TextWriter old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { return Do(lines) + log; }
        finally { Console.SetOut(old); }
    }

    public static string Do(params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += Commands.Run(line);
        return output;
    }
}
