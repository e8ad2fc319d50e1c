using UnityEngine;

public class S_MoveObject : MonoBehaviour
{
    public int MovementSpeed = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (S_GameManager.IsPaused)
        {
            return;
        }

        // Moves right at MovementSpeed units per second of scaled time. A negative speed moves
        // left.
        transform.position = transform.position + (Vector3.right * Time.deltaTime * MovementSpeed);
    }
}
