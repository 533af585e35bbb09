/*
 * Fires a projectile at a fixed horizontal speed and a vertical speed varied by ±10%, with a
 * random spin of -360 to 360 degrees per second. It is destroyed with a blast on touching the
 * player, the ground or a wall.
 */
using UnityEngine;

public class ChipTrippleBullet : MonoBehaviour
{
    public float moveSpeedX;
    public float moveSpeedY;
    private float rotationForce;
    private Rigidbody2D myRigidBody;
    public GameObject particlesBlast;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();

        rotationForce = Random.Range(-360f, 360f);
        moveSpeedY = moveSpeedY * Random.Range(0.9f, 1.1f);

        // Only the vertical speed and the spin are randomised; moveSpeedX is used as set.
        myRigidBody.velocity = new Vector3(moveSpeedX, moveSpeedY, 0f);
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
