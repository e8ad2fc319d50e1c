/*
 * Fires bursts from a turret that turns around on a timer. Every FlipRate seconds of facing time
 * it rotates 180° about Y, reverses the bullet direction and resets the burst count. EnemyShoot
 * then spawns a bullet each time more than ReloadTime has passed, until BurstFireAmount bullets
 * have gone that way.
 */
using UnityEngine;

public class S_TurretController : MonoBehaviour
{
    /// <summary>
    /// Starts high, so the first shot fires on the first unpaused frame.
    /// </summary>
    float Reload = 999;
    public float ReloadTime = 0.5f;
    public GameObject BulletPrefab;

    public float FireRate;
    float TimeFacing = 0f;
    public float BulletVelocity = 3f;
    public float FlipRate = 6f;

    bool TurretFlipped = false;

    float BulletsFired = 0;
    public float BurstFireAmount = 5;
    float BulletDirection = -10;

    // Start is called before the first frame update
    void Start()
    {
        FireRate = 2f;

    }

    // Update is called once per frame
    void Update()
    {
        if (S_GameManager.IsPaused)
        {
            return;
        }

        if (TimeFacing > FlipRate && TurretFlipped == true)
        {
            TurretFlipped = false;
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            TimeFacing = 0;
            BulletDirection = -10f;
            BulletsFired = 0;
        }
        else if (TimeFacing > FlipRate && TurretFlipped == false)
        {
            TurretFlipped = true;
            transform.rotation = Quaternion.Euler(new Vector3(0, -180f, 0));
            TimeFacing = 0;
            BulletsFired = 0;
            BulletDirection = 10f;
            
        }

        Reload = Reload + Time.deltaTime;
        TimeFacing = TimeFacing + Time.deltaTime;
        EnemyShoot();
    }
    void EnemyShoot()
    {
        if (Reload > ReloadTime && BulletsFired < BurstFireAmount)
        {
            // Bullets ignore the turret's own collider and are parented to it. With the defaults,
            // five shots about 0.5 s apart fill roughly the first 2 s of each 6 s facing.
            GameObject bullet = Instantiate(BulletPrefab, transform.position + new Vector3(-0.8f, 0.24f, 0), new Quaternion(0, 0, 0, 0));
            Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), GetComponent<Collider2D>());
            bullet.GetComponent<Rigidbody2D>().velocity = new Vector3(BulletDirection, 0, 0);
            bullet.transform.parent = gameObject.transform;
            Reload = 0;
            BulletsFired = BulletsFired +1;
        }
    }
}
