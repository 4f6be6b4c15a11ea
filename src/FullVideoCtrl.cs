using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seek bar: the slider follows the video until the user holds it (UIClick), then seeks to it.
/// </summary>
public class FullVideoCtrl : MonoBehaviour {
    public bool onUserCtrl;
    public Slider slider;
    public VideoPlaybackBehaviour video;

    void Update() {
        if (!onUserCtrl)
        {
            slider.value = video.VideoPlayer.GetCurrentPosition();
        }
    }

    public void OnSliderChanged() {
        video.VideoPlayer.SeekTo(slider.value);
    }
}
