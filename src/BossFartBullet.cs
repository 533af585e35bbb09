/*
 * Launches a boss projectile with randomized speed and spin, taking its horizontal direction from
 * the boss's facing. It bursts into particles when it touches the player, the ground or a wall.
 */
using UnityEngine;

public class BossFartBullet : MonoBehaviour {

    public float moveSpeedX, moveSpeedY;
    private float rotationForce;
    HulkController theBoss;
    Rigidbody2D myRigidBody;
    public GameObject particlesBlast;

    void Start () {
        myRigidBody = GetComponent<Rigidbody2D>();
        theBoss = FindObjectOfType<HulkController>();
        rotationForce = Random.Range(-360f, 360f);
        moveSpeedY *= Random.Range(0.9f, 1.1f);
        // Multiplying by the boss's x scale mirrors the shot, so a boss scaled to -1 sends a
        // positive moveSpeedX leftward.
        moveSpeedX *= theBoss.transform.localScale.x * Random.Range(0.9f, 1.1f);
        myRigidBody.velocity = new Vector3(moveSpeedX, moveSpeedY, 0);
        myRigidBody.angularVelocity = rotationForce;
	}
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "Ground" || other.tag == "Wall")
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
