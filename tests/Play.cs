using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh scene with its own folders for each test, and the console it writes.</summary>
public abstract class Play : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "sns-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter console = new StringWriter();
    readonly TextWriter original = Console.Out;

    protected Play()
    {
        Player.Reset();
        Application.dataPath = Path.Combine(Folder, "Assets");
        Application.persistentDataPath = Path.Combine(Folder, "Data");
        Directory.CreateDirectory(Application.dataPath);
        Console.SetOut(console);
    }

    protected string Output { get { return console.ToString(); } }

    public void Dispose()
    {
        Console.SetOut(original);
        Player.Reset();
        Directory.Delete(Folder, true);
    }
}

public class Host : MonoBehaviour
{
}
