/*
 * Plays the AudioSource's own clip, or a one-shot of clips[id], where id must index clips.
 */
using UnityEngine;

public class PlaySoundAnimEvent : MonoBehaviour
{
    public AudioClip[] clips;

    AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound()
    {
        audioSource.Play();
    }

    public void PlaySoundFromArray(int id)
    {
        audioSource.PlayOneShot(clips[id]);
    }
}
