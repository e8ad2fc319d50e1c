using UnityEngine;


//removes bullets when colliding at normal time speed
public class S_killObject : MonoBehaviour
{
	private GameObject timeManager;
    // Start is called before the first frame update
    void Start()
    {
	timeManager = GameObject.Find("p_timeManager");
    }

   void OnTriggerEnter2D(Collider2D col)
   {
	  float defaultTimeScale = timeManager.GetComponent<S_TimeControl>().getDefaultTimeScale();
	  // Bullets are only destroyed at the default time scale. While time is sped up, slowed or
	  // paused they pass through.
	  if(defaultTimeScale == Time.timeScale && col.gameObject.tag == "Bullet")
	  {	   
		  print("Dude fucked up and got hit");
	  	Destroy(col.gameObject);
	  }
   }
}
