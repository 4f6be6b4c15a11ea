// Stand-in for the Vuforia video-playback sample scripts (not their code). A video is READY once its
// file exists; its position runs with time and it reaches its end at its length (scene data).
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class VideoPlayerHelper
{
    public enum MediaState
    {
        REACHED_END,
        PAUSED,
        STOPPED,
        PLAYING,
        READY,
        NOT_READY,
        ERROR
    }

    readonly VideoPlaybackBehaviour owner;
    internal bool playing;
    internal bool paused;
    internal bool fullscreen;
    float from;
    float since;

    internal VideoPlayerHelper(VideoPlaybackBehaviour owner)
    {
        this.owner = owner;
    }

    bool Loaded()
    {
        string path = owner.m_path ?? string.Empty;
        if (path.StartsWith("file://"))
        {
            path = "/" + path.Substring("file://".Length).TrimStart('/');
        }
        return path.Length > 0 && File.Exists(path);
    }

    public bool Play(bool fullScreen, float seekPosition)
    {
        fullscreen = fullScreen;
        playing = true;
        paused = false;
        SeekTo(seekPosition);
        return true;
    }

    public bool Pause()
    {
        // A video at its end stays there (REACHED_END): there is nothing to pause.
        if (GetStatus() == MediaState.REACHED_END)
        {
            return true;
        }
        from = GetCurrentPosition();
        since = Time.time;
        paused = playing;
        playing = false;
        return true;
    }

    public bool SeekTo(float position)
    {
        from = position;
        since = Time.time;
        return true;
    }

    public MediaState GetStatus()
    {
        if (!Loaded())
        {
            return MediaState.NOT_READY;
        }
        if (playing)
        {
            return GetCurrentPosition() >= owner.length ? MediaState.REACHED_END : MediaState.PLAYING;
        }
        return paused ? MediaState.PAUSED : MediaState.READY;
    }

    public float GetCurrentPosition()
    {
        return Mathf.Clamp(from + (playing ? Time.time - since : 0f), 0f, owner.length);
    }

    public bool IsPlayableOnTexture()
    {
        return Loaded();
    }

    public bool IsPlayableFullscreen()
    {
        return Loaded();
    }
}

public class VideoPlaybackBehaviour : MonoBehaviour
{
    public string m_path;
    public bool m_autoPlay;
    public float length = 10f;
    internal bool busy;
    VideoPlayerHelper player;

    public bool AutoPlay
    {
        get { return m_autoPlay; }
    }

    public VideoPlayerHelper VideoPlayer
    {
        get { return player ?? (player = new VideoPlayerHelper(this)); }
    }

    public VideoPlayerHelper.MediaState CurrentState
    {
        get { return VideoPlayer.GetStatus(); }
    }

    public void ShowBusyIcon()
    {
        busy = true;
    }
}

public class PlayVideo : MonoBehaviour
{
    public bool playFullscreen;

    public static IEnumerator PlayFullscreenVideoAtEndOfFrame(VideoPlaybackBehaviour video)
    {
        yield return new WaitForEndOfFrame();
        video.VideoPlayer.Play(true, video.VideoPlayer.GetCurrentPosition());
    }
}

// The options menu: the selectables under this object, labelled by their Text.
public class MenuOptions : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    public T FindUISelectableWithText<T>(string text) where T : Selectable
    {
        foreach (T selectable in GetComponentsInChildren<T>(true))
        {
            foreach (Text label in selectable.GetComponentsInChildren<Text>(true))
            {
                if (label.text == text)
                {
                    return selectable;
                }
            }
        }
        return null;
    }

    public void CloseMenu()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
