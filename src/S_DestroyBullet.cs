/*
 * Spins an enemy bullet each frame, gives it a lifetime chosen by its parent's tag, and destroys
 * it on any collision, killing the player if that is what it hit.
 */
using UnityEngine;

public class S_DestroyBullet : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        if (S_GameManager.IsPaused)
        {
            return;
        }

        transform.Rotate(0, 0, 25); 
        if (transform.parent.tag == "Enemy")
        {
            // Destroy is scheduled again on every unpaused frame; the first scheduled time comes
            // due first, so a guard's bullet lasts about 1 second and a turret's about 10.
            Destroy(gameObject, 1);
        }
        if (transform.parent.tag == "Turret")
        {
            Destroy(gameObject, 10);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            col.gameObject.GetComponent<S_PlayerDeath>().HandlePlayerDeath();
        }
        Destroy(this.gameObject);
    }
}
