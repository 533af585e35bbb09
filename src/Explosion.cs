/*
 * Plays an explosion sound and steps the sprite through seven frames on a fixed timetable, then
 * destroys itself. The whole effect lasts 0.15 + 7 × 0.1 = 0.85 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explosion : MonoBehaviour
{

    private AudioSource explosionSound;
    private SpriteRenderer theSpriteRenderer;
    public Sprite sprite1;
    public Sprite sprite2;
    public Sprite sprite3;
    public Sprite sprite4;
    public Sprite sprite5;
    public Sprite sprite6;
    public Sprite sprite7;



    // Start is called before the first frame update
    void Start()
    {
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        explosionSound = GetComponent<AudioSource>();
        // A random pitch from 0.8 to 1.4 per instance keeps repeated explosions from sounding the
        // same.
        explosionSound.pitch = Random.Range(0.8f, 1.4f);
        explosionSound.Play();
         
        StartCoroutine(ExplosionCo());
    }

    IEnumerator ExplosionCo()
    {
        // The starting sprite shows for 0.15 s and each later frame for 0.1 s, including the last
        // one before removal.
        yield return new WaitForSeconds(0.15f);
        theSpriteRenderer.sprite = sprite1;
        yield return new WaitForSeconds(0.1f);
        theSpriteRenderer.sprite = sprite2;
        yield return new WaitForSeconds(0.1f);
        theSpriteRenderer.sprite = sprite3;
        yield return new WaitForSeconds(0.1f);
        theSpriteRenderer.sprite = sprite4;
        yield return new WaitForSeconds(0.1f);
        theSpriteRenderer.sprite = sprite5;
        yield return new WaitForSeconds(0.1f);
        theSpriteRenderer.sprite = sprite6;
        yield return new WaitForSeconds(0.1f);
        theSpriteRenderer.sprite = sprite7;
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
