/*
 * Level goal. When the player touches it, LevelEndCo freezes the player and plays the sign,
 * chimney, fireworks, music and dance sequence, then sends the player running right with the
 * camera no longer following. It then copies coins and lives into GameManager, records the level,
 * its sigi and cave flags, and unlocks the next level. Finally it saves and loads the LevelSelect
 * scene. In the scene named Level0, the goal is moved to x = 132 on start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEnd : MonoBehaviour
{

    private GameManager gameManager;
    private PlayerController thePlayer;
    private PauseScreen thePauseScreen;
    private CameraController theCamera;
    private LevelManager theLevelManager;

    public float waitToMove;

    private bool movePlayer;

    public float waitToFart;

    public Animator signAnim;
    public Animator chimneyAnim;
    public GameObject chimneySmoke;
    public GameObject chipVanParticle;
    public AudioSource signSound;
    public AudioSource blingSound;
    public Transform fireWorksSource;
    private MusicController theMusicController;
    private ShakeCameraController cameraShaker;
    private ObjectsTrackingController theController;

    private int levelTime;


    void Awake()
    {
        // Fetched in Awake so GameManager is available before any Start runs.
        gameManager = FindObjectOfType<GameManager>();
    }

    void Start ()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        thePauseScreen = FindObjectOfType<PauseScreen>();
        theCamera = FindObjectOfType<CameraController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        cameraShaker = GetComponent<ShakeCameraController>();
        theMusicController = FindObjectOfType<MusicController>();

        if (SceneManager.GetActiveScene().name == "Level0")
        {
            transform.position = new Vector3(132f, transform.position.y, transform.position.z);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (FindObjectOfType<ObjectsTrackingController>() != null)
            {
                theController = FindObjectOfType<ObjectsTrackingController>();
                Destroy(theController.gameObject);
            }
            StartCoroutine(LevelEndCo());
        }
        
    }

    public IEnumerator LevelEndCo()
    {
        // Freezes the player, stops them and makes them invincible for the whole end sequence.
        thePlayer.canMove = false;
        thePlayer.invincible = true;
        thePlayer.myRigidBody.velocity = Vector3.zero;
        signAnim.SetTrigger("CloseSign");
        chimneyAnim.SetTrigger("Shake");
        signSound.Play();
        yield return new WaitForSeconds(0.5f);
        Instantiate(chipVanParticle, fireWorksSource.position, fireWorksSource.rotation);
        cameraShaker.ShakeCamera();
        theMusicController.PlayStingerMusic();
        theMusicController.StopLevelMusic();
        blingSound.Play(); 
        yield return new WaitForSeconds(0.1f);
        thePlayer.myAnimator.SetBool("Dance", true);
        // The dance lasts waitToFart plus 0.3 seconds, then the player stops dancing and Fart is
        // called.
        yield return new  WaitForSeconds(waitToFart + 0.3f);
        thePlayer.myAnimator.SetBool("Dance", false);
        thePlayer.Fart();
        yield return new WaitForSeconds(waitToMove);
        // With camera following turned off and runRight set, the player runs out of a fixed view.
        theCamera.theCamera.FollowHorizontal = false;
        theCamera.theCamera.FollowVertical = false;
        thePlayer.runRight = true;
        thePlayer.DestroyActions();
        thePauseScreen.DestroyActions();

        gameManager.currentCoins = theLevelManager.coinCount;
        gameManager.currentLives = theLevelManager.currentLives;

        //To register in which game level we are, remember that Scenes 0-2 are systems, so game levels start at scene 3, then subtract 3 from the buildIndex
        gameManager.lastPlayedLevel = SceneManager.GetActiveScene().buildIndex - 3;

        //To register Sigi in the level
        if (gameManager.allSigisFound)
        {
            // Uses the index computed above. For example, build index 5 gives level 2, so these
            // arrays are indexed from level 0.
            gameManager.sigiFoundInLevels[gameManager.lastPlayedLevel] = true;
        }

        if (gameManager.caveFoundInCurrentLevel)
        {
            gameManager.cavesFound[gameManager.lastPlayedLevel] = true;
        }

        // Unlocks the following level, so unlockedLevels needs a slot one past the index of the
        // last level that can be completed.
        gameManager.unlockedLevels[gameManager.lastPlayedLevel + 1] = true;

        if(gameManager.lastPlayedLevel == 0)
        {
            gameManager.gameOver = false;
        }
        
        // All progress flags are set before these save and stats calls, and the scene load comes
        // last.
        gameManager.SaveProgress();
        gameManager.SaveTime();
        gameManager.AddCoinStats();
        gameManager.AddZombieStats();
        gameManager.nextSceneName = "LevelSelect";
        gameManager.LoadSceneByName(gameManager.nextSceneName);
    }

}
