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

    public static void NewPlayer()
    {
        Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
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

    public static string Do(params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += Commands.Run(line);
        return output;
    }
}
