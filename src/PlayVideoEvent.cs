/*
 * Starts a video once: activates the video object, hides each object in eUiManager.marks, and a
 * second later calls eVideoPlayer.Play on that object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;

public class PlayVideoEvent : MonoBehaviour
{
    public VideoPlaybackBehaviour videoPlayer;
    public bool triggered;

    public void VideoPlayer()
    {
        if (!triggered)
        {
            triggered = true;

            videoPlayer.gameObject.SetActive(true);
            StartCoroutine(WaitToLoadThanPlay());
            eUiManager uimanager = FindObjectOfType<eUiManager>();
            foreach (GameObject GO in uimanager.marks)
            {
                GO.SetActive(false);
            }
        }
    }

    IEnumerator WaitToLoadThanPlay()
    {
        // Waiting lets the activated object's eVideoPlayer.Start run first if it has not yet,
        // since Start resets mIsPlaying and would undo what Play just set.
        yield return new WaitForSeconds(1f);
        videoPlayer.GetComponent<eVideoPlayer>().Play();
    }
}
