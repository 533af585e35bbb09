/*
 * Makes a fish leap straight up while the player is within distanceToAwake, and tilts it to match
 * its vertical speed. AwakeFishCo polls every 0.2 seconds and calls FishJump, which clears
 * canJump, so later polls wait a random interval before allowing another jump. The tilt in Update
 * sets outOfWater, which OnTriggerEnter2D uses to spawn one splash when the fish reaches water.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class FishController : MonoBehaviour
{
    PlayerController thePlayer;

    public float distanceToAwake;

    public float forceY;

    Rigidbody2D myRigidBody;

    bool outOfWater;

    public GameObject splashParticle;

    public GameObject burstParticle;

    public float timeBetweenJumps;

    AudioSource fishBiteSound;

    Vector3 initialPosition;

    bool awake;
    bool canJump;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        fishBiteSound = GetComponent<AudioSource>();
        thePlayer = FindObjectOfType<PlayerController>();
        // This is the height the fish is snapped back up to if it ends up below it.
        initialPosition = transform.position;
        canJump = true;
        StartCoroutine(AwakeFishCo());
    }

    // Update is called once per frame
    void Update()
    {
        if (awake == true)
        {
            // Rotate the fish as it falls
            if (myRigidBody.velocity.y < 0)
            {
                // Lerp clamps its factor to 0..1, so the tilt grows with fall speed and tops out
                // at 12 units per second; for example, falling at 6 gives 45 degrees.
                float rotationZ = Mathf.Lerp(0f, 90, Mathf.Abs(myRigidBody.velocity.y / 12f));
                // Rotate the EnemyFish by the calculated Z-axis angle
                transform.rotation = Quaternion.Euler(0f, 0f, rotationZ);

                // Only a fall of at least 12 units per second reaches exactly 90, so slower falls
                // never arm the splash.
                if (rotationZ == 90)
                {
                    outOfWater = true;
                }
            }
            
            else if (myRigidBody.velocity.y > 0)
            {
                float rotationZ = Mathf.Lerp(0f, -90, Mathf.Abs(myRigidBody.velocity.y / 12f));
                // Rotate the EnemyFish by the calculated Z-axis angle
                transform.rotation = Quaternion.Euler(0f, 0f, rotationZ);
            }
        }
    }

    IEnumerator AwakeFishCo()
    {
        if (transform.position.y < initialPosition.y)
        {
            transform.position = new Vector3(transform.position.x, initialPosition.y, 0);
        }

        if (Vector2.Distance(transform.position, thePlayer.transform.position ) < distanceToAwake)
        {
            awake = true;

            // After a jump canJump is false, so this poll waits 0.8 to 1.2 times timeBetweenJumps
            // and re-enables jumping instead; the next jump comes on a later poll.
            if (canJump == true)
            {
                FishJump();
                gameObject.layer = LayerMask.NameToLayer("Enemies");
            }
            else
            {
                yield return new WaitForSeconds(timeBetweenJumps * Random.Range(.8f, 1.2f));
                canJump = true;
            }
        }
        else
        {
            awake = false;
        }

        // Call the function again after a short delay
        yield return new WaitForSeconds(.2f);
        StartCoroutine(AwakeFishCo());
    }

    void FishJump()
    {
        if (transform.position.y < initialPosition.y)
        {
            transform.position = new Vector3(transform.position.x, initialPosition.y, 0);
        }

        canJump = false;
        // This replaces the whole velocity, horizontal part included, with an upward speed within
        // 10 percent of forceY.
        myRigidBody.velocity = new Vector3(0, forceY * Random.Range(.9f, 1.1f), 0);
        fishBiteSound.Play();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Water" && outOfWater == true)
        {
            Instantiate(splashParticle, transform.position, transform.rotation);
            // Clearing the flag limits each fast fall to one splash, even if the fish touches
            // Water again.
            outOfWater = false;
        }

        if (other.tag == "Bullet")
        {
            Instantiate(burstParticle, transform.position, transform.rotation);
        }
    }
}
