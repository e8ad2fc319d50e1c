/*
 * Drives the level's music and one-shot sound cues from child objects: children 4 to 7 hold the
 * intro, normal, high and outro tracks, and children 0 to 3 hold short cues played on button
 * input. At start the intro plays and, three seconds before it ends, the character freeze is
 * lifted; other scripts read that freeze through isCharFreezen. Each frame Update reads the shared
 * game state from S_GameManager and, when it differs from the state seen the frame before,
 * cross-fades from the old track to the new one.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class S_AudioManager : MonoBehaviour
{
    private string gameState;
    private string previousGamestate;
    /// <summary>
    /// Starts true so the character stays frozen until the intro coroutine clears it; because it is
    /// static, one value is shared by every instance and read without a reference.
    /// </summary>
    private static bool _freezeChar = true;

    private AudioSource introAudio;
    private AudioSource normalAudio;
    private AudioSource highAudio;
    private AudioSource outroAudio;

    private bool brakeFade;
    private bool isTransitioning;
    
    /// <summary>
    /// Latch so the slow cue plays once when the timeWarp axis reaches -1, and the normal cue plays
    /// once when the axis returns to exactly 0.
    /// </summary>
    private bool shouldPlaySlow = true;

    public float transitionTime = 2f;

    public static bool isCharFreezen
    {
        get
        {
            return _freezeChar;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        gameState = S_GameManager.getGameState();

        introAudio = transform.GetChild(4).GetComponent<AudioSource>();
        normalAudio = transform.GetChild(5).GetComponent<AudioSource>();
        highAudio = transform.GetChild(6).GetComponent<AudioSource>();
        outroAudio = transform.GetChild(7).GetComponent<AudioSource>();

        // Seeded with the current state so the first Update sees no change and starts no fade over
        // the intro.
        previousGamestate = gameState;

        StartCoroutine(beginGameAudio());
        
    }

    private IEnumerator beginGameAudio()
    {
        int unfreezeEarly = 3;

        introAudio.Play();

        // Example: a 20 second intro lifts the freeze at 17 seconds, and the normal track starts
        // at 20 seconds, as the intro ends.
        yield return new WaitForSeconds(introAudio.clip.length - unfreezeEarly);

        _freezeChar = false;

        yield return new WaitForSeconds(unfreezeEarly);

        normalAudio.Play();

    }

    // Update is called once per frame
    private void Update()
    {
        gameState = S_GameManager.getGameState();

        if (Input.GetButtonDown("SpeedUp"))
        {
            //play fast forward audio
            playSpeedUpFromNormalAudio();
        }
        else if (Input.GetButtonUp("SpeedUp"))
        {
            //play speed down audio
            playSlowDownFromHighAudio();
        }

        if(Input.GetAxis("timeWarp") == -1 && shouldPlaySlow)
        {
            shouldPlaySlow = false;
            playSlowSpeedAudio();
        }
        else if(Input.GetAxis("timeWarp") == 0 && !shouldPlaySlow)
        {
            shouldPlaySlow = true;
            playNormalSpeedAudio();
        }

        if(previousGamestate != gameState)
        {
            switchAudio(gameState, previousGamestate);
            previousGamestate = gameState;
        }
    }

    private void switchAudio(string audioGameState, string audioPrevGameState)
    {
        if(isTransitioning)
        {
            brakeFade = true;
        }

        // Only normal to high, high to normal, and normal or high to outro start a fade; any other
        // pair of states leaves the music as it is.
        switch (audioGameState)
        {
            case "normal":
                if(audioPrevGameState == "high")
                {
                    StartCoroutine(FadeOut(highAudio, normalAudio, transitionTime));
                    
                }
                break;
            case "high":
                if (audioPrevGameState == "normal") {
                    StartCoroutine(FadeOut(normalAudio, highAudio, transitionTime));
                            
                }
                break;
            case "outro":
                if(audioPrevGameState == "normal")
                {
                    StartCoroutine(FadeOut(normalAudio, outroAudio, transitionTime));
                }else if(audioPrevGameState == "high")
                {
                    StartCoroutine(FadeOut(highAudio, outroAudio, transitionTime));
                }
                break;
        }
    }

    IEnumerator FadeOut(AudioSource audioSource1, AudioSource audioSource2, float FadeTime)
    {
        isTransitioning = true;

        // Both volumes move by the same step each frame. With startVolume 1 and FadeTime 2, each
        // changes by deltaTime/2, so the swap takes about two seconds. The first source is left
        // playing at zero volume rather than stopped.
        float startVolume = audioSource1.volume;
        audioSource2.volume = 0;
        audioSource2.Play();
        
        while (audioSource1.volume > 0)
        {
            audioSource1.volume -= startVolume * Time.deltaTime / FadeTime;
            audioSource2.volume += startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }
        isTransitioning = false;
    }

    public void playSlowSpeedAudio()
    {
        transform.GetChild(0).GetComponent<AudioSource>().Play();
    }

    public void playNormalSpeedAudio()
    {
        transform.GetChild(1).GetComponent<AudioSource>().Play();
    }

    public void playSlowDownFromHighAudio()
    {
        transform.GetChild(2).GetComponent<AudioSource>().Play();
    }

    public void playSpeedUpFromNormalAudio()
    {
        transform.GetChild(3).GetComponent<AudioSource>().Play();
    }

}
