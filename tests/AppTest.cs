// Shared by the tests: each starts the example's scene on a fresh device folder; the engine stand-in
// is static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Vuforia;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class AppTest : IDisposable
{
    // No server answers here, so start-up skips the check and starts recognition.
    protected const string Offline = "file:///nonexistent/service.json";

    protected AppTest()
    {
        Player.Reset();
        Player.device = Directory.CreateTempSubdirectory("device").FullName;
    }

    public void Dispose()
    {
        Player.Reset();
        Directory.Delete(Player.device, true);
    }

    // Builds the example's scene and runs start-up for a second.
    protected static void Start(string serviceUrl = Offline)
    {
        Player.Load(() => AppScene.Build(serviceUrl));
        Player.Run(1);
    }

    // A second start of the app over the same device folder.
    protected static void Restart(string serviceUrl = Offline)
    {
        string device = Player.device;
        Player.Reset();
        Player.device = device;
        Start(serviceUrl);
    }

    protected static GameObject Find(string name)
    {
        return Player.scene.First(g => g.name == name);
    }

    protected static T Find<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static void Track(string target, bool found)
    {
        Find<TrackableBehaviour>(target).SetStatus(found ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
    }

    // What the act prints (Debug.Log goes to standard output).
    protected static string Logged(Action act)
    {
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(output);
        }
        return log.ToString();
    }

    protected static bool Shown(string name)
    {
        return Find(name).activeInHierarchy && Find(name).GetComponentsInChildren<Renderer>(true).Any(r => r.enabled);
    }
}
