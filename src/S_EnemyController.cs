/*
 * Controls a guard or turret. Each frame it stops collisions with other enemies and bullets and
 * checks the player's distance for aggro. Objects tagged Enemy then pick a target point and move
 * toward it, and every instance shoots while aggroed and reloaded. A guard created by
 * S_EnemySpawner has no patrol points, so it makes two: A at the last point a camera saw the
 * player, and B at the spawner. It then walks to A and back to B, where the spawner removes it.
 * Aggro changes also push the shared game state between normal and high.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_EnemyController : MonoBehaviour
{
    private Vector2 Direction;
    private Rigidbody2D EnemyRigidBody;
    public float MovementSpeed = 0.8f; //Movement Speed
    private float EnemyMovementSpeed;
    public float EnemyJumpHeight = 6f; //Jump Height
    public float EnemyAggroRange = 8f;
    public float ReloadTime = 1f; //Reload Time
    public float BulletVelocity = 2f; //Velocity of bullet
    /// <summary>
    /// Starts high so the first shot fires as soon as the enemy is aggroed.
    /// </summary>
    private float Reload = 999.0f; 
    private bool AtPatrolPointB;
    private bool AtPatrolPointA;
    private bool Aggroed;

    private GameObject GuardSpawner;
    private GameObject Player;

    public GameObject PatrolPointA;
    public GameObject PatrolPointB;
    public GameObject BulletPrefab;
    public GameObject PatrolPointPrefab;

    private bool isSpawned;
    private bool HasBeenToPPA = false;
    private GameObject[] CameraRef;
    private Vector3 PlayerDetectedAtPoint;
    private Animator AnimatorRef;

    private void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        GuardSpawner = GameObject.FindGameObjectWithTag("Spawner");
        EnemyRigidBody = GetComponent<Rigidbody2D>();
        // A random extra of up to 0.25 keeps spawned guards from moving in lockstep.
        EnemyMovementSpeed = MovementSpeed + Random.Range(0f, 0.25f);
        AnimatorRef = GetComponent<Animator>();
    }

    private void Update()
    {
        GameObject[] EnemyArray = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] BulletArray = GameObject.FindGameObjectsWithTag("Bullet");

        foreach (GameObject Guard in EnemyArray)
        {
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), Guard.GetComponent<Collider2D>());
        }

        foreach (GameObject Bullet in BulletArray)
        {
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), Bullet.GetComponent<Collider2D>());
        }

        if (S_GameManager.IsPaused)
        {
            return;
        }

        // Points are made only once, for spawned guards; both are null until then.
        if (PatrolPointA == null && PatrolPointB == null && isSpawned == true)
        {
            foreach (GameObject Camera in GuardSpawner.GetComponent<S_EnemySpawner>().CameraRef)
            {
                // The loop keeps only the last camera's value, so with two cameras patrol point A
                // goes to the point seen by the second.
                PlayerDetectedAtPoint = Camera.GetComponent<S_CCTV>().getPlayerDetectedAtPoint();
            }
            PatrolPointA = Instantiate(PatrolPointPrefab, PlayerDetectedAtPoint, this.transform.rotation);
            PatrolPointB = Instantiate(PatrolPointPrefab, GuardSpawner.transform.position, this.transform.rotation);
        }

        // Resetting rotation each frame keeps the sprite upright after physics contacts.
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        Reload += Time.deltaTime; //Timer for reloading shooting
        PlayerAggro(); //Player Aggroed
        if (gameObject.tag == "Enemy") //If not turret
        {
            DirectionChoose();
            EnemyMove();//Movement
        }
        EnemyShoot(); //Shooting
    }

    private void PlayerAggro()
    {
        if (Player != null)
        {
            // Straight-line distance; example: a player 3 across and 4 up is 5 away, inside the
            // default range of 8.
            if (Mathf.Sqrt(((Player.transform.position.x - transform.position.x) * (Player.transform.position.x - transform.position.x)) + ((Player.transform.position.y - transform.position.y) * (Player.transform.position.y - transform.position.y))) <= EnemyAggroRange) //Aggroed?
            {
                Aggroed = true;
                // The state is raised to high only while the spawner reports no guards out, so a
                // lone guard or turret can still start the high music.
                if(GuardSpawner != null && GuardSpawner.GetComponent<S_EnemySpawner>().getEnemyCount() == 0 && S_GameManager.getGameState() != "high")
                {
                    S_GameManager.setGameState("high");
                }
            }
            else //PLayer not within range
            {
                Aggroed = false;
                // A new coroutine starts on every frame the player is out of range, and each one
                // may set the state to normal after 5 seconds if no guards are out.
                StartCoroutine(WaitForSec(5f, "OutofAggro"));
            }
        }
    }

    private void DirectionChoose()
    {
        CheckLocation();
        if (PatrolPointA == null && PatrolPointB == null)
        {
            Direction = new Vector2(0f, 0f);
            print("patrol points missing, going to world centre.");
        }
        else if (Aggroed) //If Guard is aggroed, player will decide the direction
        {
            // Only the player's x is followed; the guard keeps its own height as the target y.
            Direction = new Vector2(Player.transform.position.x, transform.position.y);
        }
        else
        {
            if (AtPatrolPointA == true && AtPatrolPointB == false) //Guard is at Position A and not at Position B
            {
                // While the guard stands at a point, a wait starts each frame; after 5 seconds the
                // target becomes the other point. With neither point reached yet, the next branch
                // targets A first.
                StartCoroutine(WaitForSec(5f, "AtPointA"));
            }
            else if (AtPatrolPointB == true && AtPatrolPointA == false) //Guard is at Position B and not at Position A
            {
                StartCoroutine(WaitForSec(5f, "AtPointB"));
            }
            else if (PatrolPointA != null) //Going to Position A First
            {
                Direction = PatrolPointA.transform.position;
            }
        }
    }

    private void EnemyMove()
    {
        float _currentPos = transform.position.x;
        transform.position = Vector2.MoveTowards(transform.position, Direction, EnemyMovementSpeed * Time.deltaTime); //Enemy movement

        if (_currentPos > transform.position.x)
        {
            // Moving left shows the unflipped sprite; moving right or standing still sets flipX.
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {
            EnemyJump(gameObject, col.gameObject);
        }

        if(col.gameObject.tag == "Spawner")
        {
            EnemyJump(gameObject, col.gameObject);
        }
    }


    private void EnemyJump(GameObject Object, GameObject ObjectHit)
    {
        // It jumps only when its height is within 0.5 of the height of the ground or spawner it
        // touched.
        if (VectorApprox(new Vector3(0f, Object.transform.position.y, 0f), new Vector3(0f, ObjectHit.transform.position.y, 0f), 0.5f))
        {
            StartCoroutine(WaitForSec(2f, "JumpAnimSwitch"));
        }
    }

    //Approx for checking nearby objects - 1 dimentional
    public bool VectorApprox(Vector3 Vector1, Vector3 Vector2, float ErrorAllowance)
    {
        // Only the y components are compared, so callers put the axis they care about into y. A
        // difference equal to the allowance counts as not near.
        bool IsApprox = true;

        if (Mathf.Abs(Vector1.y - Vector2.y) >= ErrorAllowance)
        {
            IsApprox = false;
        }
        return IsApprox;
    }

    private void EnemyShoot()
    {
        if (Reload > ReloadTime && Aggroed)
        {
            GameObject TempBullet = Instantiate(BulletPrefab, transform.position, transform.rotation); //Creates bullet
            // Velocity scales with the offset to the player, so farther targets get faster
            // bullets; example: an offset of (4, 2) with BulletVelocity 2 gives (4, 2).
            TempBullet.GetComponent<Rigidbody2D>().velocity = new Vector2((Player.transform.position.x - transform.position.x) * (BulletVelocity / 2), (Player.transform.position.y - transform.position.y) * (BulletVelocity / 2)); //Adds velocity to bullet for the player to dodge
            Physics2D.IgnoreCollision(TempBullet.GetComponent<Collider2D>(), GetComponent<Collider2D>()); //Ignore collision with own collider
            // S_DestroyBullet reads the parent's tag to choose the bullet's lifetime.
            TempBullet.transform.parent = this.gameObject.transform; //Sets ownership
            Reload = 0;
        }
    }

    private void CheckLocation()
    {
        // Horizontal position within 0.1 of a point counts as arriving there; A is tested first,
        // and reaching it sets HasBeenToPPA, which the spawner requires before it removes the
        // guard.
        if (PatrolPointA != null && VectorApprox(new Vector3(0, transform.position.x, 0), new Vector3(0, PatrolPointA.transform.position.x, 0), 0.1f))
        {
            AtPatrolPointA = true;
            AtPatrolPointB = false;
            HasBeenToPPA = true;
        }
        else if (PatrolPointB != null && VectorApprox(new Vector3(0, transform.position.x, 0), new Vector3(0, PatrolPointB.transform.position.x, 0), 0.1f))
        {
            AtPatrolPointB = true;
            AtPatrolPointA = false;
        }
    }

    IEnumerator WaitForSec(float WaitFor, string INum)
    {
        switch (INum)
        {
            case "OutofAggro":
                yield return new WaitForSeconds(WaitFor);
                if (GuardSpawner != null && GuardSpawner.GetComponent<S_EnemySpawner>().getEnemyCount() == 0 && S_GameManager.getGameState() != "normal")
                {
                    S_GameManager.setGameState("normal");
                }
                break;
            case "AtPointA":
                yield return new WaitForSeconds(WaitFor);
                Direction = new Vector2(PatrolPointB.transform.position.x, PatrolPointB.transform.position.y);
                break;
            case "AtPointB":
                yield return new WaitForSeconds(WaitFor);
                Direction = new Vector2(PatrolPointA.transform.position.x, PatrolPointA.transform.position.y);
                break;
            case "JumpAnimSwitch":
                // The jump velocity is set at once, at 6.1 to 6.5 with the defaults; the wait that
                // follows does nothing more.
                EnemyRigidBody.velocity = (EnemyJumpHeight + Random.Range(0.1f, 0.5f)) * Vector2.up;

                yield return new WaitForSeconds(WaitFor);
               
                break;
            default:
                print("Inum reference does not match any known case's");
                break;
        }
    }

    public bool getHasBeenToPPA()
    {
        return HasBeenToPPA;
    }

    public void setHasBeenToPPA(bool TrueorFalse)
    {
        HasBeenToPPA = TrueorFalse;
    }

    public bool getIsSpawned()
    {
        return isSpawned;
    }

    /// <summary>
    /// Set by the spawner on the guards it creates, which makes the guard build its own patrol
    /// points.
    /// </summary>
    public void setIsSpawned(bool TrueorFalse)
    {
        isSpawned = TrueorFalse;
    }

    public bool getAtPatrolPointB()
    {
        return AtPatrolPointB;
    }

    public bool getAtPatrolPointA()
    {
        return AtPatrolPointA;
    }

    public bool getAggroed()
    {
        return Aggroed;
    }
}
