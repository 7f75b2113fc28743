using UnityEngine;

public class CourtesanEvent : GameEvent
{
    public AudioClip[] courtesanClips;
    public AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        // Int Random.Range excludes the upper bound, so i is a valid index; an empty array throws.
        int i = Random.Range(0, courtesanClips.Length);

        audioSource.clip = courtesanClips[i];
        // At full volume the StartClip fade loop does not run, since 1 is already above 0.4.
        audioSource.volume = 1;
        PlayAudioSource(0.4f, duration);
    }

    // Update is called once per frame
    void Update()
    {
        if(!audioSource.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
