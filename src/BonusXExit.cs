/*
 * Ends bonus level X. Awake sets the next scene to "Level19Bonus" and sets dayTime to 2. On the
 * player's first contact, it freezes the player, stops the music and saves health, lives and
 * coins. It then clears fromBonusLevel and calls ExitBonusLevelX.
 */
using UnityEngine;

public class BonusXExit : MonoBehaviour
{
    private GameManager gameManager;

    private PlayerController thePlayer;

    private LevelManager theLevelManager;

    private MusicController theMusicController;

    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
        gameManager.nextSceneName = "Level19Bonus";
        gameManager.dayTime = 2;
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
        // The shared hasCollidedWithExit flag stops repeated triggers from exiting twice.
        if (other.tag == "Player" && !thePlayer.hasCollidedWithExit)
        {
            thePlayer.hasCollidedWithExit = true;
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            thePlayer.DestroyActions();
            thePlayer.myRigidBody.velocity = Vector3.zero;
            theMusicController.StopLevelMusic();
            theLevelManager.bonusEnter.Play();

            gameManager.currentHealth = theLevelManager.currentHealth;
            gameManager.currentLives = theLevelManager.currentLives;
            gameManager.currentCoins = theLevelManager.coinCount;

            // This is cleared, unlike the regular exit, before ExitBonusLevelX runs.
            gameManager.fromBonusLevel = false;
            gameManager.ExitBonusLevelX();
        }
    }
}
