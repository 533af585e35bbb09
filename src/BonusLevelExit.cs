/*
 * Ends a regular bonus level. Awake removes "Bonus" from the next scene name and hides the three
 * normal background layers. On first contact with the player, it freezes the player, stops the
 * music, saves health, lives and coins into the GameManager, marks fromBonusLevel and asks the
 * GameManager to leave.
 */
using UnityEngine;

public class BonusLevelExit : MonoBehaviour
{
    private GameManager gameManager;

    private PlayerController thePlayer;

    private LevelManager theLevelManager;

    private MusicController theMusicController;

    public GameObject normalBackgroundClouds;
    public GameObject normalBackgroundMiddle;
    public GameObject normalBackgroundClose;

    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
        // For example, "Level3Bonus" becomes "Level3". Every occurrence of "Bonus" is removed.
        gameManager.nextSceneName = gameManager.nextSceneName.Replace("Bonus", string.Empty);
        normalBackgroundClouds.SetActive(false);
        normalBackgroundMiddle.SetActive(false);
        normalBackgroundClose.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        theMusicController = FindObjectOfType<MusicController>();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // hasCollidedWithExit makes the exit run once, even if the collider touches the trigger
        // again.
        if (other.tag == "Player" && !thePlayer.hasCollidedWithExit)
        {
            thePlayer.hasCollidedWithExit = true;
            // fromBonusLevel is set before ExitBonusLevel is called, so the flag is already set
            // when the exit runs.
            gameManager.fromBonusLevel = true;
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            thePlayer.DestroyActions();
            thePlayer.myRigidBody.velocity = Vector3.zero;
            theMusicController.StopLevelMusic();
            theLevelManager.bonusEnter.Play();

            // These copy the current LevelManager values for the next scene.
            gameManager.currentHealth = theLevelManager.currentHealth;
            gameManager.currentLives = theLevelManager.currentLives;
            gameManager.currentCoins = theLevelManager.coinCount;

            gameManager.ExitBonusLevel();
        }
    }
}
