/*
 * When the player arrives back from a bonus level, this entrance spawns its open version and
 * removes itself. A message appears one unit right of a Left-named entrance or one unit left of a
 * Right-named one, and an entrance with neither name gets no message.
 */
using UnityEngine;

public class CaveEntranceAfterBonus : MonoBehaviour {

    private GameManager gameManager;
    public GameObject openEntrance;
    public GameObject textOnceDone;
	// Use this for initialization
	void Awake () {
        gameManager = FindObjectOfType<GameManager>();

        if (gameManager.fromBonusLevel)
        {
            if (gameObject.name.Contains("Left"))
            {
                Instantiate(textOnceDone, new Vector3(transform.position.x + 1f, transform.position.y, 0f), transform.rotation);
            }
            else if (gameObject.name.Contains("Right"))
            {
                Instantiate(textOnceDone, new Vector3(transform.position.x - 1f, transform.position.y, 0f), transform.rotation);
            }
            Instantiate(openEntrance, transform.position, transform.rotation);
            Destroy(gameObject);
        }
	}
}
