using UnityEngine;

public class S_LerpBob : MonoBehaviour
{
    Vector3 StartPos;
    public float Height = 1f;
    public float TimeToDo = 2.0f;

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

        // Swings Height either side of StartPos. One full cycle takes 2π·TimeToDo seconds of
        // scaled level time, e.g. about 12.6 s for TimeToDo 2.
        float value = Time.timeSinceLevelLoad / TimeToDo;
        float DistanceMove = Height * Mathf.Sin(value);
        transform.position = StartPos + (Vector3.up * DistanceMove);
    }
}
