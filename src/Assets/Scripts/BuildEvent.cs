using UnityEngine;

public class BuildEvent : GameEvent
{
    public AudioClip[] audioClips;
    public AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        audioSource.clip = audioClips[0];
        // Starts silent so the fade-in raises it to 0.4.
        audioSource.volume = 0;
        PlayAudioSource(0.4f, duration);
    }

    // Update is called once per frame
    void Update()
    {
        // Removes the event once playback has stopped, after the timed fade-out.
        if (!audioSource.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
