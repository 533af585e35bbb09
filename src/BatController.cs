/*
 * An enemy bat that follows the player once the player comes near and bursts into body parts when
 * its rigidbody is gone. BatCo runs every quarter second. It measures the distance to the player,
 * turns the bat to face the player, switches active on or off and starts the wake animation once.
 * FixedUpdate moves the rigidbody and its holder toward the player while active. When the
 * rigidbody reference no longer exists, it triggers the burst, which can also drop a coin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatController : MonoBehaviour
{
    public float moveSpeed;
    public float wakeUpDistance;
    public bool active;
    public bool awake;
    private bool hasBurst;
    private bool hasPlayedSound;

    public Animator batToMoveAnim;
    public Rigidbody2D batToMoveRigidBody;

    private PlayerController thePlayer;

    /// <summary>
    /// Speed multiplier in the range 0.9 to 1.1, rerolled by each BatCo pass. For example, a
    /// moveSpeed of 4 gives 3.6 to 4.4 units per second.
    /// </summary>
    private float randomNumber;

    public GameObject[] bodyParts;
    public GameObject batHolder;
    public GameObject particleBlast;
    public GameObject coin;

    private AudioSource bats;

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        bats = GetComponent<AudioSource>();
        StartCoroutine(BatCo());
    }

    void FixedUpdate()
    {
        // Unity's bool conversion is false once the Rigidbody2D is destroyed. hasBurst limits that
        // case to a single burst.
        if (batToMoveRigidBody)
        {
            if (active)
            {
                batToMoveRigidBody.transform.position = Vector3.MoveTowards(batToMoveRigidBody.transform.position, thePlayer.transform.position, moveSpeed * randomNumber * Time.deltaTime);

                // The holder copies the rigidbody's position so that the whole bat follows it.
                batHolder.transform.position = batToMoveRigidBody.transform.position;
            }
        }
        else
        {
            if (!hasBurst)
            {
                EnableBodyParts();
            }
        }


    }

    IEnumerator BatCo()
    {
        float distance = Vector2.Distance(batToMoveRigidBody.position, thePlayer.transform.position);
        randomNumber = Random.Range(0.9f, 1.1f);
        // Flipping the x scale makes the sprite face the player.
        if (thePlayer.transform.position.x > batToMoveRigidBody.transform.position.x)
        {
            batToMoveRigidBody.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            batToMoveRigidBody.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        // The bat wakes under wakeUpDistance and sleeps only beyond 17 units. In between, active
        // keeps its previous value.
        if (distance < wakeUpDistance)
        {
            active = true;
            if (!hasPlayedSound)
            {
                // The integer Random.Range excludes its upper bound, so this gives 0 or 1 and the
                // sound plays half the time on the first wake.
                int spookyBats = Random.Range(0, 2);
                if(spookyBats < 1)
                {
                    bats.Play();
                }
                hasPlayedSound = true;
            }
            if (active)
            {
                if(!awake)
                {
                    batToMoveAnim.SetBool("Awake", true);
                    awake = true;
                }
            }
        }
        else if (distance > 17)
        {
            active = false;
        }
        // Each pass restarts itself after the wait, so polling continues only while the rigidbody
        // exists.
        yield return new WaitForSeconds(0.25f);

        if (batToMoveRigidBody)
        {
            StartCoroutine(BatCo());
        }
    }
    void EnableBodyParts()
    {
        hasBurst = true;
        for(int i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].gameObject.SetActive(true);
        }
        Instantiate(particleBlast, batHolder.transform.position, batHolder.transform.rotation);
        // Values 0 to 9 are possible, and only 0 and 1 spawn a coin, a 20% chance.
        int canSpawnCoins = Random.Range(0, 10);
        if(canSpawnCoins < 2)
        {
            Instantiate(coin, batHolder.transform.position, batHolder.transform.rotation);
        }
    }
    
}
