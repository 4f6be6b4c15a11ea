/*
 * Controls the VideoPlaybackBehaviour on the same object: Play, Pause and Stop act on its player
 * according to the current media state, and Play and Stop also show or hide the object's renderers
 * and colliders. mIsPlaying, set by Play and cleared by Stop and Start, lets Update restart a
 * finished video from 0 when needLoop is on.
 */
using UnityEngine;

public class eVideoPlayer : MonoBehaviour {
	
    internal VideoPlaybackBehaviour video;
    public bool needLoop;
    private bool mIsPlaying = false;
	// Use this for initialization
	void Start () {
        video = GetComponent<VideoPlaybackBehaviour>();
        mIsPlaying = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (needLoop && video != null && mIsPlaying && video.VideoPlayer.GetStatus() == VideoPlayerHelper.MediaState.REACHED_END)
        {
            video.VideoPlayer.Play(false, 0);
        }
	}

    /// <summary>
    /// video is only found in Start or Play, so a call before either does nothing.
    /// </summary>
    public void InitVideoPlayer(string p)
    {
         
        if (video != null)
        {
            video.enabled = true;
            video.m_path = p;
        }
    }

    public float GetCurrentPosition()
    {
        if (video != null)
        {
            return video.VideoPlayer.GetCurrentPosition();
        }
        return 0;
    }

    public void Play()
    {

        if (video == null)
        {
            video = GetComponent<VideoPlaybackBehaviour>();
        }

        if (video != null)
        {
            RendererObject(this.gameObject, true);

            if (video.VideoPlayer.IsPlayableOnTexture())
            {
                VideoPlayerHelper.MediaState currentStatus = video.VideoPlayer.GetStatus();

                // Paused, ready or stopped videos resume from their current position; a finished
                // one starts over at 0; one already playing is left alone.
                if (currentStatus == VideoPlayerHelper.MediaState.PAUSED || currentStatus == VideoPlayerHelper.MediaState.READY || currentStatus == VideoPlayerHelper.MediaState.STOPPED)
                {
                    video.VideoPlayer.Play(false, video.VideoPlayer.GetCurrentPosition());
                }
                else if (currentStatus == VideoPlayerHelper.MediaState.REACHED_END)
                {
                    video.VideoPlayer.Play(false, 0);
                }
                else if (currentStatus == VideoPlayerHelper.MediaState.PLAYING)
                {   
                }
            }
            else
            {
                // Not yet playable on the texture: the busy icon is shown and playback is
                // requested from 0.
                video.ShowBusyIcon();
                video.VideoPlayer.Play(false, 0);
            }

        }
       // Set even when no VideoPlaybackBehaviour was found.
       mIsPlaying = true;
    }

    public void Pause()
    {
        
        if (video != null && video.VideoPlayer.IsPlayableOnTexture())
        {
            VideoPlayerHelper.MediaState currentStatus = video.VideoPlayer.GetStatus();
            if (currentStatus == VideoPlayerHelper.MediaState.PLAYING)
            {
                video.VideoPlayer.Pause();
            }
            
        }
    }

    public void Stop()
    {
        
        mIsPlaying = false;
        if (video != null && video.VideoPlayer.IsPlayableOnTexture())
        {
            VideoPlayerHelper.MediaState currentStatus = video.VideoPlayer.GetStatus();
            if (currentStatus == VideoPlayerHelper.MediaState.PLAYING || currentStatus == VideoPlayerHelper.MediaState.REACHED_END)
            {
                // Stop pauses instead of stopping, so the position is kept and the next Play
                // resumes through the PAUSED branch.
                video.VideoPlayer.Pause();
            }
            
        }
        RendererObject(this.gameObject, false);
    }


    /// <summary>
    /// Includes inactive children; colliders follow renderers so a hidden video cannot be touched.
    /// </summary>
    void RendererObject(GameObject r, bool e)
    {
        Renderer[] rs = r.GetComponentsInChildren<Renderer>(true);
        Collider[] cs = r.GetComponentsInChildren<Collider>(true);
        foreach (Renderer t in rs)
        {
            t.enabled = e;
        }
        foreach (Collider t in cs)
        {
            t.enabled = e;
        }
    }
}
