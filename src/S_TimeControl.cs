/*
 * Lets the player change the global time scale. Holding SpeedUp or SlowDown gives 2x or 0.25x,
 * pushing the timeWarp axis negative rewinds, and pushing it positive starts a skip at
 * TimeSkipScale that freezes the player. FixedUpdate records the player's positions while not
 * rewinding and pops them back while rewinding, so rewind walks the player back along its recorded
 * path. Update publishes a static time-warp flag and an animator bool. It does nothing while the
 * audio intro holds the character, while paused, or before SetHasTimeControl grants control.
 */
using System.Collections;
using UnityEngine;

public class S_TimeControl : MonoBehaviour
{
    private const float DefaultTimeScale = 1f;
    private const float SlowedTimeScale = 0.25f;
    private const float FastTimeScale = 2f;

    private bool isSkipping = false;

    private GameObject Player; 
    private static bool timeWarp = false;

    public ArrayList playerPositions;
    public bool isReversing;
    
    private GameObject mainCam;
    private GameObject effectCam;


    public static bool IsTimeWarp
    {
        get { return timeWarp; }
    }
    public float TimeSkipScale = 100f;

    private bool canSkip = true;
    private bool PlayerHasTimeControl = true;

    public float getDefaultTimeScale()
    {
	    return DefaultTimeScale;
    }


    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");

        if (Player == null)
        {
            print("No player in scene");
        }
        playerPositions = new ArrayList();
        
        mainCam = GameObject.FindGameObjectWithTag("MainCamera");
        effectCam = GameObject.FindGameObjectWithTag("EffectCamera");
        
        mainCam.SetActive(true);
        effectCam.SetActive(false);
    }

    void Update()
    {
        if (S_AudioManager.isCharFreezen == true)
        {
            return;
        }

        if (S_GameManager.IsPaused)
        {
            return;
        }

        // End the function if the player doesn't have time control;
        if (!PlayerHasTimeControl)
        {
            return;
        }

        // Any scale other than 1, including the skip scale, counts as time warp, and so does
        // rewinding.
        if (Time.timeScale != DefaultTimeScale || isReversing)
        {
            timeWarp = true;
            Player.GetComponent<Animator>().SetBool("IsTimewarp", true);
        }
        else
        {
            timeWarp = false;
            Player.GetComponent<Animator>().SetBool("IsTimewarp", false);
        }

        if (!isSkipping)
        {
            // Held buttons set the scale each frame and releasing them resets it. The else-if
            // chain gives SpeedUp priority over SlowDown, and both over the rewind axis.
            if (Input.GetButton("SpeedUp"))
            {
                SpeedUpTime();
            }
            else if (Input.GetButtonUp("SpeedUp"))
            {
                ResetTimeScale();
            }

            else if (Input.GetButton("SlowDown"))
            {
                SlowDownTime();
            }
            else if (Input.GetButtonUp("SlowDown"))
            {
                ResetTimeScale();
            }
            
            else if (Input.GetAxis("timeWarp") == -1)
            {
                isReversing = true;
                effectCam.SetActive(true);
                mainCam.SetActive(false);

                // The background scrolls at 1 during rewind and at -1 otherwise, which reverses
                // its direction.
                GameObject.FindGameObjectWithTag("Background")
                    .GetComponent<S_BackgroundLoop>().ScrollSpeed = 1;
            }
            else if (Input.GetAxis("timeWarp") != -1)
            {
                isReversing = false;
                mainCam.SetActive(true);
                effectCam.SetActive(false);

                GameObject.FindGameObjectWithTag("Background")
                    .GetComponent<S_BackgroundLoop>().ScrollSpeed = -1;
            }
        }

        // Once a skip starts, the next Update passes this check through isSkipping alone and
        // ToggleSkipTime ends the skip, so a skip spans one frame at TimeSkipScale.
        if ((Input.GetAxis("timeWarp") == 1 && canSkip) || isSkipping)
        {
            ToggleSkipTime();
            // canSkip stays false until the axis leaves 1, so holding the axis starts only one
            // skip.
            canSkip = false;
        }
        else if (Input.GetAxis("timeWarp") != 1)
        {
            canSkip = true;
        }
    }

    private void FixedUpdate()
    {
        if (!isReversing)
        {
            if (playerPositions != null)
            {
                // The first five positions are stored unconditionally. After that, a position
                // equal to the last one is not added, so standing still does not fill the list.
                if (playerPositions.Count >= 5)
                {
                    if ((Vector3) playerPositions[playerPositions.Count - 1] != Player.transform.position)
                    {
                        playerPositions.Add(Player.transform.position);
                    }
                }
                else
                {
                    playerPositions.Add(Player.transform.position);
                }
            }
            else
            {
                print("player position missing");
            }
        }
        else if (Input.GetAxis("timeWarp") == -1 && playerPositions.Count >= 1)
        {
            // On each physics step while rewinding with the axis held, the newest stored position
            // is applied and removed; with no entries left the player stays put.
            Player.transform.position = (Vector3) playerPositions[playerPositions.Count - 1];
            playerPositions.RemoveAt(playerPositions.Count - 1);
        }
    }

    public void SpeedUpTime()
    { 
         Time.timeScale = FastTimeScale;
    }

    public void SlowDownTime()
    {    
        Time.timeScale = SlowedTimeScale;
    }

    public void ToggleSkipTime()
    {
        if (!isSkipping)
        {
            isSkipping = true;
            freezePlayer();
            Time.timeScale = TimeSkipScale;
        }
        else
        {
            isSkipping = false;
            unfreezePlayer();
            ResetTimeScale();
        }
    }

    void freezePlayer()
    {
        Player.GetComponent<S_MovePlayer>().FreezePlayer();
    }

    void unfreezePlayer()
    {
        Player.GetComponent<S_MovePlayer>().UnfreezePlayer();
    }

    public void ReverseTime()
    {

    }

    public void ResetTimeScale()
    {
        Time.timeScale = DefaultTimeScale;
    }

    public void SetHasTimeControl(bool HasTimeControl)
    {
        PlayerHasTimeControl = HasTimeControl;
    }

    public void ClearPositions()
    {
        playerPositions.Clear();
    }
}
