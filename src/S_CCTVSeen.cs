using UnityEngine;

/// <summary>
/// Mirrors the parent camera's detection flag every frame, so the parent must carry S_CCTV.
/// </summary>
public class S_CCTVSeen : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public Sprite Seen;
    public Sprite Unseen;

    // Start is called before the first frame update
    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer.sprite == null)
        {
            spriteRenderer.sprite = Unseen;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (transform.parent.gameObject.GetComponent<S_CCTV>().PlayerDetectedByCamera == true)
        {
            spriteRenderer.sprite = Seen;
        }
        else
        {
            spriteRenderer.sprite = Unseen;
        }
    }
}
