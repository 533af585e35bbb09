/*
 * Makes a chimney on the fire coach shoot while the coach is reversing, and turns bullet hits on
 * the chimney into damage to the coach. Start caches the scene's FireCoachController and seeds the
 * shot timer from its timeBetweenShots. Update counts the timer down only while the coach
 * reverses, then re-arms it and calls Fire. A hit flashes the sprite red, takes bulletHarm from
 * the coach's shared myHealth and asks the coach to redraw its heart meter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChimneyController : MonoBehaviour
{
    public Animator myAnim;
    private FireCoachController theFireCoach;
    public Transform bulletSpawner;
    public GameObject chimneyBullet;
    public float bulletForce;
    public int bulletHarm;
    private SpriteRenderer theSpriteRenderer;
    public float flashLength;
    public GameObject hitParticles;
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        theFireCoach = FindObjectOfType<FireCoachController>();
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        myAnim = GetComponent<Animator>();

        // The first shot waits one full interval instead of firing at once.
        timer = theFireCoach.timeBetweenShots;
    }

    // Update is called once per frame
    void Update()
    {
        if (theFireCoach.reversing)
        {
            timer -= Time.deltaTime;
            // The timer only moves while reversing, so the countdown resumes where it stopped.
            if (timer < 0)
            {
                // A random factor of 0.8 to 1.1 breaks up a fixed rhythm: an interval of 2 s
                // becomes anything from 1.6 to 2.2 s.
                timer = theFireCoach.timeBetweenShots * Random.Range(0.8f, 1.1f);
                Fire();
            }
       
        }
    }

    public void Fire()
    {
        myAnim.SetTrigger("Shoot");
        Instantiate(chimneyBullet, bulletSpawner.position, bulletSpawner.rotation);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet")
        {
            // Once the coach is dead, bullets still hit the chimney but do no damage and spawn no
            // particles.
            if (theFireCoach.isAlive == true)
            {
                Instantiate(hitParticles, other.transform.position, other.transform.rotation);
                theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
                StartCoroutine(ResetColor());
                theFireCoach.myHealth -= bulletHarm;
                theFireCoach.UpdateHeartMeter();
            }
         
        }
    }

    IEnumerator ResetColor()
    {
        if (theSpriteRenderer != null)
        {
            yield return new WaitForSeconds(flashLength);
            theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        }

    }
}
