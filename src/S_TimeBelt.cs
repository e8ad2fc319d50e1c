/*
 * Acts as a pickup that grants time control. On Start it turns time control off in the scene's
 * time manager. A Pickup press while the player is inside its trigger turns control back on and
 * destroys the item.
 */
using UnityEngine;

public class S_TimeBelt : MonoBehaviour
{
    GameObject TimeManager;
    bool PlayerInside = false;


    // Start is called before the first frame update
    void Start()
    {
        TimeManager = GameObject.Find("p_timeManager");
        TimeManager.GetComponent<S_TimeControl>().SetHasTimeControl(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerInside && Input.GetButtonDown("Pickup"))
        {
            TimeManager.GetComponent<S_TimeControl>().SetHasTimeControl(true);
            Destroy(gameObject);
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
