/*
 * Runs a repeating shock cycle. A coroutine steps the sprite through warning states, starts the
 * spark sound, then flashes the kill sprites while a public kill flag is set, and finally resets.
 * Update starts the coroutine only when no cycle is running, so cycles follow each other back to
 * back. While the flag is set, a player entering or staying in the trigger is sent to its death
 * handler.
 */
using UnityEngine;
using System.Collections;

public class S_ShockerPuzzle : MonoBehaviour
{
    SpriteRenderer spriteRenderer;

    public Sprite Off;
    public Sprite State2;
    public Sprite State3;
    public Sprite State4;
    public Sprite State5;
    public Sprite Kill;
    public Sprite Kill2;
    AudioSource espark;
    bool isOn = false;
    public bool shouldKill = false;

    public float secondsBetween = 1f;
    // Use this for initialization
    void Start()
    {
        espark = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer.sprite == null)
        {
            spriteRenderer.sprite = Off;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (!isOn)
        {
            StartCoroutine(Shocking());
        }
    }

    IEnumerator Shocking()
    {
        // Set before the first wait, so Update does not start a second coroutine on the next
        // frame.
        isOn = true;
        // With secondsBetween 1, the kill flag turns on after five waits (5 s) and stays on
        // through five more, so one cycle lasts 10 s.
        yield return new WaitForSeconds(secondsBetween);
        spriteRenderer.sprite = State2;
        yield return new WaitForSeconds(secondsBetween);
        spriteRenderer.sprite = State3;
        yield return new WaitForSeconds(secondsBetween);
        spriteRenderer.sprite = State4;
        yield return new WaitForSeconds(secondsBetween);
        spriteRenderer.sprite = State5;
        espark.Play();
        yield return new WaitForSeconds(secondsBetween);
        shouldKill = true;
        spriteRenderer.sprite = Kill;
        yield return new WaitForSeconds(secondsBetween);
        spriteRenderer.sprite = Kill2;
        yield return new WaitForSeconds(secondsBetween);
        spriteRenderer.sprite = Kill;
        yield return new WaitForSeconds(secondsBetween);
        spriteRenderer.sprite = Kill2;
        yield return new WaitForSeconds(secondsBetween);
        spriteRenderer.sprite = Kill;
        yield return new WaitForSeconds(secondsBetween);
        spriteRenderer.sprite = Kill2;
        spriteRenderer.sprite = Off;
        espark.Stop();
        isOn = false;
        shouldKill = false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && shouldKill)
        {
            //then kill the player and respawn at the latest updated spawner
            col.gameObject.GetComponent<S_PlayerDeath>().HandlePlayerDeath();
        }
    }
    /// <summary>
    /// Checks Stay as well as Enter, so a player already standing in the trigger when the kill
    /// phase begins is also caught.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && shouldKill)
        {
            //then kill the player and respawn at the latest updated spawner
            col.gameObject.GetComponent<S_PlayerDeath>().HandlePlayerDeath();
        }
    }
}
