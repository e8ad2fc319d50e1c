/*
 * Slides a UI panel 200 units down into view and back again. After a pickup the panel drops and
 * returns over four seconds. While the game is paused it drops and stays down, and it returns once
 * the pause ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_CrystalUI : MonoBehaviour
{
    private Vector3 StartPos;
    private Vector3 VisablePos;
    public float elapsedTime = 0;
    private bool GoBack;
    private bool pickup;
    /// <summary>
    /// Starts true; at launch GoBack is false, so the first unpaused GoDown calls do nothing.
    /// </summary>
    private bool WasPreviouslyPaused = true;

    // Start is called before the first frame update
    private void Start()
    {
        StartPos = GetComponent<RectTransform>().localPosition;
        VisablePos = new Vector3(StartPos.x, StartPos.y - 200);
    }

    private void LateUpdate()
    {
        if (pickup == true)
        {
            // Both are called each frame: PopUp runs for 2 seconds until GoBack flips, then GoDown
            // runs for 2 seconds, which fills the 4 second pickup window.
            PopUp();
            GoDown();
        }

        else if(S_GameManager.IsPaused == true)
        {
            if(WasPreviouslyPaused == false)
            {
                // Resets the timer once on entering pause so the drop starts from the top.
                elapsedTime = 0;
                WasPreviouslyPaused = true;
            }

            PopUp();
        }
        else if(WasPreviouslyPaused == true)
        {
            GoDown();
        }
    }

    private void PopUp()
    {
        if (GoBack == false)
        {
            elapsedTime += Time.deltaTime;
            // Lerp clamps its factor at 1, so the move itself ends after 1 second and the panel
            // holds there until the timer reaches 2.
            GetComponent<RectTransform>().localPosition = Vector3.Lerp(StartPos, VisablePos, elapsedTime);
            if (elapsedTime >= 2f)
            {
                elapsedTime = 0;
                GoBack = true;
            }
        }
    }

    private void GoDown()
    {
        if (GoBack == true)
        {
            elapsedTime += Time.deltaTime;
            GetComponent<RectTransform>().localPosition = Vector3.Lerp(VisablePos, StartPos, elapsedTime);
            if (elapsedTime >= 2f)
            {
                elapsedTime = 0;
                GoBack = false;
                WasPreviouslyPaused = false;
            }
        }
    }

    public void PickedUpCrystal()
    {
        StartCoroutine(PickedUp());   
    }

    IEnumerator PickedUp()
    {
        pickup = true;
        yield return new WaitForSeconds(4f);
        pickup = false;
    }
}
