using UnityEngine;

public class S_respawn : MonoBehaviour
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
    /// Kill zone: a Player entering it is passed to S_PlayerDeath, which handles the death and
    /// respawn.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.tag == "Player")
        {
            //then kill the player and respawn at the latest updated spawner
            col.gameObject.GetComponent<S_PlayerDeath>().HandlePlayerDeath();
        }
    }
}
