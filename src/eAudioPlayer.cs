/*
 * Wraps the sibling AudioSource: Start loads audioClip into it and plays at once when autoPlay is
 * set. SetClip fetches the source itself, so it works before Start. SetLoop, Play, Pause and Stop
 * use the cached source, so Start or SetClip has to have run first.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class eAudioPlayer : MonoBehaviour
{
    public AudioClip audioClip;
    public bool autoPlay;
    AudioSource source;

    void Start()
    {
        source = GetComponent<AudioSource>();

        if (audioClip != null)
        {
            source.clip = audioClip;
            if (autoPlay)
            {
                Play();
            }
        }
    }
    /// <summary> 改变Clip </summary>
    public void SetClip(AudioClip clip)
    {
        source = GetComponent<AudioSource>();
        source.clip = clip;
    }
    /// <summary> 设置循环 </summary>
    public void SetLoop(bool loop)
    {
        source.loop = loop;
    }
    /// <summary> 播放音频 </summary>
    public void Play()
    {
        if (source.clip != null)
        {
            source.Play();
        }
        else if (audioClip != null)
        {
            source.clip = audioClip;
            source.Play();
        }
    }
    /// <summary> 暂停音频 </summary>
    public void Pause()
    {
        if (source.clip != null && source.isPlaying)
        {
            source.Pause();
        }
    }
    /// <summary> 停止音频 </summary>
    public void Stop()
    {
        if (source.clip != null && source.isPlaying)
        {
            source.Stop();
        }
    }
}
