/*
 * Fades a controller prompt out over one second once the character freeze lifts, then destroys the
 * prompt's own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_ControllerPrompt : MonoBehaviour
{

    private float progress;

    public CanvasGroup canvastofade;
    private bool fadeIn = true;

    private void Update()
    {
        if (S_AudioManager.isCharFreezen == true)
        {
            return;
        }

        progress += Time.deltaTime;

        if(progress >= 1f)
        {
            progress = 1;
            fadeIn = false;
        }

        // Alpha goes from 1 to 0 as progress goes from 0 to 1, so the prompt is fully clear on the
        // frame it is destroyed.
        canvastofade.alpha = Mathf.Lerp(1f, 0f, progress);
       

        if(fadeIn == false)
        {
            Destroy(this.gameObject);
        }
    }
}
