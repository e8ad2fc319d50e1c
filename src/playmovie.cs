using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays mat's _MainTex once at start. Any texture that is not a MovieTexture gives null here.
/// </summary>
public class playmovie : MonoBehaviour
{
    public Material mat;

    // Start is called before the first frame update
    void Start()
    {
        (mat.GetTexture("_MainTex") as MovieTexture).Play();
    }

    // Update is called once per frame
    void Update()
    {
    }
    
	
}
