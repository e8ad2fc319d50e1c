/*
 * Shows the object's sprite as an interaction prompt while the player is inside its trigger. For
 * an exit prompt, showing and hiding happen only when the game manager reports all crystals
 * collected, so the exit prompt stays hidden until the exit can be used.
 */
using UnityEngine;

public class S_YPrompt : MonoBehaviour
{
    public bool IsExit = false;
    SpriteRenderer prompt;
    // Start is called before the first frame update
    void Start()
    {
        prompt = GetComponent<SpriteRenderer>();
        prompt.enabled = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            if (IsExit == false)
            {
                prompt.enabled = true;
            }
            else
            {
                if (S_GameManager.AllCrystalsCollected)
                {
                    prompt.enabled = true;
                }
            }
        }

    }
    void OnTriggerExit2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            if (IsExit == false)
            {
                prompt.enabled = false;
            }
            else
            {
                if (S_GameManager.AllCrystalsCollected)
                {
                    prompt.enabled = false;
                }
            }
        }
    } 
}
