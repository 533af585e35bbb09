/*
 * Polls every 0.2 s for the player coming within whenToFall horizontally, then applies
 * gravityScale and plays startSound once. Once the stone is falling faster than 3 units/s, a crash
 * is armed, and the next trigger it enters spawns particles, plays the fall sound, hides
 * fallingStones, shakes the camera and destroys the stone.
 */
using UnityEngine;
using System.Collections;

public class FallingStoneController : MonoBehaviour {

	 private Rigidbody2D myRigidBody;
    public float gravityScale;
    private bool scaleSet;
    private PlayerController thePlayer;
    private float distanceToPlayer;
    public float whenToFall;

    public GameObject crashParticles;
    public GameObject stompParticles;
    private bool canCrash;
    public GameObject fallingStones;
    private ShakeCameraController theCameraShaker;
    public AudioSource rockFalling;
    public AudioSource startSound;
    private bool soundSet;

	// Use this for initialization
	void Start () {
        thePlayer = FindObjectOfType<PlayerController>();
        myRigidBody = GetComponent<Rigidbody2D>();
        theCameraShaker = GetComponent<ShakeCameraController>();

        StartCoroutine(DropStoneCo());
	}

   IEnumerator DropStoneCo() {
      distanceToPlayer = Mathf.Abs(thePlayer.transform.position.x - transform.position.x);

      // scaleSet makes the gravity change happen only on the first pass in range.
      if (distanceToPlayer < whenToFall && !scaleSet){
         scaleSet = true;
         myRigidBody.gravityScale = gravityScale;
         if(!soundSet) {
            soundSet = true;
            startSound.Play();
         }

      }

      if(myRigidBody.velocity.y < -3f) {
         canCrash = true;
      }
      yield return new WaitForSeconds(0.2f);
      StartCoroutine(DropStoneCo());
   }

   void OnTriggerEnter2D (Collider2D other) {
	  if(other.tag == "Enemy") {
         // Retagging runs before the crash check, so it applies even when the stone is not yet
         // armed.
         transform.gameObject.tag = "Bullet";
      }

      if(canCrash){
         Instantiate(stompParticles, transform.position, transform.rotation);
         rockFalling.Play();
         fallingStones.SetActive(false);
         theCameraShaker.ShakeCamera();
         Instantiate(crashParticles, transform.position, transform.rotation);
         Destroy(gameObject);
      }
   }
}
