/*
 * Menu option that turns fullscreen video playback on or off. It copies the Fullscreen toggle's
 * state into PlayVideo. When the toggle is on, it picks a playing video, switches to landscape,
 * rewinds and pauses the video, shows a busy icon, and starts fullscreen playback at the end of
 * the frame. The menu closes either way.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPlaybackMenuOptions : MenuOptions
{
    PlayVideo mPlayVideo;
    protected override void Start()
    {
        base.Start();

        mPlayVideo = FindObjectOfType<PlayVideo>();
    }

    public void ToggleFullscreenMode()
    {
        var toggle = this.FindUISelectableWithText<Toggle>("Fullscreen");

        // If no toggle labelled Fullscreen is found, this counts as off.
        mPlayVideo.playFullscreen = toggle ? toggle.isOn : false;
        
        if (mPlayVideo.playFullscreen)
        {
            VideoPlaybackBehaviour vpb = PickVideo();
            if (vpb != null && vpb.VideoPlayer.IsPlayableFullscreen())
            {
                Screen.orientation = ScreenOrientation.Landscape;

                vpb.VideoPlayer.Pause();
                vpb.VideoPlayer.SeekTo(0.0f);
                vpb.ShowBusyIcon();

                StartCoroutine(PlayVideo.PlayFullscreenVideoAtEndOfFrame(vpb));
            }
        }

        CloseMenu();
    }
    /// <summary>
    /// Returns the first video found in the PLAYING state, or null if none is playing.
    /// </summary>
    VideoPlaybackBehaviour PickVideo()
    {
        VideoPlaybackBehaviour[] vpbs = FindObjectsOfType<VideoPlaybackBehaviour>();

        foreach (VideoPlaybackBehaviour vpb in vpbs)
        {
            if (vpb.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
                return vpb;
        }

        return null;
    }


}
