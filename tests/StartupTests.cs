using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class StartupTests : AppTest
{
    /// <summary>
    /// Spliced into service.json between AppInfo and DataSet; tests pass variants with other
    /// CanUse, Version or ForcedToUpdate values.
    /// </summary>
    const string Service = "'CanUse': true, 'Version': 1.0, 'ForcedToUpdate': false";
    const string All = "{'Type': 'MODEL', 'Url': 'S/Robot.bundle', 'InsideVideo': 'S/inside.mp4'}, {'Type': 'TEXTURE', 'Url': 'S/poster.png'}, "
        + "{'Type': 'AUDIO', 'Url': 'S/music.mp3'}, {'Type': 'VIDEO', 'Url': 'S/movie.mp4'}, {'Type': 'BUTTON', 'Url': 'S/button.png'}, {'Type': 'TOUCH', 'Url': 'S/Sparkle.bundle'}";
    /// <summary>
    /// Folder path ending in '/', reset by each Serve call, so after a second call it names the
    /// newer folder.
    /// </summary>
    static string server;

    // The server's files in a temp folder, named by file:// URLs; returns the service URL.
    static string Serve(string service = Service, string content = All)
    {
        // A fresh folder per call keeps tests from sharing files; the trailing '/' lets later
        // lines append file names directly.
        server = Directory.CreateTempSubdirectory("server").FullName + "/";
        string u = "file://" + server;
        // The same bytes go into both image files.
        byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
        File.WriteAllBytes(server + "poster.png", png);
        File.WriteAllBytes(server + "button.png", png);
        foreach (string name in new[] { "inside.mp4", "movie.mp4", "music.mp3", "Targets.dat" })
        {
            // Each file holds its name up to the first dot, e.g. movie.mp4 holds "movie" and
            // Targets.dat holds "Targets".
            File.WriteAllText(server + name, name.Split('.')[0]);
        }
        // Bundle files are lines of text whose first line is the name that later shows up as
        // Robot(Clone) or Sparkle(Clone).
        File.WriteAllText(server + "Robot.bundle", "Robot\nMeshRenderer\nBoxCollider\nVideoPlaybackBehaviour\n");
        File.WriteAllText(server + "Sparkle.bundle", "Sparkle\nParticleSystem\nObjectDestroy\n");
        File.WriteAllText(server + "service.json", ("{'AppURL': 'S/app.html', 'AppInfo': 'news', " + service + ", 'DataSet': ['S/Targets.dat', 'S/CloudTarget.json']}").Replace("S/", u).Replace("'", "\""));
        File.WriteAllText(server + "CloudTarget.json", "{\"Json\": \"" + u + "content.json\"}");
        // Items are wrapped in brackets, so an empty content string gives "[]".
        File.WriteAllText(server + "content.json", ("[" + content + "]").Replace("S/", u).Replace("'", "\""));
        return u + "service.json";
    }

    // For changes that must come before the first frame.
    static void Load(string url, Action change)
    {
        // change runs after the scene is built but before Player.Run(1), so reachability or
        // IsCloudData are already set when the first frame runs.
        Player.Load(() => AppScene.Build(url));
        change();
        Player.Run(1);
    }

    static bool Tracking
    {
        // Enabled ImageTarget tracking is the sign the tests use that recognition has started.
        get { return Find<ImageTargetBehaviour>("ImageTarget").enabled; }
    }

    static bool Has(string name)
    {
        return Player.scene.Any(g => g.name == name);
    }

    static string Cache
    {
        // Downloaded items land here in one subfolder per type: Model, Image, Audio, Video.
        get { return Player.device + "/sdcard/IxvaLin/DATA/"; }
    }

    // A tap spawns the cloud target's touch effect only once InitCloudImageTarget handed it on.
    static bool TapSpawnsTouchEffect()
    {
        // Taps at (100, 100) and looks for the clone of the TOUCH item's bundle.
        Program.Command(new[] { "tap", "100", "100" });
        return Has("Sparkle(Clone)");
    }

    [Fact]
    public void ServiceCheckLoadsTheDataSetsThenStartsRecognition()
    {
        Player.Load(() => AppScene.Build(Serve()));
        // Two single frames leave the check still running: LinkTip is up and tracking is off.
        Player.Frame();
        Player.Frame();
        Assert.True(Find("LinkTip").activeSelf);
        Assert.False(Tracking);

        // After a second the progress text has reached 100%, Targets.dat is copied under
        // persistentDataPath/DataSet and the cloud target holds the URL read from
        // CloudTarget.json.
        Player.Run(1);
        Assert.False(Find("LinkTip").activeSelf);
        Assert.EndsWith("100%", Find<Text>("LinkTipText").text);
        Assert.True(File.Exists(Application.persistentDataPath + "/DataSet/Targets.dat"));
        Assert.Equal("file://" + server + "content.json", Find<eImageTarget>("CloudTarget").jsonUrl);
        Assert.True(Tracking);
    }

    [Fact]
    public void CloudContentIsSavedAppliedThenTheTargetIsSetUp()
    {
        Start(Serve());
        Player.Run(1);

        // Seven files, including inside.mp4, which is named only by the MODEL entry's InsideVideo,
        // and Sparkle.bundle from the TOUCH entry.
        foreach (string file in new[] { "Model/Robot.bundle", "Model/Sparkle.bundle", "Image/poster.png", "Image/button.png", "Audio/music.mp3", "Video/movie.mp4", "Video/inside.mp4" })
        {
            Assert.True(File.Exists(Cache + file), file);
        }
        Assert.NotNull(Find<Renderer>("TEXTURE").material.mainTexture);
        Assert.NotNull(Find<Renderer>("BUTTON").material.mainTexture);
        Assert.NotNull(Find("BUTTON").transform.parent.GetComponent<eButtonManager>());
        Assert.True(Find<AudioSource>("AUDIO").playing);
        Assert.True(Find<VideoPlaybackBehaviour>("VIDEO").enabled);
        Assert.Equal(VideoPlayerHelper.MediaState.READY, Find<VideoPlaybackBehaviour>("VIDEO").CurrentState);
        // The model's clone is parented under targetAniRoot and no object named MODEL is left.
        Assert.Equal("targetAniRoot", Find("Robot(Clone)").transform.parent.name);
        Assert.False(Has("MODEL"));
        Assert.EndsWith("100%", Find<Text>("LinkTipText").text);
        Assert.False(Find("LinkTip").activeSelf);
        Assert.True(TapSpawnsTouchEffect());

        // The bundle's ObjectDestroy keeps a dragged effect alive, then ends it once released.
        GameObject effect = Find("Sparkle(Clone)");
        // A held touch at (300, 100) drags the effect away from where it was tapped.
        Vector3 tapped = effect.transform.position;
        Input.SetTouches(new Touch { position = new Vector2(300, 100), phase = TouchPhase.Moved });
        Assert.DoesNotContain("Exception", Logged(() => Player.Run(3.5f)));
        Assert.NotEqual(tapped, effect.transform.position);
        Input.SetTouches();
        // Released for 3.1 s, the effect is destroyed; Unity's bool conversion of a destroyed
        // object is false.
        Player.Run(3.1f);
        Assert.False(effect);
    }

    [Fact]
    public void Offline_CloudDataShowsTheNetErrorTip_LocalDataStarts_RestartChecksAgain()
    {
        string url = Serve();
        // Offline with cloud data, startup stops at NetErrorTip.
        Load(url, () => Application.internetReachability = NetworkReachability.NotReachable);
        Assert.True(Find("NetErrorTip").activeSelf);
        Assert.False(Tracking);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Once reachable again, OnClickRestart repeats the check and finishes it.
        Program.Command(new[] { "send", "AppManager", "OnClickRestart" });
        Player.Run(1);
        Assert.True(File.Exists(Application.persistentDataPath + "/DataSet/Targets.dat"));
        Assert.True(Tracking);

        // Reset gives a fresh scene; with IsCloudData false the same offline start needs no
        // network and tracks.
        Player.Reset();
        Load(url, () =>
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            Find<eAppManager>("AppManager").IsCloudData = false;
        });
        Assert.False(Find("NetErrorTip").activeSelf);
        Assert.True(Tracking);
    }

    [Fact]
    public void CanUseFalse_ShowsTheCannotUseTipAndNeverStarts()
    {
        Start(Serve("'CanUse': false, 'Version': 1.0, 'ForcedToUpdate': false"));
        Player.Run(1);

        Assert.True(Find("CanUseTip").activeSelf);
        // No data set is copied when CanUse is false.
        Assert.False(File.Exists(Application.persistentDataPath + "/DataSet/Targets.dat"));
        Assert.False(Tracking);
    }

    [Fact]
    public void NewerVersion_ShowsTheUpdateTip_CancelHiddenWhenForced()
    {
        // Version 1.5 with ForcedToUpdate true shows the update tip with AppInfo's text and no
        // cancel button.
        Start(Serve("'CanUse': true, 'Version': 1.5, 'ForcedToUpdate': true"));
        Assert.True(Find("UpdateTip").activeSelf);
        Assert.Contains("news", Find<Text>("UpdateTipText").text);
        Assert.False(Find("UpdateCancel").activeSelf);
        // OnClickUpdate logs an OpenURL of the service's AppURL.
        Assert.Contains("OpenURL file://" + server + "app.html", Logged(() => Program.Command(new[] { "send", "AppManager", "OnClickUpdate" })));
        Assert.False(Tracking);

        // Without forcing, Cancel is offered and clicking it lets startup go on to tracking.
        Restart(Serve("'CanUse': true, 'Version': 1.5, 'ForcedToUpdate': false"));
        Assert.True(Find("UpdateCancel").activeSelf);
        Assert.False(Tracking);
        Program.Command(new[] { "send", "AppManager", "OnClickCancel" });
        Player.Run(1);
        Assert.True(Tracking);
    }

    [Fact]
    public void BadAddress_OnlyLogsAndStarts()
    {
        // The empty folder has no service.json, so the request fails; startup only logs and goes
        // on.
        string log = Logged(() => Start("file://" + Directory.CreateTempSubdirectory("server").FullName + "/service.json"));

        Assert.Contains("Link Servis Error...Jump...", log);
        Assert.DoesNotContain(new[] { "LinkTip", "NetErrorTip", "CanUseTip", "UpdateTip" }, tip => Find(tip).activeSelf);
        Assert.True(Tracking);
    }

    [Fact]
    public void CachedItems_AreReadFromDiskNotDownloadedAgain()
    {
        string url = Serve();
        Start(url);
        // Everything but the .json and .dat files is deleted, so the restart can only get items
        // from the cache.
        foreach (string file in Directory.GetFiles(server).Where(f => !f.EndsWith(".json") && !f.EndsWith(".dat")))
        {
            File.Delete(file);
        }

        Restart(url);
        Player.Run(1);
        Assert.NotNull(Find<Renderer>("TEXTURE").material.mainTexture);
        Assert.True(Find<AudioSource>("AUDIO").playing);
        Assert.Equal(VideoPlayerHelper.MediaState.READY, Find<VideoPlaybackBehaviour>("VIDEO").CurrentState);
        Assert.True(Has("Robot(Clone)"));
        Assert.True(TapSpawnsTouchEffect());
    }

    [Fact]
    public void FailedItems_StillLetTheTargetBeSetUp()
    {
        // Two entries point at files that don't exist; only the TOUCH entry can load.
        Start(Serve(Service, "{'Type': 'TEXTURE', 'Url': 'S/missing.png'}, {'Type': 'MODEL', 'Url': 'S/missing.bundle', 'InsideVideo': 'S/inside.mp4'}, {'Type': 'TOUCH', 'Url': 'S/Sparkle.bundle'}"));
        Player.Run(1);

        Assert.Null(Find<Renderer>("TEXTURE").material.mainTexture);
        Assert.False(File.Exists(Cache + "Image/missing.png"));
        // The failed texture keeps no eLoadData on its object, and the MODEL object is gone too.
        Assert.Null(Find<eLoadData>("TEXTURE"));
        Assert.False(Has("MODEL"));
        Assert.False(Find("LinkTip").activeSelf);
        Assert.True(TapSpawnsTouchEffect());
    }

    [Fact]
    public void FailedDataSet_StillStartsRecognition()
    {
        string url = Serve();
        // Without Targets.dat the data set load fails, yet recognition starts.
        File.Delete(server + "Targets.dat");
        Start(url);

        Assert.False(Find("LinkTip").activeSelf);
        Assert.True(Tracking);
    }

    [Fact]
    public void Model_WaitsForItsInsideVideo_AFailedOneIsLeftOut()
    {
        const string model = "{'Type': 'MODEL', 'Url': 'S/Robot.bundle', 'InsideVideo': 'S/inside.mp4'}, {'Type': 'TOUCH', 'Url': 'S/Sparkle.bundle'}";
        // With the inside video missing the model still spawns and the TOUCH item still works.
        Start(Serve(Service, model.Replace("inside", "missing")));
        Player.Run(1);
        Assert.True(Has("Robot(Clone)"));
        Assert.False(Has("MODEL"));
        Assert.False(Find("LinkTip").activeSelf);
        Assert.True(TapSpawnsTouchEffect());

        Player.Reset();
        Player.Load(() => AppScene.Build(Serve(Service, model)));
        Player.Run(2);
        // With the video present it is attached to the model clone and played from the cached
        // DATA/Video copy.
        VideoPlaybackBehaviour video = Find<VideoPlaybackBehaviour>("Robot(Clone)");
        Assert.True(video.enabled);
        Assert.EndsWith("DATA/Video/inside.mp4", video.m_path);
        Assert.Equal(VideoPlayerHelper.MediaState.READY, video.CurrentState);
        Assert.False(Has("MODEL"));
        Assert.True(TapSpawnsTouchEffect());
    }
}
