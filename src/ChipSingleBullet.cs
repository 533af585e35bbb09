/*
 * Launches a spinning projectile in an upward arc toward the player's side, and destroys it with a
 * blast when it touches the player, the ground or a wall.
 */
using UnityEngine;

public class ChipSingleBullet : MonoBehaviour
{
    public float moveSpeed;
    private PlayerController thePlayer;
    private Rigidbody2D myRigidBody;
    public GameObject particlesBlast;
    private float rotationForce = 720f;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();

        thePlayer = FindObjectOfType<PlayerController>();

        // A spread of ±4% keeps several copies from flying in identical arcs.
        moveSpeed = moveSpeed * Random.Range(0.96f, 1.04f);

        if (thePlayer != null)
        {
            // The horizontal direction comes from the player's x compared with the bullet's. The
            // upward speed is twice the horizontal one, so moveSpeed 3 launches at (±3, 6). The
            // spin sign flips along with the direction.
            if (thePlayer.transform.position.x < transform.position.x)
            {
                myRigidBody.velocity = new Vector3(-moveSpeed, moveSpeed * 2f, 0f);
                myRigidBody.angularVelocity = rotationForce;
            }
            // With >=, a player at exactly the same x sends the bullet right, so just one of the
            // two branches runs.
            if (thePlayer.transform.position.x >= transform.position.x)
            {
                myRigidBody.velocity = new Vector3(moveSpeed, moveSpeed * 2f, 0f);
                myRigidBody.angularVelocity = -rotationForce;
            }
        }
        else
        {
            // With no player in the scene, the bullet is launched to the left.
            myRigidBody.velocity = new Vector3(-moveSpeed, moveSpeed * 2f, 0f);
            myRigidBody.angularVelocity = rotationForce;
        }

       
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
