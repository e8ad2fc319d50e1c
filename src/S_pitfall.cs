/*
 * Toggles a platform between open, where its box collider is a trigger that bodies pass through,
 * and closed, where the collider is solid. Each movePlatform call flips the state and swaps the
 * sprite to match.
 */
using UnityEngine;

public class S_pitfall : MonoBehaviour
{
    SpriteRenderer spriteRenderer;

    public Sprite Open;
    public Sprite Closed;

    bool open = true;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer.sprite == null)
        {
            spriteRenderer.sprite = Open;
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void movePlatform()
    {
        if (open)
        {
            GetComponent<BoxCollider2D>().isTrigger = false;
            // close the platform
            spriteRenderer.sprite = Closed;
            
        }
        else
        {
            GetComponent<BoxCollider2D>().isTrigger = true;
            spriteRenderer.sprite = Open;
        }
        open = !open;

    }

}
