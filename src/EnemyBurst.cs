/*
 * Throws a debris piece toward the way the player faces, with a randomised push and spin. After a
 * collision it blinks with ever shorter pauses and then destroys itself. Destroy restarts itself
 * for each blink step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBurst : MonoBehaviour
{

    private Rigidbody2D myRigidBody;
    private PlayerController thePlayer;

    public float burstForceX;
    public float burstForceY;
    public float rotationForce;
    private float randomNumber;

    private SpriteRenderer mySprite;

    private float timePause = 0.25f;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        mySprite = GetComponent<SpriteRenderer>();

        if (FindObjectOfType<PlayerController>() != null)
        {
            thePlayer = FindObjectOfType<PlayerController>();

            // One random factor scales the x push, the y push and the spin together, so faster
            // pieces also spin faster.
            randomNumber = Random.Range(0.7f, 1.1f);

            // The sign of the player's localScale.x sets the direction. Facing left with
            // burstForceX 4 gives -2.8 to -4.4. Without a player, the set values are used
            // unscaled.
            burstForceX = thePlayer.transform.localScale.x * burstForceX * randomNumber;
            burstForceY = burstForceY * randomNumber;
            rotationForce = thePlayer.transform.localScale.x * rotationForce * randomNumber;
        }

        myRigidBody.velocity = new Vector3(burstForceX, burstForceY, 0f);
        myRigidBody.angularVelocity = - rotationForce;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Every collision starts another blink chain, and all chains share timePause.
        StartCoroutine(Destroy());
    }

    IEnumerator Destroy()
    {
        // Each step shows the piece for timePause, hides it for 0.1 s and cuts the pause by 0.05.
        // Starting at 0.25, that gives about five blinks (0.25, 0.2, 0.15 …) before the piece is
        // removed a frame later.
        if (timePause > 0f && mySprite != null)
        {
            mySprite.color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForSeconds(timePause);
            mySprite.color = new Color(1f, 1f, 1f, 0f);
            yield return new WaitForSeconds(0.1f);

            timePause -= 0.05f;
        }
        else
        {
            yield return null;
            Destroy(gameObject);
        }

        StartCoroutine(Destroy());
    }

}
