/*
 * Holds a rock kinematic until the player is within acitveDistance horizontally, then lets physics
 * drop it. While it touches layer 8 it is pushed left at speed, and it is destroyed on entering a
 * KillPlane trigger.
 */
using UnityEngine;
using System.Collections;

public class FallingRock : MonoBehaviour {

   private Rigidbody2D myRigidBody;
   public float speed;
   public float acitveDistance;
   private PlayerController thePlayer;
   private ShakeCameraController theCameraShaker;
   private AudioSource rockImpactSound;
   private float soundDelay = 1f;
   private bool canPlaySound = true;

	// Use this for initialization
	void Start () {
      myRigidBody = GetComponent<Rigidbody2D>();
      thePlayer = FindObjectOfType<PlayerController>();
      theCameraShaker = GetComponent<ShakeCameraController>();
      rockImpactSound = GetComponent<AudioSource>();
      // The threshold is reduced by 2 once, so a value of 10 releases the rock when the player is
      // less than 8 units away.
      acitveDistance -= 2f;

      StartCoroutine(DropRockCo());
	}

   IEnumerator DropRockCo() {
      // Polled every 0.25 s by the coroutine restarting itself. Each pass in range waits
      // soundDelay and then re-enables the impact sound.
      if(Mathf.Abs(transform.position.x - thePlayer.transform.position.x) < acitveDistance) {
         myRigidBody.isKinematic = false;
         yield return new WaitForSeconds(soundDelay);
         canPlaySound = true;
      }
      yield return new WaitForSeconds(0.25f);
   StartCoroutine(DropRockCo());
   }
	
	void OnCollisionStay2D (Collision2D other) {
      if(other.gameObject.layer == 8){
         myRigidBody.velocity = new Vector3(-speed, myRigidBody.velocity.y, 0f);
      }
	}

   void OnCollisionEnter2D (Collision2D other) {
      // canPlaySound limits the sound and camera shake to one per re-arm.
      if(other.gameObject.layer == 8 && canPlaySound){
         rockImpactSound.Play();
         theCameraShaker.ShakeCamera();
         canPlaySound = false;
      }
   }

   void OnTriggerEnter2D (Collider2D other) {
      if(other.tag == "KillPlane"){
         Destroy(gameObject);
      }
   }
}
