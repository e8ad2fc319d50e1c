using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class S_Splashscreen : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(Waiting());
    }

    /// <summary>
    /// Shows the splash for two seconds before handing over to the main menu.
    /// </summary>
    private IEnumerator Waiting()
    {
        yield return new WaitForSeconds(2f);

        SceneManager.LoadScene("MainMenu");
    }
}
