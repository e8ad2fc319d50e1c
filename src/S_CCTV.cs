/*
 * A security camera that sweeps its parent's rotation back and forth about the z axis and reports
 * whether the player is inside its trigger. On trigger entry it also records where the player was,
 * unless time warp is active. Spawners and guards poll both values through the getters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class S_CCTV : MonoBehaviour
{
    public float RotationSpeed = 30f;
    public float RotateRightDistance = 45f; //Float used for rotation (360 Degree's)
    public float RotateLeftDistance = 45f; //Float used for rotation (360 Degree's)
    public bool PlayerDetectedByCamera;

    private Quaternion MaxAngle;
    private Quaternion MinAngle;
    private Quaternion CurrentAngle;
    private Quaternion StartAngle;

    private bool Clockwise = true; //Switch for Camera Movement
    private Vector3 DrawLines;
    private Vector3 PlayerDetectedAtPoint;

    private GameObject Player;

    private void Start()
    {
        // The sweep limits are measured from the parent's rotation at start, so moving the camera
        // in the scene shifts the whole sweep.
        StartAngle = transform.parent.rotation;
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Update()
    {
        if (S_GameManager.IsPaused)
        {
            return;
        }

        //Sets Angle of Start Points
        MinAngle = Quaternion.Euler(0f, 0f, StartAngle.eulerAngles.z - RotateLeftDistance);
        // Example: a start z of 90 with 45 left and 45 right gives a sweep between 45 and 135
        // degrees.
        MaxAngle = Quaternion.Euler(0f, 0f, StartAngle.eulerAngles.z + RotateRightDistance);

        //Check if at max angle
        if (transform.parent.rotation == MaxAngle)
        {
            Clockwise = false;
        }
        //Check if at min angle
        else if (transform.parent.rotation == MinAngle)
        {
            Clockwise = true;
        }

        //Rotated Clockwise
        if (Clockwise == true)
        {
            // RotateTowards stops at the target, so the limit is matched on a later frame and the
            // direction flips.
            transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, MaxAngle, RotationSpeed * Time.deltaTime);
        }
        //Rotate Anti Clockwise
        else if (Clockwise == false)
        {
            transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, MinAngle, RotationSpeed * Time.deltaTime);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerDetectedByCamera = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Entering while time warp is active is not recorded, and the flag stays false until the
        // next entry outside time warp.
        if (S_TimeControl.IsTimeWarp == false)
        {
            if (col.gameObject.tag == "Player")
            {
                PlayerDetectedByCamera = true;
                PlayerDetectedAtPoint = Player.transform.position;
            }
        }
    }
    public bool getPlayerDetectedByCamera()
    {
        return PlayerDetectedByCamera;
    }
    public Vector3 getPlayerDetectedAtPoint()
    {
        return PlayerDetectedAtPoint;
    }
}
