/*
 * Swings the object along a sine wave about its start position, either vertically or horizontally
 * starting leftward, and stops while paused. On contact it parents the player to itself, so the
 * player rides along until the collision ends.
 */
using UnityEngine;

public class S_MovingPlatform : MonoBehaviour
{
    Vector3 StartPos;
    public bool Vertical;
    public float DistanceToMove = 1f;
    public float TimeToDo = 2f;
    // Start is called before the first frame update
    void Start()
    {
        StartPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (S_GameManager.IsPaused)
        {
            return;
        }

        // Based on time since level load, so platforms with the same TimeToDo stay in phase; with
        // TimeToDo 2 one full swing takes about 12.6 seconds.
        float value = Time.timeSinceLevelLoad / TimeToDo;
        float DistanceMove = DistanceToMove * Mathf.Sin(value);

        if (Vertical)
        {
            transform.position = StartPos + (Vector3.up * DistanceMove);
        }
        else
        {
            transform.position = StartPos + (Vector3.left * DistanceMove);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            coll.gameObject.transform.SetParent(gameObject.transform);
        }

    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            coll.gameObject.transform.parent = null;
        }
    }
}
