/*
 * Applies damage when a bullet or rock hits an enemy: it lowers health, spawns hit or death
 * particles, knocks the enemy back if it has a Rigidbody2D, and flashes the sprite red. On death
 * the object is destroyed, with a camera shake if a ShakeCameraController sits on the same object.
 * Knock-back happens once per flash, because ResetColor restores the colour and re-arms it after
 * flashLength.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EnemyHealthController : MonoBehaviour
{
    public int myHealth;
    private Rigidbody2D myRigidBody;
    public float knockBackForce;
    public GameObject deathParticles;
    public GameObject hitParticles;
    public GameObject bigCoin;

    private ShakeCameraController theCameraShaker;

    private SpriteRenderer theSpriteRenderer;
    public float flashLength;

    private float direction;

    private bool canKnockBack;

    // Start is called before the first frame update
    void Start()
    {
        // Both components are optional; the fields stay null when absent, and later code checks
        // for that.
        if (GetComponent<ShakeCameraController>() != null)
        {
            theCameraShaker = GetComponent<ShakeCameraController>();
        }

        if (GetComponent<Rigidbody2D>() != null)
        {
            myRigidBody = GetComponent<Rigidbody2D>();
        }

        theSpriteRenderer = GetComponent<SpriteRenderer>();

        canKnockBack = true;

    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Bullet" || other.tag == "Rock")
        {

            // The push follows the hitter's facing, taken from the sign of its localScale.x.
            direction = other.transform.localScale.x;

            if (other.gameObject.GetComponent<BulletController>() != null)
            {
                // A hit with a BulletController deals its damageToGive; any other hit deals a flat
                // 5.
                myHealth = myHealth - other.gameObject.GetComponent<BulletController>().damageToGive;
            }
            else
            {
                myHealth = myHealth - 5;
                // Range(0, 10) yields 0 to 9 and only 0 passes, a 10% chance of a big coin one
                // unit above the enemy.
                var randomCoin = Random.Range(0, 10);

                if (randomCoin < 1)
                {
                    Instantiate(bigCoin, new Vector3(transform.position.x, transform.position.y + 1, 0f), transform.rotation);
                }
            }
            // Health at or below zero counts as death, so overkill damage also kills.
            if (myHealth <= 0)
            {
                Instantiate(deathParticles, transform.position, transform.rotation);
                if (theCameraShaker != null)
                {
                    theCameraShaker.ShakeCamera();
                }
                Destroy(gameObject);
            }
            else
            {
                Instantiate(hitParticles, other.transform.position, other.transform.rotation);
            }
            

            // Hits that land within flashLength of a knock-back take health but do not push the
            // enemy again.
            if (myRigidBody != null && canKnockBack == true)
            {
                KnockBack();
                canKnockBack = false;
            }

            theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);

            StartCoroutine(ResetColor());
        }
    }

    IEnumerator ResetColor()
    {
        yield return new WaitForSeconds(flashLength);
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        canKnockBack = true;
    }

    private void KnockBack()
    {
        // With zero vertical velocity the push adds an upward kick. For example, knockBackForce 50
        // and direction -1 give (-300, 50); a moving enemy gets only (-300, 0).
        if (myRigidBody.velocity.y == 0)
        {
            myRigidBody.AddForce(new Vector2(knockBackForce * direction * 6f, knockBackForce));
        }
        else
        {
            myRigidBody.AddForce(new Vector2(knockBackForce * direction * 6f, 0f));
        }
    }
}
