/*
 * Base for timed sound events: fades this object's AudioSource in through SoundManager, then fades
 * it out after time seconds.
 */
using UnityEngine;

public class GameEvent : MonoBehaviour
{
    public float duration;

    public void PlayAudioSource(float volume, float time)
    {
        StartCoroutine(SoundManager.instance.StartClip(GetComponent<AudioSource>(), volume));
        Invoke("StopAudioSource", time);
    }

    void StopAudioSource()
    {
        StartCoroutine(SoundManager.instance.StopClip(GetComponent<AudioSource>()));
    }
}
