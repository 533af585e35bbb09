/*
 * A pickup that reacts when an object tagged Player enters its trigger. It notifies the
 * GameManager, spawns particles, passes -1 to the LevelManager's AddHealth, plays buerk and then
 * deactivates itself.
 */
using UnityEngine;

public class Apple : MonoBehaviour
{
    private GameManager gameManager;

    private LevelManager theLevelManager;

    public AudioSource buerk;

    public GameObject particlesToSpawn;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        theLevelManager = FindObjectOfType<LevelManager>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            gameManager.EatAnApple();
            Instantiate(particlesToSpawn, transform.position, transform.rotation);
            theLevelManager.AddHealth(-1);
            buerk.Play();
            gameObject.SetActive(false);
        }
    }
}
