/*
 * Spawns fireworks in a loop at a random x within 5 units of the spawner, each after a random
 * wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireWorksSpawner : MonoBehaviour {

   public GameObject fireWorks;
   private float timer = 0.8f;
	// Use this for initialization
	void Start () {
      timer = 0.8f;
      StartCoroutine(SpawnFireworksCo());
	}
	
	IEnumerator SpawnFireworksCo () {
      yield return new WaitForSeconds(timer);
      SpawnFireworks();
      
   }

   void SpawnFireworks() {
      Instantiate(fireWorks, new Vector3(transform.position.x + Random.Range(-5f, 5f), 
      transform.position.y, 0f), transform.rotation);
      // The first wait is 0.8 s, and later waits range from 0 to 1.2 s.
      timer = Random.Range(0f, 1.2f);
      StartCoroutine(SpawnFireworksCo());
   }
}
