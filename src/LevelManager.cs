/*
 * Copies health, lives, coins and language from GameManager in Start and finds the player and
 * camera, so Start must run before AddHealth is called. AddHealth turns a drop to zero health into
 * a lost life, then either a respawn or game over. AddCoins counts for both the level and the
 * whole game.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public AudioSource healthUpSound;
    public AudioSource coinSound;
    public AudioSource bonusEnter;
    public Text speechText;

    public string textToDisplay;
    public int activeLanguage;
    public int coinCount;
    public int currentHealth;
    public int currentLives;

    private GameManager gameManager;
    private PlayerController thePlayer;
    private CameraController theCamera;

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        thePlayer = FindObjectOfType<PlayerController>();
        theCamera = FindObjectOfType<CameraController>();

        // These are value copies taken once; later changes made here stay in this LevelManager.
        currentHealth = gameManager.currentHealth;
        currentLives = gameManager.currentLives;
        coinCount = gameManager.currentCoins;
        activeLanguage = gameManager.currentGameLanguage;
        // Every scene change ends on a black screen.
        gameManager.FadeIn();
    }

    /// <summary>
    /// At zero health the player loses a life: respawns while lives are left, otherwise the game
    /// is over and goes to the main menu.
    /// </summary>
    public void AddHealth(int healthToAdd)
    {
        currentHealth += healthToAdd;
        // Health 1 plus -2 gives -1: with 2 lives, 1 remains and the player respawns.
        if (currentHealth <= 0)
        {
            currentLives--;
            if (currentLives > 0)
            {
                thePlayer.transform.position = thePlayer.respawnPosition;
                // Without this, the speed of a fall would carry on after the respawn.
                thePlayer.myRigidBody.velocity = Vector2.zero;
                // ResetLevelData's start value.
                currentHealth = 3;
                theCamera.RespawnShake();
            }
            else
            {
                gameManager.gameOver = true;
                gameManager.LoadSceneByName("MainMenu");
            }
        }
    }

    public void AddCoins()
    {
        coinCount++;
        // coinCount is this level's count; totalCoins is the game's.
        gameManager.totalCoins++;
    }

    public void HealthUpSound()
    {
        healthUpSound.Play();
    }

    public void UpdateSpeechText()
    {
        speechText.text = textToDisplay;
    }
}
