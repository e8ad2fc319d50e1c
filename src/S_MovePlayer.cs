using UnityEngine;

public class S_MovePlayer : MonoBehaviour
{
    Rigidbody2D PlayerRB;
    public float MovementSpeed = 0.3f;
    public float JumpHeight = 5f;
    /// <summary>
    /// Jumps left before landing. It resets to 2 on touching Ground or Spawner, which allows one
    /// extra jump in the air.
    /// </summary>
    int CanJump = 2;
    bool IsFrozen = false;
    bool JumpAxisHeld = false;
    Animator PlayerAnimRef;

    // Start is called before the first frame update
    void Start()
    {
        PlayerRB = GetComponent<Rigidbody2D>();
        PlayerAnimRef = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (S_GameManager.IsPaused)
        {
            return;
        }
        // Resets the rotation every frame, even while frozen, so collisions never leave the player
        // tipped over.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // The intro music holds the character too until S_AudioManager unfreezes it.
        if (IsFrozen || S_AudioManager.isCharFreezen)
            return;

        if (Input.GetButtonDown("Jump") && CanJump > 0)
        {
            // Velocity is replaced rather than added to, so every jump gives the same rise
            // whatever the current fall speed.
            PlayerRB.velocity = Vector2.up * JumpHeight;   
            if (PlayerAnimRef.GetBool("firstjump") == false)
            {
                PlayerAnimRef.SetBool("firstjump", true);
            }
            else if((PlayerAnimRef.GetBool("firstjump") == true) && (PlayerAnimRef.GetBool("secondjump")== false))
            {
                PlayerAnimRef.SetBool("secondjump", true);
            }
            CanJump--;
        }
        // Jumps once per push of the axis, as the button does, not on every frame it is held.
        if (Input.GetAxis("JumpAxis") == 1 && CanJump > 0 && !JumpAxisHeld)
        {
            PlayerRB.velocity = Vector2.up * JumpHeight;
            PlayerAnimRef.SetBool("firstjump", false);
            PlayerAnimRef.SetBool("secondjump", false);
            CanJump--;
        }
        JumpAxisHeld = Input.GetAxis("JumpAxis") == 1;

        if (Input.GetAxis("Horizontal") > 0)
        {
            GetComponent<SpriteRenderer>().flipX = false;
            PlayerAnimRef.SetBool("IsMoving", true);
        }

        if (Input.GetAxis("Horizontal") < 0)
        {
            GetComponent<SpriteRenderer>().flipX = true;
            PlayerAnimRef.SetBool("IsMoving", true);
        }
        if(Input.GetAxis("Horizontal")== 0)
        {
            PlayerAnimRef.SetBool("IsMoving",false);
        }
        // Moves the transform directly, not the rigidbody velocity. At full stick that is
        // MovementSpeed units per second of scaled time.
        transform.Translate(Input.GetAxis("Horizontal") * MovementSpeed * Time.deltaTime, 0.0f, 0.0f);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground" || col.gameObject.tag == "Spawner")
        {
            CanJump = 2;
            PlayerAnimRef.SetFloat("jumped", 0);
            PlayerAnimRef.SetBool("firstjump", false);
            PlayerAnimRef.SetBool("secondjump", false);
        }
    }

    /// <summary>
    /// Kinematic with zero gravity and no velocity holds the body in place while Update ignores
    /// input. UnfreezePlayer restores gravityScale to exactly 1.
    /// </summary>
    public void FreezePlayer()
    {
        IsFrozen = true;
        PlayerRB.isKinematic = true;
        PlayerRB.gravityScale = 0;
        PlayerRB.velocity = new Vector2(0f, 0f);
    }
    public void UnfreezePlayer()
    {
        IsFrozen = false;
        PlayerRB.isKinematic = false;
        PlayerRB.gravityScale = 1;

    }

}
