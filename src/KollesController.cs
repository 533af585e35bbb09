/*
 * Runs a boss fight that stays idle until another object sets isAlive to true. FixedUpdate then
 * eases the camera offset, walks the boss back and forth between leftMax and rightMax, and starts
 * a FireWild volley whenever the player climbs above y = 0. Each bullet hit in OnTriggerEnter2D
 * costs 4 health, flashes the sprite red, redraws the ten-heart meter, fires one chip and shortens
 * breakTime. The first hit after each jump also swaps the two KollesMovingGrounds platforms. The
 * coroutines share the running and isShooting flags, so volleys, hit responses and the patrol all
 * toggle the same movement state. At zero health BossDeath plays a timed explosion sequence, ends
 * the level and destroys the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KollesController : MonoBehaviour {

    private PlayerController thePlayer;
    private bool movePlayer;
    private LevelManager theLevelManager;

    public string[] firstTextToDisplay;
    public string[] secondTextToDisplay;

    /// <summary>
    /// Shown as ten hearts of 10 points each, and every bullet hit removes 4. Starting from 100,
    /// the boss takes 25 hits.
    /// </summary>
    public int myHealth;
    /// <summary>
    /// This is the pause both firing coroutines wait before the boss moves again. Each bullet hit
    /// lowers it by 0.05 while it is above minBreakTime, so the boss rests less as the fight goes
    /// on.
    /// </summary>
    public float breakTime;
    public float minBreakTime;

    public float moveSpeed;
    private Rigidbody2D myRigidBody;
    public Animator myAnimator;
    private ShakeCameraController theCameraShaker;

    public Transform leftMax;
    public Transform rightMax;
    /// <summary>
    /// Starts false, so the first patrol leg heads toward leftMax.
    /// </summary>
    private bool movingRight;
    /// <summary>
    /// This is the shared movement switch. FixedUpdate patrols only while it is true, and FireWild
    /// and FireSingleChip clear it and later set it again.
    /// </summary>
    public bool running;

    public Image heart1;
    public Image heart2;
    public Image heart3;
    public Image heart4;
    public Image heart5;
    public Image heart6;
    public Image heart7;
    public Image heart8;
    public Image heart9;
    public Image heart10;
    public Sprite heartFull;
    public Sprite heartEmpty;
    /// <summary>
    /// While false, FixedUpdate does nothing and bullet hits are ignored. It is cleared again on
    /// death, so later hits cannot start BossDeath a second time.
    /// </summary>
    public bool isAlive;

    public Transform bulletSpawnTransform;
    public GameObject myBullet;
    public GameObject trippleChips;
    /// <summary>
    /// Blocks FixedUpdate from starting a second FireWild volley while one is still running.
    /// </summary>
    private bool isShooting;

    private SpriteRenderer theSpriteRenderer;
    public float flashLength;
    private bool injured;
    public GameObject deathParticles;
    public GameObject hitParticles;
    public GameObject saltParticles;

    /// <summary>
    /// Counts FireWild volleys. The 12th volley shows the first speech line, and every 8th volley
    /// spawns a witch.
    /// </summary>
    private int bashcounter;

    Transform witchSpawner;
    public GameObject witch;

    public int numberOfExplosions;
    public float timeBetweenExplosions;
    public GameObject bossExplosion;
    public GameObject bossBlast;
    public GameObject bossParts;
    public GameObject thunderPanel;
    public GameObject hugeBullet;
    public GameObject bossLevelEnd;
    private CameraController theCamera;

    public KollesMovingGrounds leftGround;
    public KollesMovingGrounds rightGround;

    //Variables for the Hit Meter
    private float hitCounter;
    private MusicController theMusicController;
    public GameObject bossUI;

	void Start () {
        theCamera = FindObjectOfType<CameraController>();
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        myRigidBody = GetComponent<Rigidbody2D>();
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        myAnimator = GetComponent<Animator>();
        // The spawner is looked up by object name, so the scene must contain an object called
        // WitchSpawner. Otherwise reading transform from the null result throws.
        witchSpawner = GameObject.Find("WitchSpawner").transform;
        running = true;
        theCameraShaker = GetComponent<ShakeCameraController>();
        theMusicController = FindObjectOfType<MusicController>();
        // The boss starts facing left, using the same negative x scale that FixedUpdate sets for
        // leftward velocity.
        transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
    }

    void FixedUpdate()//FixedUpdate because of Rigidbody move
    {
        // Nothing moves, fires or steers the camera until isAlive is set, which keeps the boss
        // idle during the intro.
        if (isAlive)
        {
            //Camera movement
            if (thePlayer.transform.position.x < transform.position.x)
            {
                theCamera.theCamera.OffsetX = Mathf.Lerp(theCamera.theCamera.OffsetX, 0.6f, Time.deltaTime);
            }
            else
            {
                theCamera.theCamera.OffsetX = Mathf.Lerp(theCamera.theCamera.OffsetX, -0.6f, Time.deltaTime);
            }
            // The vertical offset eases toward -0.5 only while the player is more than 2.4 units
            // above the boss, and back toward 0.1 otherwise.
            if (thePlayer.transform.position.y > transform.position.y + 2.4f)
            {
                theCamera.theCamera.OffsetY = Mathf.Lerp(theCamera.theCamera.OffsetY, -0.5f, Time.deltaTime);

            }
            else
            {
                theCamera.theCamera.OffsetY = Mathf.Lerp(theCamera.theCamera.OffsetY, 0.1f, Time.deltaTime);
            }
            //-------------------------
            //Movement Update
                if (running)
                {
                    myAnimator.SetBool("Run", true);
                    if (movingRight)
                    {
                        myRigidBody.velocity = new Vector3(moveSpeed, myRigidBody.velocity.y, 0f);
                        if (transform.position.x >= rightMax.position.x)
                        {
                            movingRight = false;
                        }
                    }
                    else
                    {
                        myRigidBody.velocity = new Vector3(-moveSpeed, myRigidBody.velocity.y, 0f);
                        if (transform.position.x <= leftMax.position.x)
                        {
                            movingRight = true;
                        }
                    }
                }
                else
                {
                    myAnimator.SetBool("Run", false);
                    // Zeroes the whole velocity, including the vertical part, while the boss
                    // stands still to fire.
                    myRigidBody.velocity = Vector3.zero;
                }
            
            //Flip Koles
            if(myRigidBody.velocity.x > 0)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (myRigidBody.velocity.x < 0)
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            //Fire bullets when player is in the upper air
                if(thePlayer.transform.position.y > 0.0f && !isShooting)
                {
                    isShooting = true;
                    StartCoroutine(FireWild());
                }
        }
        
    }

    //Detect bullet collisions
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet" && isAlive)
        {
            
            // Only objects tagged Bullet that also carry a BulletController deal damage and
            // trigger the hit response.
            if (other.gameObject.GetComponent<BulletController>() != null)
            {
                //this makes sure it's a bullet
                myHealth -= 4;

                //Instantiate Particles
                Instantiate(hitParticles, other.transform.position, other.transform.rotation);

                //Flash Red
                theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
                StartCoroutine(ResetColor());

                UpdateHeartMeter();
                StartCoroutine(FireSingleChip());
                // FireSingleChip resets hitCounter to 0, 1.6 seconds after the boss starts running
                // again. The first hit after a reset takes it to -1 and switches the platforms. A
                // second hit before the next reset takes it to -2 and does not.
                hitCounter--;

                

                if (hitCounter == -1)
                {
                    leftGround.SwitchPositions();
                    rightGround.SwitchPositions();
                    theCameraShaker.ShakeCamera();
                }
                

                // The test uses the value before subtracting. For example, 0.52 with a minimum of
                // 0.5 becomes 0.47, and then it stops shrinking.
                if (breakTime > minBreakTime)
                {
                    breakTime -= 0.05f;
                }
            }

            // Clearing isAlive first means this block runs once, and FixedUpdate and further hits
            // stop at the same moment.
            if (myHealth <= 0 && isAlive)
            {
                isAlive = false;
                thePlayer.invincible = true;
                thePlayer.canMove = false;
                //Instantiate particles in the Coroutine bellow
                StartCoroutine(BossDeath());
                theCameraShaker.ShakeCamera();
                theMusicController.StopLevelMusic();
            }
        }
    }

    //Coroutine to fire at player, initiated every time she is hit
    IEnumerator FireSingleChip()
    {
        running = false; //Make sure that koles is on the ground, check Luxem boss controller for better description
        // The two end-of-frame waits put one frame between stopping and the jump trigger, and
        // another between the jump and the shot.
        yield return new WaitForEndOfFrame();
        myAnimator.SetTrigger("Jump");
        yield return new WaitForEndOfFrame();
        Instantiate(myBullet, bulletSpawnTransform.position, bulletSpawnTransform.rotation);
        Instantiate(saltParticles, bulletSpawnTransform.position, bulletSpawnTransform.rotation);

        // This can overlap a FireWild volley. Whichever coroutine writes running last decides
        // whether the boss patrols.
        yield return new WaitForSeconds(breakTime);
        running = true;

        yield return new WaitForSeconds(1.6f);
        hitCounter = 0; //Start counting hits every time she jumps.
    }

    /// <summary>
    /// Volley sequence: stop, wait about breakTime, jump and throw the triple chips, then after
    /// another breakTime / 3 allow the next volley.
    /// </summary>
    IEnumerator FireWild()
    {
        running = false;
        // The random factor varies the pause by up to 10% either way. For example, a breakTime of
        // 1 gives a wait between 0.9 and 1.1 seconds.
        yield return new WaitForSeconds(breakTime * Random.Range(0.9f, 1.1f));
        // Checked again after the wait because the boss may have died during it.
        if (isAlive)
        {
            myAnimator.SetTrigger("Jump");

            yield return new WaitForEndOfFrame();


            Instantiate(trippleChips, bulletSpawnTransform.position, bulletSpawnTransform.rotation);
            Instantiate(saltParticles, bulletSpawnTransform.position, bulletSpawnTransform.rotation);
            bashcounter++;
            // The line is picked by activeLanguage, so firstTextToDisplay needs an entry for every
            // language index.
            if (bashcounter == 12)
            {
                theLevelManager.textToDisplay = firstTextToDisplay[theLevelManager.activeLanguage];
                theLevelManager.UpdateSpeechText();
            }

            // The counter is incremented before this test, so witches appear on volleys 8, 16, 24
            // and so on, never on a zeroth volley.
            if (bashcounter % 8 == 0)
            {
                Instantiate(witch, witchSpawner.position, witchSpawner.rotation);
            }
        }
        yield return new WaitForSeconds(breakTime / 3f);

        // After death isShooting is left true, so no further volley can start.
        if (isAlive)
        {
            isShooting = false;
            // The boss resumes running once the player is back down at y = 0 or below; otherwise
            // the next FixedUpdate starts another volley.
            if (thePlayer.transform.position.y <= 0.0f)
            {
                running = true;
            }
        }
        

    }

    /// <summary>
    /// Centres the camera on the boss, freezes the player facing it, releases hugeBullet and lowers
    /// both platforms. It then runs numberOfExplosions timed explosions, and the last one ends the
    /// level.
    /// </summary>
    IEnumerator BossDeath()
    {
        theCamera.theCamera.AddCameraTarget(transform, 0.4f, 0.4f, 5f, Vector2.zero);
        bossUI.SetActive(false);
        moveSpeed = 0.0f;
        myAnimator.SetBool("Run", false);

        thePlayer.canMove = false;
        thePlayer.invincible = true;
        thePlayer.myRigidBody.velocity = Vector3.zero;

        // Turns player and boss toward each other, using the same scale sign convention as the
        // patrol flip.
        if (transform.position.x > thePlayer.transform.position.x)
        {
            thePlayer.transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            thePlayer.transform.localScale = new Vector3(-1f, 1f, 1f);
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        theCameraShaker.shakeAmount = 0.2f;

        hugeBullet.SetActive(true);
        leftGround.GoDown();
        rightGround.GoDown();

        // Example with timeBetweenExplosions at 0.5: the first wait is about 0.45 plus or minus
        // 0.2, the next about 0.40 plus or minus 0.2, so explosions come faster. Mathf.Abs keeps
        // the wait non-negative once the value drops below zero.
        for (int i=0; i < numberOfExplosions; i++)
        {
            theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
            timeBetweenExplosions -= 0.05f;
            // The position is chosen before the wait. Each explosion lands within 1 unit sideways
            // of where the boss stood when the step began, and up to 2 units above it.
            Vector3 spawnPosition = new Vector3(transform.position.x + Random.Range(-1f, 1f), transform.position.y + Random.Range(0f, 2f), 0f);
            yield return new WaitForSeconds(Mathf.Abs(timeBetweenExplosions + Random.Range(-0.2f, 0.2f)));
            Instantiate(bossExplosion, spawnPosition, transform.rotation);
            theCameraShaker.ShakeCamera();
            StartCoroutine(ResetColor());

            // The second speech line appears only if numberOfExplosions is greater than 6.
            if (i == 6)
            {
                theLevelManager.textToDisplay = secondTextToDisplay[theLevelManager.activeLanguage];
                theLevelManager.UpdateSpeechText();
            }
                

            // Destroying the boss on the last step also stops every coroutine it started. The 0.3
            // second wait keeps the thunder panel visible before it is hidden.
            if (i == numberOfExplosions - 1)
            {
                theCameraShaker.shakeAmount = 1.0f;

                thunderPanel.SetActive(true);
                Instantiate(bossBlast, new Vector3(transform.position.x, transform.position.y + 1f, 0f), transform.rotation);
                Instantiate(deathParticles, transform.position, transform.rotation);
                Instantiate(bossParts, transform.position, transform.rotation);
                theCameraShaker.ShakeCamera();

                yield return new WaitForSeconds(0.3f);
                bossLevelEnd.SetActive(true);
                theCamera.theCamera.FollowHorizontal = false;
                theCamera.theCamera.FollowVertical = false;
                
                thunderPanel.SetActive(false);
                GameManager.instance.BeatBoss(3);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Turns the sprite back to white after flashLength. If myRigidBody is missing, the colour is
    /// left as it is.
    /// </summary>
    IEnumerator ResetColor()
    {
        if (myRigidBody != null)
        {
            yield return new WaitForSeconds(flashLength);
            theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    //Function to update the Heart meter on screen.
    //Called every time Koles is hit.
    public void UpdateHeartMeter()
    {
        // Thresholds step down by 10, and each lower band empties one more heart, counting down
        // from heart10. For example, 96 and 92 keep all hearts full, 88 empties heart10 and 76
        // empties heart9 and heart10. Only the top band sets hearts to full.
        if (myHealth >= 90)
        {
            heart1.sprite = heartFull;
            heart2.sprite = heartFull;
            heart3.sprite = heartFull;
            heart4.sprite = heartFull;
            heart5.sprite = heartFull;
            heart6.sprite = heartFull;
            heart7.sprite = heartFull;
            heart8.sprite = heartFull;
            heart9.sprite = heartFull;
            heart10.sprite = heartFull;

        }
        else if (myHealth >= 80)
        {
            heart10.sprite = heartEmpty;
        }
        else if (myHealth >= 70)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
        }
        else if (myHealth >= 60)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
        }
        else if (myHealth >= 50)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
        }
        else if (myHealth >= 40)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
        }
        else if (myHealth >= 30)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
        }
        else if (myHealth >= 20)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
        }
        else if (myHealth >= 10)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
            heart3.sprite = heartEmpty;
        }
        else if (myHealth >= 1)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
            heart3.sprite = heartEmpty;
            heart2.sprite = heartEmpty;
        }
        else if (myHealth <= 0)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
            heart3.sprite = heartEmpty;
            heart2.sprite = heartEmpty;
            heart1.sprite = heartEmpty;
        }
    }
}
