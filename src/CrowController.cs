/*
 * Drives a crow that hovers above and just ahead of the player, drops an egg projectile when
 * close, and dies when hit. Update eases the crow toward myTarget. The target's x follows the
 * player every frame, while its y is re-picked every 1 to 3 s by ResetTargetCo, which also
 * re-allows egg laying. When in range, FartBulletEgg sets pauseCounter, which holds the crow
 * still, and Update spawns the egg as the pause runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrowController : MonoBehaviour
{
    private PlayerController thePlayer;

    private CameraController theCamera; 

    private Animator myAnim;

    private Vector2 myTarget;
    public float moveSpeed;
    private float initialMoveSpeed;

    private float pauseCounter;
    private bool hasLayedEgg;

    public GameObject myExplosion;
    public GameObject myFeathers;
    public GameObject myBulletEgg;

    public AudioSource crowSound1;
    public AudioSource crowSound2;

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        theCamera = FindObjectOfType<CameraController>();
        myAnim = GetComponent<Animator>();
        initialMoveSpeed = moveSpeed;
        StartCoroutine(ResetTargetCo());

        CrowScream();
    }

    // Update is called once per frame
    void Update()
    {
        // Lerp by moveSpeed × deltaTime covers a fraction of the remaining distance each frame, so
        // the crow slows as it nears the target; while moveSpeed is 0 it stays put.
        transform.position = Vector2.Lerp(transform.position, myTarget, moveSpeed * Time.deltaTime);
        // The tilt target leans against the facing and grows with speed. At moveSpeed 0 the target
        // is upright, so the crow levels out during the egg pause.
        transform.rotation = Quaternion.Lerp(transform.rotation, new Quaternion(0f, 0f, -moveSpeed * transform.localScale.x / 10f, Quaternion.identity.w), Time.deltaTime);

        if (pauseCounter > 0)
        {
            moveSpeed = 0f;
            pauseCounter -= Time.deltaTime;

            // The egg's speed is 2 × (0.9 to 1.1) × facing, so a crow facing left sends it at
            // about -2. It is set right after Instantiate, before the egg's Start reads it.
            if (pauseCounter < 0)
            {
                hasLayedEgg = true;
                var bulletEgg = Instantiate(myBulletEgg, transform.position, transform.rotation);
                bulletEgg.GetComponent<CrowEggBullet>().moveSpeed = 2f * Random.Range(0.9f, 1.1f) * transform.localScale.x;
            }
        }

        else
        {
            // The crow slows as the player gets farther away: with initialMoveSpeed 5, a distance
            // of 7 gives 4 and a distance of 14 gives 3.
            moveSpeed = initialMoveSpeed - (Vector2.Distance(thePlayer.transform.position, transform.position)/ 7);
            // While the player is invincible the target x stays frozen. Otherwise it sits one unit
            // past the player on the side the crow faces.
            if (!thePlayer.invincible){ myTarget.x = thePlayer.transform.position.x + transform.localScale.x; }

            // A 1-unit dead zone keeps the crow from flipping back and forth while roughly above
            // the player.
            if (Mathf.Abs(thePlayer.transform.position.x - transform.position.x) > 1f)
            {
                if (thePlayer.transform.position.x < transform.position.x)
                {
                    transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                else
                {
                    transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }

        }
        
        // Only ResetTargetCo clears hasLayedEgg, so at most one egg drops per target cycle. The
        // player must also be within 2.4 units horizontally and 3.8 vertically, and not
        // invincible.
        if (hasLayedEgg == false)
        {
            if (Mathf.Abs(transform.position.x - thePlayer.transform.position.x) < 2.4f)
            {
                if ((Mathf.Abs(transform.position.y - thePlayer.transform.position.y) < 3.8f) && (thePlayer.invincible == false))
                {
                    FartBulletEgg();
                }

            }
        }
    }

    private void FartBulletEgg()
    {
        hasLayedEgg = true;
        CrowScream();
        myAnim.SetTrigger("Fart");
        // The crow pauses for 0.3 to 0.5 s before the egg drops.
        pauseCounter = 0.2f + Random.Range(0.1f, 0.3f);
    }

    private void ResetTarget()
    {
        // The hover height is 2 to 3.8 units above the player.
        myTarget.y = thePlayer.transform.position.y + Random.Range(2f, 3.8f);
    }

    private void CrowScream()
    {
        // The integer Range excludes its upper bound, so this yields 0 or 1, an even chance for
        // each sound.
        var hasSound = Random.Range(0, 2);
        if (hasSound == 0)
        {
            crowSound1.pitch = 1f * Random.Range(0.9f, 1.1f);
        crowSound1.Play();
        }
        else
        {
            crowSound2.pitch = 1f * Random.Range(0.9f, 1.1f);
            crowSound2.Play();
        }
    }

    /// <summary>
    /// Each run re-picks the height, waits 1 to 3 s, starts a fresh copy of itself and then clears
    /// hasLayedEgg, so the chain lasts as long as the crow.
    /// </summary>
    IEnumerator ResetTargetCo()
    {
        // This check guards ResetTarget, which reads the player's position.
        if (FindObjectOfType<PlayerController>() != null)
        {
            ResetTarget();
        }
        
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        StartCoroutine(ResetTargetCo());
        hasLayedEgg = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Either a bullet or a stomp kills the crow outright; it has no health.
        if (collision.tag == "Bullet" || collision.tag == "StompBox")
        {
            theCamera.Screenshake(0.5f);
            Instantiate(myExplosion, transform.position, transform.rotation);
            Instantiate(myFeathers, transform.position, transform.rotation);

            Destroy(gameObject);
        }
    }
}
