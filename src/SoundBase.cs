/*
 * Plays one-shot effect clips through the AudioSource on the same object, via the Instance set in
 * Awake. With sound off, PlaySound does nothing, and the mute follows the setting only when
 * CheckSoundSwitch runs.
 */
using UnityEngine;

/// <summary>
/// 音效, 需要同一物体上的 AudioSource.
/// </summary>
public class SoundBase : MonoBehaviour
{
    public static SoundBase Instance;

    public AudioClip common, right, error, congratulate;

    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
        CheckSoundSwitch();
    }

    public void PlaySound(AudioClip clip)
    {
        if (!UserData.GetSound()) return;

        audioSource.clip = clip;
        audioSource.Play();
    }

    /// <summary>
    /// 音效开关改变后立即生效
    /// </summary>
    public void CheckSoundSwitch()
    {
        audioSource.mute = !UserData.GetSound();
    }
}
