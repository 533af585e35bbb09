/*
 * Sends an egg in a straight horizontal line at moveSpeed, which the spawner sets before Start
 * runs, and destroys it with a blast on touching the player, the ground or a wall.
 */
using UnityEngine;

public class CrowEggBullet : MonoBehaviour
{
    public float moveSpeed;
    private float bulletForce; 
    private Rigidbody2D myRigidBody;
    public GameObject particlesBlast;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();

        // The sign of moveSpeed picks the direction, and the vertical speed starts at zero.
        myRigidBody.velocity = new Vector3(moveSpeed, 0f, 0f);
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
