/*
 * Ties Vuforia tracking to the visibility of the target's content and to video playback. Start
 * registers the handler and hides everything, so content appears only once the target is detected.
 * The detected, tracked and extended-tracked statuses count as found, and any other status counts
 * as lost. On found, every child renderer and collider is turned on and an auto-play video is
 * resumed. On lost, they are turned off and a timer starts, and Update pauses the video once more
 * than two seconds have passed.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES

    private TrackableBehaviour mTrackableBehaviour;
    /// <summary>
    /// Becomes true on the first detection and is never cleared, so the pause timer runs only after
    /// something has been found at least once.
    /// </summary>
    bool mHasBeenFound = false;
    bool mLostTracking = false;
    /// <summary>
    /// Seconds since the last loss. OnTrackingLost resets it to zero.
    /// </summary>
    float mSecondsSinceLost = 0f;

    #endregion // PRIVATE_MEMBER_VARIABLES

    #region UNTIY_MONOBEHAVIOUR_METHODS

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        // Hides the content before any tracking event arrives. This relies on a TrackableBehaviour
        // on this object, because the log line reads its name.
        OnTrackingLost();
    }

    void Update()
    {
        if (mHasBeenFound && mLostTracking)
        {
            // The check comes before the increment. The pause happens on the first frame after
            // more than two seconds, and clearing mLostTracking makes it happen only once per
            // loss.
            if (mSecondsSinceLost > 2)
            {
                VideoPlaybackBehaviour vpb = GetComponentInChildren<VideoPlaybackBehaviour>();
                if (vpb != null && vpb.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
                {
                    vpb.VideoPlayer.Pause();
                }

                mLostTracking = false;
            }

            mSecondsSinceLost += Time.deltaTime;
        }
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS

    #region PUBLIC_METHODS

    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS

    #region PRIVATE_METHODS

    private void OnTrackingFound()
    {
        // Includes this object itself and active children. Inactive children are left out.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        Collider[] colliderComponents = GetComponentsInChildren<Collider>();

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

        VideoPlaybackBehaviour vpb = GetComponentInChildren<VideoPlaybackBehaviour>();
        if (vpb)
        {
            if (vpb.AutoPlay && vpb.VideoPlayer.IsPlayableOnTexture())
            {
                VideoPlayerHelper.MediaState state = vpb.VideoPlayer.GetStatus();
                // A paused, ready or stopped video resumes from its current position. A video that
                // reached the end starts again from zero.
                if (state == VideoPlayerHelper.MediaState.PAUSED ||
                    state == VideoPlayerHelper.MediaState.READY ||
                    state == VideoPlayerHelper.MediaState.STOPPED)
                {
                    // Other playing videos are paused first, so only this one plays.
                    PauseOtherVideos(vpb);
                    vpb.VideoPlayer.Play(false, vpb.VideoPlayer.GetCurrentPosition());
                }
                else if (state == VideoPlayerHelper.MediaState.REACHED_END)
                {
                    PauseOtherVideos(vpb);
                    vpb.VideoPlayer.Play(false, 0.0f);
                }
            }
        }

        mHasBeenFound = true;
        // Clearing this cancels a pending pause, so a target found again within two seconds keeps
        // its video running.
        mLostTracking = false;
    }


    private void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        Collider[] colliderComponents = GetComponentsInChildren<Collider>();

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");

        mLostTracking = true;
        mSecondsSinceLost = 0;
    }


    void PauseOtherVideos(VideoPlaybackBehaviour currentVideo)
    {
        // The non-generic lookup returns plain Objects, which is why each one is cast.
        var vbp = FindObjectsOfType(typeof(VideoPlaybackBehaviour));
        foreach (var i in vbp)
        {
            var v = (VideoPlaybackBehaviour)i;
            if (v != currentVideo && v.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
            {
                v.VideoPlayer.Pause();
            }
        }
    }
    #endregion // PRIVATE_METHODS
}
