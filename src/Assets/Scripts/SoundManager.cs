/*
 * Singleton that starts the main theme at full volume and supplies fade coroutines, used both to
 * crossfade the two themes and by GameEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    public AudioSource mainTheme;
    public AudioSource decadenceTheme;

    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        mainTheme.volume = 1;
        decadenceTheme.volume = 0;
        mainTheme.Play();

    }

    public void SwitchToDecadenceTheme()
    {
        StartCoroutine(StartClip(decadenceTheme, 1));
        StartCoroutine(StopClip(mainTheme));
    }

    public void SwitchToMainTheme()
    {
        StartCoroutine(StartClip(mainTheme, 1));
        StartCoroutine(StopClip(decadenceTheme));
    }

    /// <summary>
    /// Lowers the volume by 0.03 every 0.1 s, so a fade from 1 takes about 3.4 s, then stops
    /// playback.
    /// </summary>
    public IEnumerator StopClip(AudioSource audioSource)
    {
        while (audioSource.volume > 0)
        {
            audioSource.volume -= 0.03f;

            yield return new WaitForSeconds(0.1f);
        }

        audioSource.Stop();
    }

    /// <summary>
    /// Starts playback, then raises the volume by 0.02 every 0.1 s up to the target, taking 0 to
    /// 0.4 in about 2 s; a source already at or above the target just plays.
    /// </summary>
    public IEnumerator StartClip(AudioSource audioSource, float volume)
    {
        audioSource.Play();
        while (audioSource.volume < volume)
        {

            audioSource.volume += 0.02f;

            yield return new WaitForSeconds(0.1f);
        }
    }

    void Update()
    {
    }
}
