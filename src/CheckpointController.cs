/*
 * Activates a checkpoint when the player touches it. Every touch switches it to the active sprite,
 * marks it active and removes its idle particles. The sound and a colour flicker play only on the
 * first touch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckpointController : MonoBehaviour {

    public Sprite checkpointActive;
    private SpriteRenderer theSpriteRenderer;

    AudioSource checkPointSound;

    /// <summary>
    /// Set to true on the player's first contact and never reset here.
    /// </summary>
    public bool activeCheckpoint;

    public GameObject idleParticles;
    /// <summary>
    /// Guards the sound and the flicker so that repeated entries do not replay them.
    /// </summary>
    private bool particleHasBurst;

	// Use this for initialization
	void Start () {
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        checkPointSound = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            // The sprite swap is permanent, and nothing here reverts it.
            theSpriteRenderer.sprite = checkpointActive;
            activeCheckpoint = true;
            // This runs on every player entry, not only the first.
            Destroy(idleParticles);

            if (!particleHasBurst)
            {
                particleHasBurst = true;
                checkPointSound.Play();
                StartCoroutine(Flash());
            }

        }
    }

    /// <summary>
    /// Changes colour once per frame, cycling through red, invisible, green, invisible, blue,
    /// invisible and white. It finishes on opaque white, which leaves the sprite in its normal
    /// tint.
    /// </summary>
    IEnumerator Flash()
    {
        // Each wait lasts until the current frame has been rendered, so each colour stays on
        // screen for one frame.
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
        yield return new WaitForEndOfFrame();
        // An alpha of 0 hides the sprite, which creates the blink between colours.
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(0f, 1f, 0f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(0f, 0f, 1f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(0f, 1f, 0f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(0f, 0f, 1f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(0f, 1f, 0f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(0f, 0f, 1f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(0f, 0f, 1f, 1f);
        yield return new WaitForEndOfFrame();
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        yield return new WaitForEndOfFrame();
        // White at full alpha restores the sprite's normal look, and without this line the flicker
        // would end with the sprite invisible.
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
    }
}
