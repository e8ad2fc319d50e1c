/*
 * Counts crystals registered and collected for the current level, drives the pause menu, and
 * exposes static pause, all-crystals and game-state values that other scripts poll each frame.
 * Crystals call AddCrystal to raise the level total and CrystalCollected when picked up; both
 * refresh the on-screen count, and collection sets the all-crystals flag once the counts meet.
 * Pausing toggles the menu canvas and Time.timeScale together. The menu buttons act only while
 * paused and unpause before any scene load, so time runs normally in the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class S_GameManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives scene loads; callers such as S_HighSecSwitch set it through
    /// setGameState to "normal" or "high".
    /// </summary>
    static string gameState = "normal";

    int CrystalsInLevel = 0;
    int CrystalsCollected = 0;

    static bool _IsPaused = false;
    static bool _AllCrystals = false;
    GameObject CrystalUIRef;
    Canvas PauseMenuRef;
    Text CrystalTextRef;


    public static bool IsPaused
    {
        get { return _IsPaused; }
    }

    public static bool AllCrystalsCollected
    {
        get { return _AllCrystals; }
    }

    // Start is called before the first frame update
    void Start()
    {
        PauseMenuRef = GameObject.Find("PauseMenu").GetComponent<Canvas>();
        PauseMenuRef.enabled = false;
        // The flag is static, so each level starts with its exit locked again.
        _AllCrystals = false;

        SetCrystalText();

        CrystalUIRef = GameObject.Find("CrystalUI");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Pause"))
        {
            PauseGameToggle();
        }
    }
    public static void setGameState(string gameStateSet)
    {
        gameState = gameStateSet;
    }
    public static string getGameState()
    {
        return gameState;
    }

    void PauseGameToggle()
    {
        if (_IsPaused)
        {
            PauseMenuRef.enabled = false;
            Time.timeScale = 1f;
        }
        else
        {
            PauseMenuRef.enabled = true;
            Time.timeScale = 0f;
        }

        // Flipped after the branch, so the branch acts on the state from before the toggle.
        _IsPaused = !_IsPaused;
    }
    public void PauseButtonPressed()
    {
        if (_IsPaused)
        {
            PauseGameToggle();
        }
    }
    public void ReturnButtonPressed()
    {
        if (_IsPaused)
        {
            PauseGameToggle();
            SceneManager.LoadScene("MainMenu");
        }
    }
    public void RestartButtonPressed()
    {
        if (_IsPaused)
        {
            PauseGameToggle();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    public void AddCrystal()
    {
        CrystalsInLevel++;
        SetCrystalText();
    }

    public void CrystalCollected()
    {
        CrystalsCollected++;
        CrystalUIRef.GetComponent<S_CrystalUI>().PickedUpCrystal();
        SetCrystalText();

        // Crystals register through AddCrystal. The flag is set once the collected count equals
        // the registered count, and Start sets it back to false.
        if (CrystalsCollected == CrystalsInLevel)
            _AllCrystals = true;
    }

    void SetCrystalText()
    {
        // Found by name on each call instead of cached in Start, so it works whichever of Start or
        // AddCrystal runs first; 2 of 5 collected shows "2 / 5".
        CrystalTextRef = GameObject.Find("txtCrystals").GetComponent<Text>();
        CrystalTextRef.text = CrystalsCollected.ToString() + " / " + CrystalsInLevel;
    }

}
