using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinBig : MonoBehaviour
{
    public GameObject coin;

    private PlayerController thePlayer;

    private SpriteRenderer theSpriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        theSpriteRenderer = GetComponent<SpriteRenderer>();

    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        // The hidden sprite marks a coin already taken, so touching it again spawns no more.
        if (other.tag == "Player" && theSpriteRenderer.enabled)
        {
            theSpriteRenderer.enabled = false;
            StartCoroutine(CreateCoin());
        }
    }


    public IEnumerator CreateCoin()
    {

        // Ten coins are spawned at the player, spaced a few frames apart so they do not all appear
        // at once.
        for (var i = 0; i < 10; i++)
        {
            yield return null;
            if (thePlayer != null)
            {
                yield return null;
                Instantiate(coin, thePlayer.transform.position, transform.rotation);
                yield return null;
            }
            else
            {
                // If the player is gone, the object is destroyed, which also ends this loop.
                Destroy(gameObject);
            }
        }

        Destroy(gameObject);
    }
}
