/*
 * Spawns a fatSplash at whatever collider enters this trigger.
 */
using UnityEngine;

public class FatSplash : MonoBehaviour {

   public GameObject fatSplash;

   void OnTriggerEnter2D (Collider2D other){
      Instantiate(fatSplash, other.transform.position, transform.rotation);
   }
}
