/*
 * Plays the assigned sound whenever any collider enters this trigger.
 */
using UnityEngine;

public class CaveBreakSound : MonoBehaviour {

    public AudioSource caveBreakSound;
    private void OnTriggerEnter2D(Collider2D other)
    {
        caveBreakSound.Play();
    }
}
