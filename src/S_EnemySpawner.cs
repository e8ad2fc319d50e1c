/*
 * Spawns guards at this object while any listed camera has seen the player, keeps a count of
 * guards out, and removes guards that have walked to their first patrol point and back to the
 * spawner without being aggroed. Spawning sets the shared game state to high, and an empty count
 * sets it back to normal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_EnemySpawner : MonoBehaviour
{
    private int AmountToSpawn = 1;
    public int MaxSpawns;
    private GameObject Player;
    public GameObject EnemyPrefab;
    public GameObject[] CameraRef;
    private GameObject[] EnemyArray;
    private int EnemyCount;
    private Animator SpawnerAnimRef;
    private bool wasDetected;

    private void Start()
    {
        // Holds up to 100 guards; slot 0 is never filled because the search starts at 1.
        EnemyArray = new GameObject[100];
        Player = GameObject.FindGameObjectWithTag("Player");
        SpawnerAnimRef = GetComponent<Animator>();
    }

    private void Update()
    {
        if (S_GameManager.IsPaused)
        {
            return;
        }

        foreach (GameObject Camera in CameraRef)
        {
            if (Camera.GetComponent<S_CCTV>().getPlayerDetectedByCamera())
            {
                // Once set, this stays true until a spawn is refused at the cap.
                wasDetected = true;
            }
        }

        foreach (GameObject currentguard in EnemyArray)
        {
            // A guard is removed only when it is spawned, back at point B, not aggroed, and has
            // visited point A; its two patrol points go with it.
            if (currentguard != null && currentguard.GetComponent<S_EnemyController>().getAtPatrolPointB() == true && currentguard.GetComponent<S_EnemyController>().getAggroed() == false && currentguard.GetComponent<S_EnemyController>().getIsSpawned() && currentguard.GetComponent<S_EnemyController>().getHasBeenToPPA())
            {
                Destroy(currentguard.GetComponent<S_EnemyController>().PatrolPointA, 0f);
                Destroy(currentguard.GetComponent<S_EnemyController>().PatrolPointB, 0f);
                Destroy(currentguard, 0f);
                AmountToSpawn--;
                EnemyCount--;
            }
        }
     
        // Example with MaxSpawns 3: spawns raise AmountToSpawn to 2, 3 and then 4, and the next
        // attempt finds 3 < 4 and stops, clearing the detection latch.
        if (EnemyCount < AmountToSpawn && wasDetected)
        {
            StartCoroutine(WaitForSec(1.2f, "Spawn"));
        }

        if (EnemyCount == 0 && S_GameManager.getGameState() != "normal")
        {
            S_GameManager.setGameState("normal");
            // With no guards out, the spawn target resets to 1 for the next detection.
            AmountToSpawn = 1;
        }
    }
    
    IEnumerator WaitForSec(float WaitFor, string InumRef)
    {
        if (InumRef == "Spawn")
        {
            if (MaxSpawns >= AmountToSpawn)
            {
                SpawnerAnimRef.SetBool("isSpawning", true);
                // Counted before the delay so that Update starts no second spawn during the 1.2
                // second wait.
                EnemyCount++;
                yield return new WaitForSeconds(WaitFor);
                // Slots start at 1; the first empty one, or one whose guard was removed, is used.
                int slot = 1;
                while (EnemyArray[slot] != null)
                {
                    slot++;
                }
                EnemyArray[slot] = Instantiate(EnemyPrefab, this.transform.position, this.transform.rotation);
                EnemyArray[slot].GetComponent<S_EnemyController>().setIsSpawned(true);
                if (S_GameManager.getGameState() != "high")
                {
                    S_GameManager.setGameState("high");
                }
                AmountToSpawn++;
            }
            else
            {
                SpawnerAnimRef.SetBool("isSpawning", false);
                wasDetected = false;
            }
        }
    }

    public int getEnemyCount()
    {
        return EnemyCount;
    }
}
