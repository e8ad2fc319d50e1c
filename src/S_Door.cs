/*
 * A door that is solid while locked and passable while open: opening switches the sprite and turns
 * the box collider into a trigger, and closing reverses both.
 */
using UnityEngine;

public class S_Door : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public Sprite Locked;
    public Sprite Open;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if(spriteRenderer.sprite == null)
        {
            spriteRenderer.sprite = Locked;
        }
    }

    public void OpenDoor()
    {
        spriteRenderer.sprite = Open;
        GetComponent<BoxCollider2D>().isTrigger = true;
    }

    public void CloseDoor()
    {
        spriteRenderer.sprite = Locked;
        GetComponent<BoxCollider2D>().isTrigger = false;
    }
}
