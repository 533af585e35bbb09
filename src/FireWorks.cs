/*
 * Launches a firework upward with a random velocity and bursts it into fireWorksExplode once it
 * starts coming down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FireWorks : MonoBehaviour {
   private Rigidbody2D myRigidBody;
   private bool hasBurst;
   public GameObject fireWorksExplode;

   private float yForce;
   private float xforce;

	// Use this for initialization
	void Start () {
      myRigidBody = GetComponent<Rigidbody2D>();
      yForce = Random.Range(18f, 28f);
      xforce = Random.Range(-3f, 3f);
      myRigidBody.velocity = new Vector3(xforce, yForce, 0f);

      StartCoroutine(BurstCo());
	}

   IEnumerator BurstCo(){
      // Checked every 0.1 s. A downward speed above 1 means the peak of the arc has passed, and
      // hasBurst stops a second burst.
      if(myRigidBody.velocity.y < -1f && !hasBurst){
         hasBurst = true;
         Burst();
      }
      yield return new WaitForSeconds(0.1f);
      StartCoroutine(BurstCo());
   }

   void Burst() {
      Instantiate(fireWorksExplode, transform.position, transform.rotation);
      Destroy(gameObject);
   }
}
