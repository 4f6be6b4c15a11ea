/*
 * Exercises the action player and the media players. Acts and EveryMode build ActionList and
 * Action data by hand, and eTargetPlayer.Play or eAnimationEvent runs it. The tests check timing,
 * visibility, Instantiate copies and the messages a Probe records. The video tests write a small
 * file for each VideoPlaybackBehaviour and step its six-second clip with Player.Run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ACTIONDATA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static ACTIONDATA.EnabledMod;
using static ACTIONDATA.PlayMode;
using static VideoPlayerHelper.MediaState;

// Receives the messages that actions send.
public class Probe : MonoBehaviour
{
    /// <summary>
    /// Records each message in arrival order. "none" marks the call with no argument, so the list
    /// shows which overload ran.
    /// </summary>
    internal List<object> got = new List<object>();
    void Take() { got.Add("none"); }
    void Take(object v) { got.Add(v); }
}

public class PlayerTests : AppTest
{
    /// <summary>
    /// A renderer for visibility checks and a collider so taps can hit the cube.
    /// </summary>
    static GameObject Cube(string name)
    {
        var g = new GameObject(name);
        g.AddComponent<MeshRenderer>();
        g.AddComponent<BoxCollider>();
        return g;
    }

    static ActionList Acts(float length, PlayMode mode, params (float, EnabledMod, GameObject)[] acts)
    {
        // Each tuple becomes one action at its time that applies one enabled mode to one object.
        var list = new ActionList { length = length, playMode = mode };
        foreach (var (time, m, o) in acts)
        {
            list.action.Add(new Action { time = time, objectEnabled = { new ObjectEnabled { enabledMode = m, objects = o } } });
        }
        return list;
    }

    static int Clones(string name)
    {
        return Player.scene.Count(g => g.name == name + "(Clone)");
    }

    // A 6-second video on a file the test writes.
    static VideoPlaybackBehaviour Video(string name, Transform parent = null)
    {
        var g = Cube(name);
        g.transform.parent = parent;
        var v = g.AddComponent<VideoPlaybackBehaviour>();
        v.m_path = Path.Combine(Player.device, name + ".mp4");
        // A one-character file, so that the path exists.
        File.WriteAllText(v.m_path, "v");
        // The tests step past this six-second length.
        v.length = 6;
        return v;
    }

    static VideoPlaybackBehaviour VideoTarget(string name)
    {
        var target = new GameObject(name);
        // An image target with a tracking handler, holding an auto-playing video child.
        target.AddComponent<Vuforia.ImageTargetBehaviour>();
        target.AddComponent<TrackableEventHandler>();
        var v = Video(name + "Video", target.transform);
        v.m_autoPlay = true;
        return v;
    }

    // One action of each enabled mode on objects p0..p5, and of each message mode to p's Probe.
    static Action EveryMode(string p)
    {
        // The Model's position is where an Instantiate with no enabledPos is expected to land.
        Find("Model").transform.position = new Vector3(0, 0, 1);
        GameObject[] c = Enumerable.Range(0, 6).Select(i => Cube(p + i)).ToArray();
        // Each object starts in the state opposite to its mode's result: p0's renderer is off for
        // Renderer_ON, and p2 is inactive for Enabled_ON.
        c[2].SetActive(false);
        c[0].GetComponent<Renderer>().enabled = false;
        var at = new GameObject("At").transform;
        at.position = new Vector3(1, 2, 3);
        var probe = new GameObject(p).AddComponent<Probe>();
        // p4 is instantiated at At (1,2,3). p5 has no position given.
        EnabledMod[] modes = { Renderer_ON, Renderer_OFF, Enabled_ON, Enabled_OFF, Instantiate, Instantiate };
        var a = new Action();
        for (int i = 0; i < 6; i++)
        {
            a.objectEnabled.Add(new ObjectEnabled { enabledMode = modes[i], objects = c[i], enabledPos = i == 4 ? at : null });
        }
        // Three messages to the same Take: one with no parameter, one with boolean true, one with
        // integer 7.
        foreach (MonoMsgMod m in new[] { MonoMsgMod.No_Parameters, MonoMsgMod.Boolean, MonoMsgMod.Integer })
        {
            a.monoScript.Add(new MonoScript { gameobject = probe.gameObject, monos = new[] { probe }, method = new[] { "Take" }, monoMod = m, boolParameters = true, intParameters = 7 });
        }
        return a;
    }

    static void EveryModeDone(string p)
    {
        // The results follow the order of the modes above, and the Probe must hold "none", true
        // and 7.
        Assert.True(Shown(p + 0));
        Assert.False(Shown(p + 1));
        Assert.True(Find(p + 2).activeSelf);
        Assert.False(Find(p + 3).activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), Find(p + "4(Clone)").transform.position);
        Assert.Equal(new Vector3(0, 0, 1), Find(p + "5(Clone)").transform.position);
        Assert.Equal(new object[] { "none", true, 7 }, Find<Probe>(p).got);
    }

    [Fact]
    public void PlayTargetAndButtonsPlayActionLists()
    {
        Start();
        var player = Find<eTargetPlayer>("Model");
        // The Model's player already holds a list at index 0, so this becomes list 1. It hides the
        // Model at 0.5 s of a one-second run.
        player.actionList.Add(Acts(1, Once, (0.5f, Renderer_OFF, Find("Model"))));
        // Adding PlayTarget must not hide the Model within 0.1 s.
        Find("Model").AddComponent<PlayTarget>();
        Player.Run(0.1f);
        Assert.True(Shown("Model"));
        new GameObject("Buttons").AddComponent<TestTargePlayer>().targer = player;
        // This taps the TestTargePlayer button for list 1. After 0.6 s its 0.5 s action has run.
        Program.Command(new[] { "tap", "1000", "1776" }); // Animation_1
        Player.Run(0.6f);
        Assert.False(Shown("Model"));
        player.Play(0);
        Player.Run(0.1f);
        // Playing list 0 and then stopping does not bring the Model back.
        player.Stop();
        Assert.False(Shown("Model"));
    }

    [Fact]
    public void AnimationEventsRunTheirActionsByIndex()
    {
        Start();
        var events = Find("Model").AddComponent<eAnimationEvent>();
        // AddEvents creates event 0, so the EveryMode action becomes event 1.
        events.AddEvents();
        events.events.Add(EveryMode("E"));
        // No frame passes before the checks, so the event's actions run during the command.
        Program.Command(new[] { "send", "Model", "PlayAnimationEvents", "1" });
        EveryModeDone("E");
    }

    [Fact]
    public void AbsoluteTimesBecomeDelays()
    {
        Start();
        var cube = Cube("Cube");
        var player = Find<eTargetPlayer>("Model");
        // Absolute times 1, 3 and 4 with length 6 become the delays 1-0, 3-1, 4-3 and 6-4, which
        // gives {1, 2, 1, 2}.
        player.actionList.Add(Acts(6, Once, (1, Renderer_OFF, cube), (3, Renderer_ON, cube), (4, Instantiate, cube)));
        player.Play(1);
        Assert.Equal(new[] { 1f, 2f, 1f, 2f }, player.currentActionTime);
        // The cube is hidden at 1 s and still hidden at 2.9 s. It is shown after 3 s, and one
        // clone exists after 4 s.
        Player.Run(2.9f);
        Assert.False(Shown("Cube"));
        Player.Run(0.2f);
        Assert.True(Shown("Cube"));
        Player.Run(1);
        Assert.Equal(1, Clones("Cube"));
    }

    [Fact]
    public void LoopRepeatsAndCustomJumpsToLoopIndex()
    {
        Start();
        var cube = Cube("Cube");
        var player = Find<eTargetPlayer>("Model");
        // List 1 loops every second with a spawn at 0.5 s. List 2 hides the cube at once; being
        // Custom with loopIndex 1, it jumps to list 1 after 0.5 s.
        player.actionList.Add(Acts(1, Loop, (0.5f, Instantiate, cube)));
        player.actionList.Add(Acts(0.5f, Custom, (0, Renderer_OFF, cube)));
        player.actionList[2].loopIndex = 1;
        player.Play(1);
        // 2.7 s of list 1 spawns at 0.5, 1.5 and 2.5 s, which makes three clones.
        Player.Run(2.7f);
        Assert.Equal(3, Clones("Cube"));
        // On list 2 the cube is hidden at 0.2 s with no new clone. By 1.2 s the jump has run list
        // 1 for 0.7 s, spawning the fourth clone at its 0.5 s mark.
        player.Play(2);
        Player.Run(0.2f);
        Assert.False(Shown("Cube"));
        Assert.Equal(3, Clones("Cube"));
        Player.Run(1);
        Assert.Equal(4, Clones("Cube"));
    }

    [Fact]
    public void AnIndexOutOfRangePlaysNothing()
    {
        Start();
        var cube = Cube("Cube");
        var player = Find<eTargetPlayer>("Model");
        player.actionList.Add(Acts(1, Loop, (0.5f, Instantiate, cube)));
        player.actionList.Add(Acts(0.5f, Custom, (0, Instantiate, cube)));
        // A jump to list 9, past the end.
        player.actionList[2].loopIndex = 9;
        var events = Find("Model").AddComponent<eAnimationEvent>();
        // Event 0 is list 1's spawn action, so PlayAnimationEvents(1) asks for an event that
        // doesn't exist.
        events.events.Add(player.actionList[1].action[0]);
        // 0.7 s of list 1 gives one clone.
        player.Play(1);
        Player.Run(0.7f);
        // List 3 and event 1 are out of range. No clone appears in the next two seconds, so list
        // 1's loop no longer runs either.
        player.Play(3);
        events.PlayAnimationEvents(1);
        Player.Run(2);
        Assert.Equal(1, Clones("Cube"));
        // List 2 spawns once at 0, and its jump to 9 plays nothing, which leaves two clones.
        player.Play(2);
        Player.Run(2);
        Assert.Equal(2, Clones("Cube"));
    }

    [Fact]
    public void EachEnabledModeAndMessageModeDoesItsPart()
    {
        Start();
        // One list of length 1 holds the EveryMode action at time 0, so a single frame is enough.
        Find<eTargetPlayer>("Model").actionList.Add(new ActionList { action = { EveryMode("T") }, length = 1 });
        Find<eTargetPlayer>("Model").Play(1);
        Player.Frame();
        EveryModeDone("T");
    }

    [Fact]
    public void EditorHelpersIgnoreIndexesOutOfRange()
    {
        Start();
        var player = Find<eTargetPlayer>("Model");
        // AddAction creates list 1 next to the existing list 0. Every call with an index of 5 is
        // out of range and must change nothing.
        player.AddAction();
        player.AddTime(1);
        player.AddTime(5);
        player.AddObjectEnabled(1, 0);
        player.AddObjectEnabled(1, 5);
        player.AddMonoScript(1, 0);
        player.AddMonoScript(5, 0);
        player.RemoveObjectEnabled(1, 0, 5);
        player.RemoveMonoScript(1, 5, 0);
        player.RemoveTime(1, 5);
        player.RemoveAction(5);
        Action a = Assert.Single(player.actionList[1].action);
        Assert.Single(a.objectEnabled);
        Assert.Single(a.monoScript);

        var events = Find("Model").AddComponent<eAnimationEvent>();
        // The same holds for events: one event with one enabled entry and one message must remain.
        events.AddEvents();
        events.AddObjectEnabled(0);
        events.AddObjectEnabled(5);
        events.AddMonoScript(0);
        events.AddMonoScript(5);
        events.RemoveObjectEnabled(0, 5);
        events.RemoveMonoScript(0, 5);
        events.RemoveEvents(5);
        a = Assert.Single(events.events);
        Assert.Single(a.objectEnabled);
        Assert.Single(a.monoScript);
    }

    [Fact]
    public void VideoPlayerRestartsEndedResumesPausedLoopsAndStops()
    {
        Start();
        var video = Video("Clip");
        var player = video.gameObject.AddComponent<eVideoPlayer>();
        // Play shows the object and starts the clip.
        player.Play();
        Assert.True(Shown("Clip"));
        // Seven seconds passes the six-second end.
        Player.Run(7);
        Assert.Equal(REACHED_END, video.CurrentState);
        // Play after the end restarts from 0. After a pause at 1 s and a one-second wait, Play
        // resumes at about 1 s.
        player.Play();
        Player.Run(1);
        player.Pause();
        Player.Run(1);
        player.Play();
        Assert.Equal(PLAYING, video.CurrentState);
        Assert.Equal(1, player.GetCurrentPosition(), 1);
        // With needLoop set, 5.5 s from 1 s would pass the 6 s end, so playback wraps to under 1 s
        // and keeps going.
        player.needLoop = true;
        Player.Run(5.5f);
        Assert.Equal(PLAYING, video.CurrentState);
        Assert.True(player.GetCurrentPosition() < 1);
        // Stop hides the object and leaves the video PAUSED.
        player.Stop();
        Assert.False(Shown("Clip"));
        Assert.Equal(PAUSED, video.CurrentState);
    }

    [Fact]
    public void VideoTargetPlaysAloneAndPausesTwoSecondsAfterLost()
    {
        Start();
        var other = VideoTarget("Other");
        var video = VideoTarget("Target");
        // Both videos auto-play but stay hidden until their targets are tracked.
        Player.Frame();
        Assert.False(Shown("TargetVideo"));
        Track("Other", true);
        // Tracking Target while Other is tracked pauses Other's video.
        Track("Target", true);
        Assert.True(Shown("TargetVideo"));
        Assert.Equal(PLAYING, video.CurrentState);
        Assert.Equal(PAUSED, other.CurrentState);
        // Losing the target hides the video at once, but it keeps playing for two seconds before
        // it pauses.
        Track("Target", false);
        Assert.False(Shown("TargetVideo"));
        Player.Run(1.9f);
        Assert.Equal(PLAYING, video.CurrentState);
        Player.Run(0.2f);
        Assert.Equal(PAUSED, video.CurrentState);
    }

    [Fact]
    public void MainVideoPlaysAndLoopsOnlyInExhibitionMode()
    {
        Start();
        var off = Video("Off", new GameObject("MainOff").transform);
        Find("MainOff").AddComponent<MainVideo>();
        // Outside exhibition mode the main video stays hidden and READY.
        Assert.False(Shown("Off"));
        Player.Run(1.1f);
        Assert.Equal(READY, off.CurrentState);
        // In exhibition mode it shows and plays. After 7.6 s it has wrapped past the six-second
        // end.
        Find<eAppManager>("AppManager").IsExhibition = true;
        var on = Video("On", new GameObject("MainOn").transform);
        Find("MainOn").AddComponent<MainVideo>();
        Assert.True(Shown("On"));
        Player.Run(7.6f);
        Assert.Equal(PLAYING, on.CurrentState);
        Assert.True(on.VideoPlayer.GetCurrentPosition() < 1);
        // PuaseVideo pauses the video and hides it within half a second.
        Find<MainVideo>("MainOn").PuaseVideo();
        Player.Run(0.5f);
        Assert.Equal(PAUSED, on.CurrentState);
        Assert.False(Shown("On"));
    }

    [Fact]
    public void TappedVideoEventPlaysOnceUntilClosed()
    {
        Start();
        // Mark1 is one of the marks that the play tap hides and the close tap restores.
        Find<eUiManager>("AppManager").marks.Add(Find("Mark1"));
        new GameObject("Ray").AddComponent<RayEventClick>();
        var video = Video("Clip");
        video.gameObject.SetActive(false);
        video.gameObject.AddComponent<eVideoPlayer>();
        // The play button sits below the centre at (0,-1,-5) and the close button above it at
        // (0,1,-5). Taps at y 620 and 1300 are aimed at them.
        Cube("PlayButton").AddComponent<PlayVideoEvent>().videoPlayer = video;
        Find("PlayButton").transform.position = new Vector3(0, -1, -5);
        Cube("CloseButton").AddComponent<CloseVideo>().transform.position = new Vector3(0, 1, -5);
        string[] tapPlay = { "tap", "540", "620" };
        Program.Command(tapPlay);
        Assert.True(video.gameObject.activeSelf);
        Assert.False(Find("Mark1").activeSelf);
        // After the clip ends, another play tap does not replay it, so the state stays
        // REACHED_END.
        Player.Run(7.1f);
        Program.Command(tapPlay);
        Player.Run(1.1f);
        Assert.Equal(REACHED_END, video.CurrentState);
        // Closing hides the video and brings Mark1 back. The play tap then works again after its
        // one-second start.
        Program.Command(new[] { "tap", "540", "1300" });
        Assert.False(video.gameObject.activeSelf);
        Assert.True(Find("Mark1").activeSelf);
        Program.Command(tapPlay);
        Player.Run(1.1f);
        Assert.Equal(PLAYING, video.CurrentState);

        // A close within the one-second start drops the pending play.
        Program.Command(new[] { "tap", "540", "1300" });
        Program.Command(tapPlay);
        Player.Run(0.5f);
        Program.Command(new[] { "tap", "540", "1300" });
        Player.Run(2);
        Assert.NotEqual(PLAYING, video.CurrentState);
    }

    [Fact]
    public void FullscreenToggleReplaysFromZero()
    {
        Start();
        var video = Video("Clip");
        new GameObject("Play").AddComponent<PlayVideo>();
        // An Options menu whose Toggle has a child label with the text Fullscreen.
        var menu = new GameObject("Options");
        var toggle = new GameObject("Toggle").AddComponent<Toggle>();
        toggle.transform.parent = menu.transform;
        new GameObject("Label").AddComponent<Text>().text = "Fullscreen";
        Find("Label").transform.parent = toggle.transform;
        menu.AddComponent<VideoPlaybackMenuOptions>();
        video.VideoPlayer.Play(false, 0);
        Player.Run(2);
        // The toggle is turned on after 2 s of play and ToggleFullscreenMode is sent. This must
        // switch to fullscreen and replay from near 0.
        toggle.isOn = true;
        Program.Command(new[] { "send", "Options", "ToggleFullscreenMode" });
        Player.Frame();
        Assert.True(video.VideoPlayer.fullscreen);
        Assert.True(video.VideoPlayer.GetCurrentPosition() < 0.1f);
    }

    [Fact]
    public void SeekBarFollowsTheVideoUntilTheUserSeeks()
    {
        Start();
        var video = Video("Clip");
        var bar = new GameObject("Bar").AddComponent<FullVideoCtrl>();
        bar.video = video;
        bar.slider = bar.gameObject.AddComponent<Slider>();
        // UIClick passes the user's press and release on the bar to the FullVideoCtrl.
        var click = bar.gameObject.AddComponent<UIClick>();
        click.fvc = bar;
        video.VideoPlayer.Play(false, 0);
        // After one second the slider reads about 1.
        Player.Run(1);
        Assert.Equal(1, bar.slider.value, 1);
        // While the pointer is down, the slider keeps the user's 4 instead of following playback.
        // On pointer exit the video seeks to 4.
        click.OnPointerDown(new PointerEventData());
        bar.slider.value = 4;
        Player.Run(1);
        Assert.Equal(4, bar.slider.value);
        click.OnPointerExit(new PointerEventData());
        Assert.Equal(4, video.VideoPlayer.GetCurrentPosition(), 1);
    }

    [Fact]
    public void MovieTextureShowsTwoSecondsAfterPlayingAndIsCopied()
    {
        Start();
        var movie = Cube("Movie");
        var media = movie.AddComponent<MediaPlayerCtrl>();
        movie.AddComponent<eShowVideoPlayer>();
        // Copy's material is where the movie texture is expected to be copied.
        var copy = Cube("Copy").AddComponent<VideoCopyTexture>().GetComponent<MeshRenderer>().material;
        Find<VideoCopyTexture>("Copy").m_srcVideo = media;
        // The movie stays hidden while idle and until two seconds after Play: still hidden at 1.9
        // s, shown at 2.1 s.
        Player.Run(1);
        Assert.False(Shown("Movie"));
        media.Play();
        Player.Run(1.9f);
        Assert.False(Shown("Movie"));
        Assert.Same(media.GetVideoTexture(), copy.mainTexture);
        Player.Run(0.2f);
        Assert.True(Shown("Movie"));
        // A cleared texture is put back on the next frame, even while the movie is paused.
        copy.mainTexture = null;
        media.Pause();
        Player.Frame();
        Assert.Same(media.GetVideoTexture(), copy.mainTexture);
    }

    [Fact]
    public void AudioPlayerAutoPlaysLoopsPausesAndStops()
    {
        Start();
        var audio = new GameObject("Audio").AddComponent<eAudioPlayer>();
        audio.audioClip = new AudioClip();
        // With autoPlay set, the clip starts on the first frame.
        audio.autoPlay = true;
        var source = audio.GetComponent<AudioSource>();
        Player.Frame();
        Assert.True(source.isPlaying);
        audio.SetLoop(true);
        Assert.True(source.loop);
        audio.Pause();
        Assert.False(source.isPlaying);
        // After SetClip and Play, the source plays a clip that differs from the audioClip field.
        audio.SetClip(new AudioClip());
        audio.Play();
        Assert.NotSame(audio.audioClip, source.clip);
        Assert.True(source.isPlaying);
        audio.Stop();
        Assert.False(source.isPlaying);
    }
}
