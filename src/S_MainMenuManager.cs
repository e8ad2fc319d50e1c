using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class S_MainMenuManager : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    /// <summary>
    /// Scene name must match a scene added to the build settings or loading fails.
    /// </summary>
    public void PlayButtonPressed()
    {
        SceneManager.LoadScene("Tutorial_Level");
    }

    /// <summary>
    /// Quit has no effect inside the editor.
    /// </summary>
    public void ExitButtonPress()
    {
        Application.Quit();
    }
}
