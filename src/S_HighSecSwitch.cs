using UnityEngine;

public class S_HighSecSwitch : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// While the player stays in the trigger the shared game state is "high". Leaving sets it back
    /// to "normal".
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
                S_GameManager.setGameState("high");
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
                S_GameManager.setGameState("normal");
        }
    }
}
