/*
 * Makes a cat jump when the player comes within a randomized range, turning it by which side the
 * player is on, then waits before it can jump again. A second loop keeps the falling animation
 * matched to the cat's vertical velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatController : MonoBehaviour {

    private PlayerController thePlayer;
    private float distanceToPlayer;
    public float jumpForceX, jumpForceY;
    public float awakeDistance;
    private Animator myAnim;
    private bool animPlayed;
    private Rigidbody2D myRigidBody;
    public float timeBetweenAwakes;
    private float counter;

    AudioSource catSound;
    public AudioSource miawSound;

    // Use this for initialization
    void Start () {
        thePlayer = FindObjectOfType<PlayerController>();
        myAnim = GetComponent<Animator>();
        myRigidBody = GetComponent<Rigidbody2D>();
        catSound = GetComponent<AudioSource>();
        // Each cat gets its own range and rest time, varied by up to 10 percent, so a group does
        // not react in unison.
        awakeDistance *= Random.Range(0.9f,1.1f);
        timeBetweenAwakes *= Random.Range(0.9f, 1.1f);
        StartCoroutine(CatCo());
        StartCoroutine(CatAnim());
    }

    IEnumerator CatAnim()
    {
        if (myRigidBody.velocity.y < 0f)
        {
            myAnim.SetBool("Jump", false);
            myAnim.SetBool("IsFalling", true);
        }
        else
        {
            myAnim.SetBool("IsFalling", false);
        }
        // Waiting one frame and then starting a fresh copy makes this check run every frame for
        // the object's lifetime.
        yield return null;
        StartCoroutine(CatAnim());
    }

    IEnumerator CatCo()
    {
            // This runs every 0.25 seconds, and the next check starts only after this run,
            // including any rest, has finished.
            distanceToPlayer = Vector2.Distance(transform.position, thePlayer.transform.position);

            if (distanceToPlayer < awakeDistance && !animPlayed)
            {
                //Make the cat face the player
                if (thePlayer.transform.position.x > transform.position.x)
                {
                    transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                else
                {
                    transform.localScale = new Vector3(1f, 1f, 1f);
                }

                //Start the cat jump
                myAnim.SetBool("Jump", true);
                animPlayed = true;
                catSound.pitch = Random.Range(1.7f, 1.9f);
                catSound.Play();
                miawSound.Play();

                myRigidBody.isKinematic = false;
                // The x velocity uses the negated scale. With the player on the right, a scale of
                // -1 gives +jumpForceX, and then the whole vector is multiplied by a random factor
                // between 0.8 and 1.2.
                myRigidBody.velocity = new Vector3(jumpForceX * -transform.localScale.x, jumpForceY, 0f) * Random.Range(0.8f, 1.2f);

                yield return new WaitForSeconds(timeBetweenAwakes);

                animPlayed = false;
            }
            yield return new WaitForSeconds(0.25f);
        StartCoroutine(CatCo());
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "KillPlane")
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Only a contact made with zero vertical speed counts as a landing and returns the cat to
        // idle.
        if (myRigidBody.velocity.y == 0f)
        {
            myAnim.SetBool("IsFalling", false);
            myAnim.SetTrigger("Idle");
        }
    }
}
