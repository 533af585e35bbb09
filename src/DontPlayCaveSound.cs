/*
 * On a return from a bonus level, as reported by GameManager, disables this object's AudioSource
 * and destroys each listed particle system's GameObject; otherwise it changes nothing.
 */
using UnityEngine;

public class DontPlayCaveSound : MonoBehaviour
{
    private GameManager gameManager;

    private bool playSound;

    public ParticleSystem[] theParticles;

    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();

        if (gameManager.fromBonusLevel == true)
        {
            GetComponent<AudioSource>().enabled = false;

            for (var i = 0; i < theParticles.Length; i++)
            {
                Destroy(theParticles[i].gameObject);
            }
        }

    }


}
