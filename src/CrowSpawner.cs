/*
 * Spawns a crow above this trigger once the player has entered it enough times. Only one crow
 * exists at a time, and spawns are at least minTimeBetweenSpawns apart. A spawn clears canSpawn,
 * and ResetCanSpawnCo restores it after the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrowSpawner : MonoBehaviour
{
    private PlayerController thePlayer;
    public GameObject crowToSpawn;
    public int collisionsBeforeFirstSpawn;
    public float minTimeBetweenSpawns;
    private bool canSpawn; 


    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        canSpawn = true;
    }

    IEnumerator ResetCanSpawnCo()
    {
        yield return new WaitForSeconds(minTimeBetweenSpawns);
        canSpawn = true;
    }

    private void OnDestroy()
    {
        // Ends a pending ResetCanSpawnCo along with the spawner.
        StopAllCoroutines();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // Every player entry counts down, even while invincible or cooling down. A starting
            // value of 3 allows a spawn on the third entry at the earliest.
            collisionsBeforeFirstSpawn--;
            if (thePlayer.invincible == false)
            {
                if (canSpawn == true)
                {
                    if (collisionsBeforeFirstSpawn <= 0)
                    {
                        // No new crow while any crow is still in the scene.
                        if (FindObjectOfType<CrowController>() == null)
                        {

                            canSpawn = false;
                            // The crow appears up to 7 units to either side and 10 units above the
                            // spawner.
                            Instantiate(crowToSpawn, new Vector3(transform.position.x + Random.Range(-7f, 7f), transform.position.y + 10f, transform.position.z), transform.rotation);
                            StartCoroutine(ResetCanSpawnCo());
                        }
                    }
                }
            }
        }

    }
}
