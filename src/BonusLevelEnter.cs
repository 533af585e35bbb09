/*
 * Starts a bonus level when the player touches this trigger. It freezes the player, stops the
 * level music and copies health, lives and coins into the GameManager, which carries them between
 * scenes. In a scene reloaded after bonus level X, Start instead puts the player here and removes
 * the entrance.
 */
using UnityEngine;

public class BonusLevelEnter : MonoBehaviour
{
    private GameManager gameManager;

    private PlayerController thePlayer;

    private LevelManager theLevelManager;

    private MusicController theMusicController;

    public bool bonusLevelX;

    /// <summary>
    /// Looked up in Awake so the GameManager is set before Start reads fromBonusLevelX.
    /// </summary>
    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        theMusicController = FindObjectOfType<MusicController>();

        if (gameManager.fromBonusLevelX)
        {
            // The respawn point is also moved here, so a later death returns the player to this
            // entrance.
            thePlayer.transform.position = transform.position;
            thePlayer.respawnPosition = transform.position;
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            thePlayer.DestroyActions();
            thePlayer.myRigidBody.velocity = Vector3.zero;
            theMusicController.StopLevelMusic();
            theLevelManager.bonusEnter.Play();

            // The LevelManager values are saved before the scene change so the bonus level can
            // restore them.
            gameManager.currentHealth = theLevelManager.currentHealth;
            gameManager.currentLives = theLevelManager.currentLives;
            gameManager.currentCoins = theLevelManager.coinCount;

            if (bonusLevelX)
            {
                // Entering X again is skipped while fromBonusLevelX is set.
                if (!gameManager.fromBonusLevelX)
                {
                    gameManager.EnterBonusLevelX();
                }
            }
            else
            {
                gameManager.EnterBonusLevel();
            }
        }
    }
}
