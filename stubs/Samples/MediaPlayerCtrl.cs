// Stand-in for MediaPlayerCtrl, a third-party movie-texture plugin (not its code): a player whose
// state the host sets with Play and Pause, and the texture it decodes into.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        READY,
        END,
        PLAYING,
        PAUSED,
        STOPPED,
        ERROR
    }

    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.READY;
    Texture2D frame;

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return state;
    }

    public Texture2D GetVideoTexture()
    {
        return frame;
    }

    public void Play()
    {
        state = MEDIAPLAYER_STATE.PLAYING;
        frame = frame ?? new Texture2D(16, 16, TextureFormat.RGB24, false);
    }

    public void Pause()
    {
        state = MEDIAPLAYER_STATE.PAUSED;
    }
}
