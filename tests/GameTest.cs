using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh start of the player: no objects, an empty prefs folder of its own.
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "td-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        Host.PrefsFolder = prefsFolder;
        GameManager.GameStarted = false;
    }

    // A restart of the app on the same prefs folder.
    protected void Restart()
    {
        Host.Reset();
        Host.PrefsFolder = prefsFolder;
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(prefsFolder))
        {
            Directory.Delete(prefsFolder, true);
        }
    }
}
