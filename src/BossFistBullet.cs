/*
 * Fires a boss fist straight along x in the boss's facing direction, spinning the same way. It is
 * destroyed with a particle burst when it hits the player or a wall.
 */
using UnityEngine;

public class BossFistBullet : MonoBehaviour {

    public float moveSpeedX;
    private float rotationForce;
    HulkController theBoss;
    Rigidbody2D myRigidBody;
    public GameObject particlesBlast;

    void Start () {
        myRigidBody = GetComponent<Rigidbody2D>();
        theBoss = FindObjectOfType<HulkController>();
        // With the boss at x scale -1 this gives -480 degrees per second, which reverses the spin
        // to match the flipped throw.
        rotationForce = 480f * theBoss.transform.localScale.x;
        moveSpeedX *= theBoss.transform.localScale.x * Random.Range(0.9f, 1.1f);
        myRigidBody.velocity = new Vector3(moveSpeedX, 0, 0);
        myRigidBody.angularVelocity = rotationForce;
	}
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "Wall")
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
