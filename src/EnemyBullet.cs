/*
 * Fires a projectile leftward at a randomised speed with a random vertical drift. It is destroyed
 * when no camera sees it, or with a blast on touching the player, the ground or a wall.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public float moveSpeed;
    public float spray;
    private Rigidbody2D myRigidBody;
    public GameObject particlesBlast;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();

        // The negation makes a positive moveSpeed travel left: 5 becomes somewhere between -4 and
        // -6.
        moveSpeed = - moveSpeed * Random.Range(0.8f, 1.2f);
        // spray becomes a random vertical speed between -spray and +spray.
        spray = Random.Range(-spray, spray);

        myRigidBody.velocity = new Vector3(moveSpeed, spray, 0f);
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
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
