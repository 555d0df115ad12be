using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MyCommands;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine for each test: no objects, time at zero, a temporary save folder (left behind:
/// a save thread may still be writing). Helpers build what a scene file would hold.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> calls = new List<string>();

    protected Play()
    {
        Host.Reset();
        Host.Out = output;
        Host.PersistentDataPath = Path.Combine(folder, "persistent");
        Host.DataPath = Path.Combine(folder, "Assets");
    }

    public void Dispose()
    {
        Host.Reset();
        Host.Out = Console.Out;
    }

    protected string Log => output.ToString();

    protected const string Header = "memo1,memo2,id,data1,data2,data3,data4";

    /// <summary>Writes a translation CSV, header first, where CSVImporter reads it.</summary>
    protected static void Translation(string file, params string[] rows)
    {
        Directory.CreateDirectory(Path.Combine(Host.DataPath, "Translation"));
        File.WriteAllLines(Path.Combine(Host.DataPath, "Translation", file), new[] { Header }.Concat(rows));
    }

    /// <summary>Presses a key for a frame, then runs frames until the condition holds.</summary>
    protected static void Answer(KeyCode key, Func<bool> then)
    {
        Host.Press(key);
        Assert.True(Host.RunUntil(then), "nothing came of " + key);
    }

    protected static T Step<T>(object fields = null) where T : MyCommandBase => ExampleScene.Step<T>(null, typeof(T).Name, fields);
    protected static T Sub<T>(object fields = null) where T : SubCommandBase => Host.Add<T>(new GameObject(typeof(T).Name), fields);
    protected static MySubCommands Subs(params SubCommandBase[] subs)
        => Step<MySubCommands>(new { subCommandBases = new List<SubCommandBase>(subs) });

    /// <summary>A controller with the steps linked after it in order.</summary>
    protected static MyCommandController Chain(params MyCommandBase[] steps)
    {
        var controller = Host.Add<MyCommandController>(new GameObject("Chain"));
        MyCommandBase last = controller;
        foreach (MyCommandBase step in steps)
        {
            last.nextCommand = step;
            last = step;
        }
        return controller;
    }

    protected static void RunChain(MyCommandController chain, float maxSeconds = 30)
    {
        chain.ExecuteCommand();
        Assert.True(Host.RunUntil(() => !chain.runtime, maxSeconds), "the chain did not end");
    }

    /// <summary>A step that notes its name in calls when it runs.</summary>
    protected MySubCommands Mark(string name)
    {
        var unityEvent = Sub<SubUnityEvent>();
        MySubCommands step = Subs(unityEvent);
        Host.Listen(Field<UnityEngine.Events.UnityEvent>(unityEvent, "unityEvent"), (UnityEngine.Events.UnityAction)(() => calls.Add(name)));
        return step;
    }

    /// <summary>A GameEvent that notes its name in calls when raised, through a listener.</summary>
    protected GameEvent Raised(string name)
    {
        GameEvent gameEvent = Host.Asset<GameEvent>(name);
        var listener = Host.Add<GameEventListener>(new GameObject(name + "Listener"), new { Event = gameEvent });
        listener.Response.AddListener(() => calls.Add(name));
        return gameEvent;
    }

    protected static T Field<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(name);
    }
}
