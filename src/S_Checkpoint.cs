using UnityEngine;

/// <summary>
/// This script was made so that when the player collides with the checkpoint after a player collides with it, 
/// the checkpoint becomes depleted and the player canot use it anymore. When the player dies the player will return to the last checkpoint they were last in contact with.
/// </summary>
public class S_Checkpoint : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public Sprite Off;
    public Sprite On;
    private bool BeenUsed;

    // Start is called before the first frame update
    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer.sprite == null)
        {
            spriteRenderer.sprite = On;
        }
    }

    /// <summary>
    /// This function triggers when the player collides with the checkpoint. The checkpoint is then no longer active for the player to interact with.
    /// </summary>
    /// <param name="other">Detects when the player has collided with the checkpoint</param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // BeenUsed limits each checkpoint to one save, so walking back through an older checkpoint
        // never moves the respawn point.
        if (other.gameObject.tag == "Player" && !BeenUsed)
        {
            // The player must carry S_PlayerDeath or this throws.
            other.gameObject.GetComponent<S_PlayerDeath>().SetCheckpoint(this.gameObject);
            BeenUsed = true;
            spriteRenderer.sprite = Off;
        }
    }
}
