/*
 * Keeps this object on the player's position, copying it once per frame; each pass waits one frame
 * and then starts a fresh coroutine to repeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowPlayerBullet : MonoBehaviour
{
    PlayerController thePlayer;
    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        StartCoroutine(FollowPlayerCo());
    }

    IEnumerator FollowPlayerCo()
    {
        transform.position = thePlayer.transform.position;
        yield return null;
        
        StartCoroutine(FollowPlayerCo());
    }
}
