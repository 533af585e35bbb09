/*
 * Heals the player on touch: it passes healthToGive to LevelManager.AddHealth, plays
 * LevelManager's health-up sound and destroys itself.
 */
using UnityEngine;

public class ExtraHealth : MonoBehaviour
{
    public int healthToGive;

    private LevelManager theLevelManager;

    // Start is called before the first frame update
    void Start()
    {
        // The pickup reaches LevelManager only through this cached reference, which the trigger
        // uses for both the heal and the sound.
        theLevelManager = FindObjectOfType<LevelManager>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            theLevelManager.AddHealth(healthToGive);
            theLevelManager.HealthUpSound();
            Destroy(gameObject);
        }
    }
}
