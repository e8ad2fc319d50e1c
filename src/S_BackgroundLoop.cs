using UnityEngine;

/// <summary>
/// On the object tagged Background. Scrolls ScrollSpeed units a second along x, -1 normally and 1 while
/// S_TimeControl rewinds, and steps back to its start after moving Width, so the background loops.
/// </summary>
public class S_BackgroundLoop : MonoBehaviour
{
    public float ScrollSpeed = -1f;
    public float Width = 20f;
    private Vector3 StartPos;

    // Start is called before the first frame update
    private void Start()
    {
        StartPos = transform.position;
    }

    // Update is called once per frame
    private void Update()
    {
        if (S_GameManager.IsPaused)
        {
            return;
        }

        transform.Translate(ScrollSpeed * Time.deltaTime, 0f, 0f);
        if (Mathf.Abs(transform.position.x - StartPos.x) >= Width)
        {
            transform.position = StartPos;
        }
    }
}
