/*
 * An enemy that, while the player is within shootFromDistance, turns toward the player, plays a
 * shoot animation and sound, then fires a bullet that travels the way it faces; otherwise it
 * checks again every quarter second. A coroutine that restarts itself drives this loop. A trigger
 * hit tagged Bullet or Rock kills it, showing the head and tombstone, spawning particles and
 * shaking the camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkullController : MonoBehaviour
{
    private PlayerController thePlayer;
    private Animator myAnim;

    public GameObject theHead;

    public GameObject bullet;
    public GameObject spawnPosition;
    public GameObject deathParticle;
    public GameObject tombstoneMark;

    public float shootFromDistance;
    /// <summary>
    /// Spit sets this and it is cleared only after the wait that follows the shot, so a new shot
    /// cannot start partway through a cycle.
    /// </summary>
    private bool isSpitting;

    private ShakeCameraController theCameraShaker;
    private AudioSource shootSound;

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();//FindObjectOfType использоваться для того, чтобы найти обьект поиска
        myAnim = GetComponent<Animator>();
        shootSound = GetComponent<AudioSource>();
        theCameraShaker = GetComponent<ShakeCameraController>();
        StartCoroutine(SkullCo());

    }

    IEnumerator SkullCo()
    {
        if (Vector2.Distance(transform.position, thePlayer.transform.position) <= shootFromDistance)
        {
            // A negative difference means the player is to the left, so scale x stays 1; otherwise
            // it becomes -1 to mirror the sprite.
            if (thePlayer.transform.position.x - transform.position.x < 0)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            if (!isSpitting)
            {
                Spit();
                yield return new WaitForSeconds(0.2f);//время пока снаряд лечет
                Shoot();
                yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 1.8f));//время пока скелет снова стреляет
                isSpitting = false;
                StartCoroutine(SkullCo());
            }
        }
        else
            {
            yield return new WaitForSeconds(0.25f);//время пока скелет не стреляет
            StartCoroutine(SkullCo());
        }
    }

    void Shoot()
    {
        GameObject newBullet = Instantiate(bullet, spawnPosition.transform.position, spawnPosition.transform.rotation);
        // Scale x is ±1, so this flips the direction: a moveSpeed of 5 becomes -5 when the skull
        // faces the other way.
        newBullet.GetComponent<EnemyBullet>().moveSpeed *= transform.localScale.x;
    }

    void Spit()
    {
        isSpitting = true;
        myAnim.SetTrigger("Shoot");
        shootSound.pitch = UnityEngine.Random.Range(1.5f, 1.8f); //сделали разброс звуков снарядов
        shootSound.Play();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet" || other.tag == "Rock")
        {
            theHead.SetActive(true);
            Instantiate(deathParticle, transform.position, transform.rotation);
            tombstoneMark.SetActive(true);
            theCameraShaker.ShakeCamera();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Unity also calls this when the object is destroyed, so the tombstone appears however the
    /// skull goes away.
    /// </summary>
    private void OnDisable()
    {
        tombstoneMark.SetActive(true);
    }
}
