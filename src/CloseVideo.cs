using UnityEngine;

/// <summary>
/// Undoes every PlayVideoEvent: its pending start is dropped, its video stops and hides, it may trigger again, and the marks return.
/// </summary>
public class CloseVideo : MonoBehaviour {

    public void CloseVideos() {
        PlayVideoEvent[] events = FindObjectsOfType<PlayVideoEvent>();
        foreach (PlayVideoEvent e in events)
        {
            e.StopAllCoroutines();
            e.videoPlayer.GetComponent<eVideoPlayer>().Stop();
            e.videoPlayer.gameObject.SetActive(false);
            e.triggered = false;
        }
        foreach (GameObject go in FindObjectOfType<eUiManager>().marks)
        {
            go.SetActive(true);
        }
    }
}
