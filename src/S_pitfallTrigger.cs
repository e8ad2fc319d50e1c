/*
 * Toggles the linked pitfall whenever anything enters this trigger, and toggles it again five
 * seconds after anything leaves, so a closed pit later reopens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_pitfallTrigger : MonoBehaviour
{
    public GameObject pitfall;
    
    void OnTriggerEnter2D(Collider2D col)
    {
        pitfall.GetComponent<S_pitfall>().movePlatform();
    }

    void OnTriggerExit2D(Collider2D col)
    {
        StartCoroutine(ExecuteAfterTime(5));
        
        
    }

    IEnumerator ExecuteAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        pitfall.GetComponent<S_pitfall>().movePlatform();
    }
}
