/*
 * Launches a projectile up and to the left with a speed based on ChimneyController.bulletForce,
 * and replaces it with a blast effect when it hits the player, the ground or a wall.
 */
using UnityEngine;

public class FireCoachBullet : MonoBehaviour {
   private float moveSpeed;
   private float bulletForce;

   private Rigidbody2D myRigidBody;
   public GameObject particlesBlast;
	// Use this for initialization
	void Start () {
      myRigidBody = GetComponent<Rigidbody2D>();
      bulletForce = FindObjectOfType<ChimneyController>().bulletForce;
      // Randomized by up to 10% either way, so a bulletForce of 10 gives 9 to 11. The vertical
      // speed is twice the horizontal speed.
      moveSpeed = bulletForce * Random.Range(.9f, 1.1f);
      myRigidBody.velocity = new Vector3(-moveSpeed, moveSpeed * 2, 0f);
	}

	void OnTriggerEnter2D (Collider2D other) {
      if(other.tag == "Player" || other.tag == "Ground" || other.tag == "Wall"){
         Instantiate(particlesBlast, transform.position, transform.rotation);
         Destroy(gameObject);
      }
   }
}
