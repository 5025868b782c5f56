/*
 * Plays a list of AudioSources one after another with crossfades. Start mutes every source, starts
 * the first or a random one at maxVolume and launches multimediaTimer. That coroutine counts
 * songDuration down in real time. When less than fadeDuration remains, it restarts the current
 * source or moves to the next one, then steps the volumes by fadeSpeed each tick until the new
 * source reaches maxVolume. Each advance clears loopSong, and the end of the fade restores it from
 * loopSongShadowReload.
 */
using UnityEngine;
using System.Collections;


public class MusicPlayer : MonoBehaviour
{

    public AudioSource[] _audioSources;
    public bool playRandomAtStart = false;
    public bool loopSong = false;

    [Range(0.0f, 1.0f)]
    [SerializeField]
    public float maxVolume = 1.0f;
    private bool loopSongShadowReload = false;

    private int nrOfSources;
    private AudioSource lastSource;
    private AudioSource actualSource;
    private int actualIndex;
    public float songDuration;
    private bool isFading;

    [Range(0.0f, 5.0f)]
    [SerializeField]
    private float fadeDuration;
    private float fadeSpeed;
    public bool workWithoutTimescale;

    // Use this for initialization
    void Start()
    {

        nrOfSources = _audioSources.Length;

        if (_audioSources != null)
        {
            foreach (AudioSource a in _audioSources)
                a.volume = 0.0f;
        }
        else
        {
            Debug.LogError("At least one audiosource have to be configured.");
        }
        loopSongShadowReload = loopSong;
        // Volumes change by fadeSpeed per tick, so with the 0.1 s wait a fade from 0 to 1 takes
        // about fadeDuration seconds; for example, fadeDuration 2 gives 0.05 per tick over 20
        // ticks.
        fadeSpeed = 0.1f / fadeDuration;

        if (playRandomAtStart == true)
        {
            // The int overload of Random.Range excludes its upper bound, so the index is always a
            // valid source.
            int rndStart = UnityEngine.Random.Range(0, nrOfSources);
            actualIndex = rndStart;
        }
        else
        {
            actualIndex = 0;
        }

        actualSource = lastSource = _audioSources[actualIndex];
        actualSource.volume = maxVolume;

        songDuration = actualSource.clip.length;

        StartCoroutine(multimediaTimer());
        actualSource.Play();

        if (loopSong)
        {
            actualSource.loop = true;
        }
    }

    IEnumerator multimediaTimer()
    {

        float now = Time.realtimeSinceStartup;
        float last = now;
        while (true)
        {
            now = Time.realtimeSinceStartup;
            // Elapsed time comes from realtimeSinceStartup rather than scaled time, so the
            // countdown follows real playback; workWithoutTimescale only changes how the loop
            // waits between ticks.
            songDuration -= (now - last);

                if (songDuration < fadeDuration)
                {
                    nextListedSong();
                    if (songDuration <= fadeDuration)
                    {
                        Debug.LogWarning("An audioclip  is shorter than the fading time, this can cause strange sound behavior.");
                    }
                }

            if (isFading)
            {
                // On a replay, or a next song with a single source, lastSource and actualSource are
                // the same source, so only the fade-in is applied.
                if (lastSource != actualSource)
                    lastSource.volume -= fadeSpeed;

                actualSource.volume += fadeSpeed;
                // The fade stops one step short of maxVolume and then snaps to it, so the final
                // volume is exact.
                if (actualSource.volume >= (maxVolume - fadeSpeed))
                {
                    if (loopSong == false)
                    {
                        // The outgoing source is silenced and stopped only once the incoming one
                        // is fully up; resetting loopSong restores the inspector setting that
                        // nextSong cleared.
                        if (lastSource != actualSource)
                        {
                            lastSource.volume = 0.0f;
                            lastSource.Stop();
                        }
                        loopSong = loopSongShadowReload; //set back to start value
                    }
                    actualSource.volume = maxVolume;
                    fadeSpeed = 0.1f / fadeDuration;
                    isFading = false;
                }

            }

            last = now;
            if (workWithoutTimescale == true)
                yield return null;
            else
                yield return new WaitForSeconds(0.1f);
        }
    }


    public void nextSong()
    {
        if (this.enabled)
        {
            
            // The outgoing source stops looping so it ends while fading out; the incoming one
            // loops so it cannot fall silent before the timer switches again.
            actualSource.loop = false; // old so stop loop
            //next still the old but has to stop later == last
            lastSource = actualSource;

            actualIndex++;
            if (actualIndex >= nrOfSources)
                actualIndex = 0;

            actualSource = _audioSources[actualIndex];
           
            actualSource.volume = 0.0f;
            actualSource.Play();

            actualSource.loop = true; //new song plays looped

            isFading = true;
            songDuration = actualSource.clip.length;

            loopSong = false;
        }
    }

    //plays the source again
    private void replaySong()
    {
        // actualIndex is unchanged, so lastSource and actualSource end up as the same source, and
        // the fade only raises its volume from 0 after the restart.
        lastSource = actualSource;
        actualSource = _audioSources[actualIndex];
        
        actualSource.volume = 0.0f;
        actualSource.Play();

        isFading = true;

        songDuration = actualSource.clip.length;
    }

    private void nextListedSong()
    {
        if (loopSong == true)
            replaySong();
        else
            nextSong();
    }



    // This function is called when the object becomes disabled and not active.
    void OnDisable()
    {
        if (_audioSources != null)
        {
            foreach (AudioSource a in _audioSources)
            {
                a.Stop();
            }
        }
        //must be set active at awake else start will not run

        StopAllCoroutines();
    }
    // This function is called when the object becomes enabled and active.
    void OnEnable()
    {
        if (actualSource != null)
        {
            // Resumes after OnDisable stopped all sources and coroutines: the current source
            // restarts from its beginning with a full duration. Before Start has run, actualSource
            // is null and nothing happens.
            songDuration = actualSource.clip.length;

            actualSource.Play(); 
            StartCoroutine(multimediaTimer());
        }
    }

}
