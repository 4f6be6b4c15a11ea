/*
 * Shows a MediaPlayerCtrl's video texture on this object's mesh while the source is playing or
 * paused.
 */
using UnityEngine;

public class VideoCopyTexture : MonoBehaviour
{
    public MediaPlayerCtrl m_srcVideo;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (m_srcVideo != null)
        {
            if (m_srcVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED
                || m_srcVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                // The texture is assigned only when it differs, so the material isn't reassigned
                // every frame.
                if (m_srcVideo.GetVideoTexture() != null && transform.GetComponent<MeshRenderer>().material.mainTexture != m_srcVideo.GetVideoTexture())
                {
                    transform.GetComponent<MeshRenderer>().material.mainTexture = m_srcVideo.GetVideoTexture();
                }
            }
        }

    }
}
