/*
 * Moves a platform between two points 5 units apart. SwitchPositions sends it to the other end
 * once, and GoDown sends it to the bottom and keeps it there. Index 0 starts at its bottom point
 * aiming up, and any other index starts at its top aiming down. Two platforms switched together
 * therefore move in opposite directions.
 */
using UnityEngine;

public class KollesMovingGrounds : MonoBehaviour {

    public int myIndex;
    private AudioSource rockSound;
    private Vector3 bottomPosition;
    private Vector3 topPosition;
    private Vector3 targetPosition;
    public float speed;
    public bool changePosition;
    private bool goDown;

	void Start ()
    {
		if(myIndex == 0)
        {
            bottomPosition = transform.position;
            topPosition = new Vector3(transform.position.x, transform.position.y + 5f, 0f);
            targetPosition = topPosition; //The position the platform always starts at
            // Only index 0 fetches an AudioSource, so only it plays the rock sound and a switched
            // pair sounds once.
            rockSound = GetComponent<AudioSource>();
        }
        else
        {
            topPosition = transform.position;
            bottomPosition = new Vector3(transform.position.x, transform.position.y - 5f, 0f);
            targetPosition = bottomPosition; //The position the platform always starts at
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (changePosition) //We change its position in the KollesController Script when Koles is hit
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
            // Exact equality works because MoveTowards returns the target itself once it is within
            // one step. The target then flips, so the next switch goes the other way.
            if (transform.position == targetPosition)
            {
                changePosition = false;
                if (transform.position == topPosition)
                {
                    targetPosition = bottomPosition;
                }
                else
                {
                    targetPosition = topPosition;
                }
            }
        }
        else if (goDown)
        {
            targetPosition = bottomPosition;
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
        }
    }

    public void SwitchPositions()
    {
        changePosition = true;
        if(myIndex == 0)
        {
            rockSound.Play();
        }
    }

    public void GoDown()
    {
        changePosition = false;
        goDown = true;
        if(myIndex == 0)
        {
            rockSound.Play();
        }
    }
}
