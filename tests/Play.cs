using System;
using System.IO;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine for each test: no objects, time at zero, a temporary save folder (left behind: a save thread may still be writing).</summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));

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

    /// <summary>Presses a key for a frame, then runs frames until the condition holds.</summary>
    protected static void Answer(UnityEngine.KeyCode key, Func<bool> then)
    {
        Host.Press(key);
        Assert.True(Host.RunUntil(then), "nothing came of " + key);
    }
}
