/*
 * Shows and plays a child video only while playback is wanted, and hides its renderers and
 * colliders otherwise. Awake shows or hides the object and sets autoplay from the app manager's
 * exhibition flag; in exhibition mode Start then plays after one second. PlayVideo and PuaseVideo
 * set isPlaying. Update reads that flag and restarts the player whenever it pauses, stops or
 * reaches the end, so playback loops.
 */
using UnityEngine;
using System.Collections;

public class MainVideo : MonoBehaviour
{
	private eAppManager appManager;
	private VideoPlaybackBehaviour video;
	private bool isPlaying=false;

	void Awake()
	{
		appManager = (eAppManager)FindObjectOfType (typeof(eAppManager));
		video = GetComponentInChildren<VideoPlaybackBehaviour> ();

		if (appManager != null) {
			bool exhibition = appManager.IsExhibition;
			// If no eAppManager is found, renderers and colliders keep their scene state.
			RendererObject (exhibition);
			video.m_autoPlay = exhibition;
		}
	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (StartPlay ());
	}

	IEnumerator StartPlay()
	{
		yield return new WaitForSeconds (1.0f);

		if (appManager != null) {
			if (appManager.IsExhibition) {
				PlayVideo();
			}
		}
	}

	void Update()
	{
		if (video == null) {
			video = GetComponentInChildren<VideoPlaybackBehaviour> ();
		}

		if (video != null &&isPlaying) {
			// when video looping function called, the playback must back to the beginning and play
						VideoPlayerHelper.MediaState state = video.VideoPlayer.GetStatus ();
						if(state == VideoPlayerHelper.MediaState.PAUSED || state == VideoPlayerHelper.MediaState.READY ||  state == VideoPlayerHelper.MediaState.STOPPED)		
						{
								video.VideoPlayer.Play (false, video.VideoPlayer.GetCurrentPosition ());
						}else if ( state == VideoPlayerHelper.MediaState.REACHED_END )
						{
								video.VideoPlayer.Play (false, 0.0f);
						}
		}
	}

	public void PlayVideo()
	{
		isPlaying = true;

		if (video == null) {
			video = GetComponentInChildren<VideoPlaybackBehaviour> ();
		}

		if (video != null) {
			RendererObject(true);
			if (video.VideoPlayer.IsPlayableOnTexture ()) {			
						VideoPlayerHelper.MediaState state = video.VideoPlayer.GetStatus ();
						if(state == VideoPlayerHelper.MediaState.PAUSED || state == VideoPlayerHelper.MediaState.READY ||  state == VideoPlayerHelper.MediaState.STOPPED)		
						{
								video.VideoPlayer.Play (false, video.VideoPlayer.GetCurrentPosition ());
						}else if ( state == VideoPlayerHelper.MediaState.REACHED_END )
						{
								video.VideoPlayer.Play (false, 0.0f);
						}
			}else {
				video.ShowBusyIcon();
				video.VideoPlayer.Play (false, 0.0f);
			}
		}
	}

	public void PuaseVideo()
	{
		isPlaying = false;

		if (video == null) {
			video = GetComponentInChildren<VideoPlaybackBehaviour> ();
		}

		if (video != null) {
			RendererObject(false);
			if (video.VideoPlayer.IsPlayableOnTexture ()) {
								VideoPlayerHelper.MediaState state = video.VideoPlayer.GetStatus ();
						// Only a playing video is paused; other states are left alone, and
						// isPlaying being false already keeps Update from restarting it.
						if (state == VideoPlayerHelper.MediaState.PLAYING) {				
										video.VideoPlayer.Pause ();
								}
			}
		}
	}

	void RendererObject(bool e)
	{
		// Passing true includes inactive children, so their components are switched too.
		Renderer[] renderers = GetComponentsInChildren<Renderer> (true);
		Collider[] colliders = GetComponentsInChildren<Collider> (true);

		foreach (Renderer i in renderers) {
			i.enabled = e;
		}

		foreach (Collider c in colliders) {
			c.enabled = e;
		}
	}
}
