/*
 * Pickup zone for a crystal: trigger enter and exit track whether the player is inside, and
 * pressing Pickup while inside reports the collection and destroys the parent crystal object.
 */
using UnityEngine;

public class S_CrystalCollider : MonoBehaviour
{
    private S_GameManager GameManagerRef;

    private bool PlayerInside;

    // Start is called before the first frame update
    void Start()
    {
        // The manager is looked up by object name here, not by tag.
        GameManagerRef = GameObject.Find("p_GameManager").GetComponent<S_GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerInside == true && Input.GetButtonDown("Pickup"))
        {
            GameManagerRef.CrystalCollected();
            // The parent is destroyed, which also removes this child collider.
            Destroy(transform.parent.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerInside = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerInside = false;
        }
    }
}
