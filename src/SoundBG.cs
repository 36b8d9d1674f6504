/*
 * Plays one looping background clip at a time through the AudioSource on the same object, reached
 * via the Instance set in Awake; the user's music setting decides whether it sounds.
 */
using UnityEngine;

/// <summary>
/// 背景音乐, 需要同一物体上的 AudioSource.
/// </summary>
public class SoundBG : MonoBehaviour
{
    public static SoundBG Instance;

    public AudioClip bgMain, bgGame;

    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
        audioSource.loop = true;
    }

    /// <summary>
    /// 切换音乐, 音乐关闭时只记下不播放
    /// </summary>
    public void PlaySound(AudioClip clip)
    {
        // Passing the clip that is already set keeps it playing from where it is instead of
        // restarting it.
        if (audioSource.clip != clip)
        {
            audioSource.Stop();
            audioSource.clip = clip;
        }
        CheckMusicSwitch();
    }

    /// <summary>
    /// 音乐开关改变后立即停止或继续
    /// </summary>
    public void CheckMusicSwitch()
    {
        if (!UserData.GetMusic())
        {
            audioSource.Stop();
        }
        else if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }
}
