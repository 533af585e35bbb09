/*
 * Gives each player bullet a velocity set by the player's facing and active weapon. On each
 * trigger contact it then decides whether the bullet passes through, is lifted upward or is
 * destroyed.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {

    public float bulletSpeed, sprayRange;
    private Rigidbody2D myRigidBody;
    private PlayerController thePlayer;
    public int damageToGive;

    public GameObject particlesBlast;

    public GameObject waterSplash;

    // Use this for initialization
    void Start () {
        myRigidBody = GetComponent<Rigidbody2D>();

        thePlayer = FindObjectOfType<PlayerController>();

        if (thePlayer != null)
        {
            // A player mirrored to face left flips both the bullet's speed and its sprite.
            if (thePlayer.transform.localScale.x < 0f)
            {
                bulletSpeed = -bulletSpeed;
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            // Weapons other than 0 and 2 always get an upward lift between 10 and sprayRange,
            // while weapons 0 and 2 spread evenly; for example, a sprayRange of 20 gives anywhere
            // from -20 to 20.
            if (thePlayer.activeWeapon != 0 && thePlayer.activeWeapon != 2)
            {
                sprayRange = Random.Range(10f, sprayRange);
            }
            else
            {
                sprayRange = Random.Range(-sprayRange, sprayRange);
            }
        }

        bulletSpeed *= Random.Range(0.8f, 1.2f);

        myRigidBody.velocity = new Vector3(bulletSpeed, sprayRange, 0);
	}

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // When no player was found these tests fail, so enemies and destructibles fall through to
        // the final branch and the bullet is destroyed.
        if (other.tag == "Enemy" && thePlayer != null)
        {
            if (thePlayer.activeWeapon != 3)
            {
                Destroy(gameObject);
            }
            else
            {
                // Weapon 3 keeps going through enemies: a speed of 20 becomes 8 after dividing by
                // 2.5, and the upward force lobs the bullet up.
                bulletSpeed = bulletSpeed / 2.5f;
                myRigidBody.AddForce(new Vector2(0f, 700f));
                myRigidBody.velocity = new Vector3(bulletSpeed, myRigidBody.velocity.y, 0f);
            }
        }
        else if (other.tag == "Destructible" && thePlayer != null)
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
            if (thePlayer.activeWeapon != 3)
            {
                Destroy(gameObject);
            }
            else
            {
                // Destructibles slow a weapon 3 bullet less than enemies do, so 20 becomes about
                // 15.4, and they give a smaller upward push.
                bulletSpeed = bulletSpeed / 1.3f;
                myRigidBody.AddForce(new Vector2(0f, 150f));
                myRigidBody.velocity = new Vector3(bulletSpeed, myRigidBody.velocity.y, 0f);
            }
        }
        else if (other.tag == "Water")
        {
            Instantiate(waterSplash, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        else if (other.tag == "TreasureBox")
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
        }
        else
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
