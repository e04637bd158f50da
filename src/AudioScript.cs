/*
 * Plays an intro clip once, then switches the same AudioSource to a looping clip when the intro
 * finishes.
 */
using UnityEngine;

public class AudioScript : MonoBehaviour {

    AudioSource audioSource;

    public AudioClip audioClipIntro;
    public AudioClip audioClipLoop;

    bool playingLoop;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = audioClipIntro;
        audioSource.Play();
        audioSource.loop = false;

        playingLoop = false;
    }

    // Update is called once per frame
    void Update()
    {
        // playingLoop makes this branch run once, and after that the looping source keeps
        // isPlaying true.
        if( ( !playingLoop ) && ( !audioSource.isPlaying ) )
        {
            audioSource.clip = audioClipLoop;
            audioSource.loop = true;

            playingLoop = true;

            audioSource.Play();
        }
    }
}
