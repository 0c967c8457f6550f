/*
 * Holds the shared audio sources, mixer and win and lost clips behind a static instance set in
 * Awake; PlaySound plays a clip one-shot on SFX.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource SFX;
    public AudioSource Music;

    [Space]
    public AudioMixer mainMixer;

    [Header("Sounds")]
    public AudioClip win;
    public AudioClip lost;

    private void Awake()
    {
        instance = this;
    }

    public void PlaySound(AudioClip sound)
    {
        SFX.PlayOneShot(sound);
    }
}
