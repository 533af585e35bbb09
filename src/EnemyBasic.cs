/*
 * Patrols an enemy between two points, re-checking direction every 0.25 s in a coroutine that
 * restarts itself. Once the enemy passes a bound it reverses, keeps its vertical velocity so
 * gravity still acts, and mirrors its sprite to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBasic : MonoBehaviour
{

    public Transform leftPoint;
    public Transform rightPoint; 
    public float moveSpeed;
    private Rigidbody2D myRigidBody;
    public bool movingRight;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();

        StartCoroutine(EnemyBasicCo());
    }
    IEnumerator EnemyBasicCo()
    {

        // Bounds are only checked every 0.25 s, so the enemy can overshoot: at speed 2 it travels
        // up to 0.5 units past a point.
        if (movingRight == true)
        {
            if (transform.position.x > rightPoint.position.x)
            {
                movingRight = false;
            }
        }

        if (movingRight == false)
        {
            if (transform.position.x < leftPoint.position.x)
            {
                movingRight = true;
            }
        }

        if (movingRight == true)
        {
            myRigidBody.velocity = new Vector3(moveSpeed, myRigidBody.velocity.y, 0f);
        }
        else
        {
            myRigidBody.velocity = new Vector3(-moveSpeed, myRigidBody.velocity.y, 0f);
        }

        // A horizontal velocity of exactly zero leaves the facing unchanged.
        if (myRigidBody.velocity.x > 0f)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (myRigidBody.velocity.x < 0f)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        yield return new WaitForSeconds(0.25f);

        // Each pass starts the next one and then ends, so only one loop runs at a time.
        StartCoroutine(EnemyBasicCo());
    }
}
