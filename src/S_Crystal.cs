/*
 * A spinning crystal. Unless it is a UI copy, it registers itself with the game manager at start
 * so the manager can count it.
 */
using UnityEngine;

public class S_Crystal : MonoBehaviour
{
    public bool ShouldRotate = true;
    public bool UICrystal;
    private S_GameManager GameManagerRef;
    private int RotationValue;

    // Start is called before the first frame update
    private void Start()
    {
        GameManagerRef = GameObject.FindGameObjectWithTag("GameManager").GetComponent<S_GameManager>();
        if(!UICrystal)
        {
            // UI crystals are left out so that only collectable crystals are counted.
            GameManagerRef.AddCrystal();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if(S_GameManager.IsPaused)
        {
            return;
        }

        if (ShouldRotate == true)
        {
            // Two degrees are added each frame rather than scaled by time, so the spin speed
            // follows the frame rate; the -90 x tilt is kept fixed.
            RotationValue += 2;
        }
        transform.rotation = Quaternion.Euler(new Vector3(-90, 0, RotationValue));
    }
}
