/*
 * A pressure button: when the player enters its trigger it shows the pressed sprite and opens the
 * S_Door on ConnectedObject. A TimeTilReset of -1 keeps it pressed for good; any other value
 * starts a timed release that shows a middle sprite halfway through and then closes the door.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_Button : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public Sprite UnPressed;
    public Sprite Middle;
    public Sprite Pressed;
    public GameObject ConnectedObject;
    /// <summary>
    /// Seconds until the button releases; -1 means it never releases.
    /// </summary>
    public int TimeTilReset = -1;

    // Start is called before the first frame update
    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if(spriteRenderer.sprite == null)
        {
            spriteRenderer.sprite = UnPressed;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            spriteRenderer.sprite = Pressed;
            ConnectedObject.GetComponent<S_Door>().OpenDoor();
            if(TimeTilReset != -1)
            {
                // A new press starts the reset over.
                StopAllCoroutines();
                StartCoroutine(Waiting());
            }
        }
    }

    private IEnumerator Waiting()
    {
        // Each half waits TimeTilReset/2 seconds as a float, so a value of 5 shows the middle
        // sprite at 2.5 seconds and closes the door at 5.
        yield return new WaitForSeconds(TimeTilReset/2f);
        spriteRenderer.sprite = Middle;
        yield return new WaitForSeconds(TimeTilReset / 2f);
        spriteRenderer.sprite = UnPressed;
        ConnectedObject.GetComponent<S_Door>().CloseDoor();
    }
}
