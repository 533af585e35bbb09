/*
 * A boss fragment thrown with a random spin and velocity at start. On hitting ground-tagged
 * objects, it blinks faster and faster, then deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossBurst : MonoBehaviour
{
    private Rigidbody2D myRigidBody;

    public GameObject bossExplosion;

    public float burstForceX;
    public float burstForceY;
    public float rotationForce;

    private float randomNumber;

    public GameObject burstParticle;

    private SpriteRenderer mySprite;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        mySprite = GetComponent<SpriteRenderer>();

        // The same random value sets both axes. With burstForceX 3 and burstForceY 5, a roll of 2
        // gives velocity (2, 7).
        randomNumber = Random.Range(-burstForceX, burstForceX);

        myRigidBody.velocity = new Vector3(randomNumber, burstForceY + randomNumber, 0f);

        myRigidBody.angularVelocity = -rotationForce;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            StartCoroutine(Destroy());
        }
    }

    IEnumerator Destroy()
    {
        float timePause = 0.2f;
        // The visible time starts at 0.2 s and shrinks by 0.04 each pass, with 0.05 s hidden gaps,
        // until it reaches zero or below.
        while (timePause > 0)
        {
            mySprite.color = new Color(1, 1, 1, 1);
            yield return new WaitForSeconds(timePause);
            mySprite.color = new Color(1, 1, 1, 0);
            yield return new WaitForSeconds(0.05f);
            timePause -= 0.04f;
        }
        gameObject.SetActive(false);
    }
}
