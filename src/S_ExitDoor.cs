/*
 * Shows the door locked until the game manager reports all crystals collected, then swaps to the
 * open sprite. While the player is inside its trigger, a Pickup press loads the next scene. Update
 * reads the static pause and crystal flags each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class S_ExitDoor : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public Sprite Locked;
    public Sprite Open;
    bool PlayerInside = false;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer.sprite == null)
        {
            spriteRenderer.sprite = Locked;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (S_GameManager.IsPaused)
        {
            return;
        }

        if (S_GameManager.AllCrystalsCollected)
        {
            spriteRenderer.sprite = Open;
        }

        if (PlayerInside && S_GameManager.AllCrystalsCollected && Input.GetButtonDown("Pickup"))
        {
            // The next build index, so from scene 2 this loads scene 3; levels must be listed in
            // build order.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerInside = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerInside = false;
        }
    }
}
