using UnityEngine;

/// <summary>
/// On the player. A death puts the player back at the last checkpoint it was given, or at its start
/// position before any, and clears the recorded rewind path.
/// </summary>
public class S_PlayerDeath : MonoBehaviour
{
    private Vector3 RespawnPoint;
    private Rigidbody2D PlayerRB;
    private GameObject timeManager;

    // Start is called before the first frame update
    private void Start()
    {
        RespawnPoint = transform.position;
        PlayerRB = GetComponent<Rigidbody2D>();
        timeManager = GameObject.Find("p_timeManager");
    }

    public void SetCheckpoint(GameObject Checkpoint)
    {
        RespawnPoint = Checkpoint.transform.position;
    }

    public void HandlePlayerDeath()
    {
        transform.position = RespawnPoint;
        PlayerRB.velocity = new Vector2(0f, 0f);
        // Without this a rewind after a death drags the player back to where it died.
        timeManager.GetComponent<S_TimeControl>().ClearPositions();
    }
}
