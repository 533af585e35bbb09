/*
 * Drops a platform after the player lands on it from above: the collision starts a delayed fall
 * and a polling loop that, once the platform sinks below y = -20, makes it kinematic again and
 * moves it to the OtherPlatforms layer.
 */
using UnityEngine;
using System.Collections;

public class FallingPlatform : MonoBehaviour {

   private Rigidbody2D myRigidBody;
   private BoxCollider2D myBoxCollider;
   private PlayerController thePlayer;

   public float fallDelay;
   public float collisionDistance;

	// Use this for initialization
	void Start () {
      myRigidBody = GetComponent<Rigidbody2D>();
      myBoxCollider = GetComponent<BoxCollider2D>();
      thePlayer = FindObjectOfType<PlayerController>();
	}
	
	void OnCollisionEnter2D (Collision2D other) {
	   if(other.gameObject.tag == "Player"){
         // Only counts as a landing when the player's pivot is more than collisionDistance above
         // the platform's pivot and the player isn't rising, so hits from the side or underneath
         // don't start the fall.
         if(other.transform.position.y > transform.position.y + collisionDistance){
            if(thePlayer.myRigidBody.velocity.y <= 0){
               StartCoroutine(Fall());
               StartCoroutine(CheckPlatformPosition());
            }
         }
      }
	}

   IEnumerator Fall(){
      yield return new WaitForSeconds(fallDelay);
      myBoxCollider.usedByEffector = false;
      myRigidBody.isKinematic = false;
      yield return new WaitForSeconds(1f);
      gameObject.layer = LayerMask.NameToLayer("Destructibles");
   }

   IEnumerator CheckPlatformPosition (){
      yield return new WaitForSeconds(0.25f);
      if(transform.position.y < -20){
         myRigidBody.isKinematic = true;
         myBoxCollider.usedByEffector = true;
         gameObject.layer = LayerMask.NameToLayer("OtherPlatforms");
      }
      StartCoroutine(CheckPlatformPosition());
   }
}
