/*
 * Persistent singleton music player. Awake keeps the first instance across scene loads and
 * destroys any later copies, and Start plays musics[0]. PlaySong cancels any fade, restores full
 * volume and plays the new clip. FadeOutMusic restarts the fade coroutine, and PlayGunShot plays a
 * one-shot sound.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

    private static SoundManager instance = null;
    public static SoundManager Instance
    {
        get 
        {
            return instance;
        }
    }

    public AudioClip[] musics;
    public AudioClip gunShot;

    AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();

        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            // Returning skips DontDestroyOnLoad for the copy being destroyed.
            return;
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        source.clip = musics[0];
        source.Play();
    }

    public void PlaySong(AudioClip song)
    {
        // StopCoroutine by name only stops coroutines started by name, which is how FadeOutMusic
        // starts FadeMusic.
        StopCoroutine("FadeMusic");
        source.Stop();
        source.volume = 1f;

        source.clip = song;
        source.Play();
    }

    public void PlayGunShot()
    {
        source.clip = null;
        source.PlayOneShot(gunShot);
    }

    public void FadeOutMusic()
    {
        StopCoroutine("FadeMusic");
        StartCoroutine("FadeMusic");
    }

    IEnumerator FadeMusic()
    {
        while (source.volume > 0.1f)
        {
            // At 60 frames per second each step keeps about 97% of the volume, so going from 1 to
            // 0.1 takes about 68 frames, roughly 1.1 seconds.
            source.volume = Mathf.Lerp(source.volume, 0f, Time.deltaTime * 2f);
            yield return 0f;
        }

        // The loop stops once volume reaches 0.1, so this sets it to full silence.
        source.volume = 0;
    }
}
