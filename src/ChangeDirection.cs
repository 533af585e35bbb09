/*
 * Turns the parent spider around when a short raycast finds a wall, reversing its speed and
 * mirroring this sensor.
 */
using UnityEngine;

public class ChangeDirection : MonoBehaviour {

    public SpiderController myParent;
    public LayerMask whatIsWall;

    private float flipDistance = 1f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // The ray points in the direction opposite to the sign of the x scale, and a flip reverses
        // both the scale and the ray.
        RaycastHit2D wallSensor = Physics2D.Raycast(transform.position, new Vector2(-transform.localScale.x, 0f), flipDistance, whatIsWall);
        if(wallSensor.collider != null)
        {
            Flip();
        }
	}

    void Flip()
    {
        // A moveSpeed of 2 becomes -2, and the scale check below then sets this sensor's x scale
        // to -1.
        myParent.moveSpeed = myParent.moveSpeed * -1;

        if (myParent.moveSpeed < 0f)
        {
            transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
        }
        else if (myParent.moveSpeed > 0f)
        {
            transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
        }

        // Each flip picks a new reach between 1 and 2 units, so turns happen at varying distances
        // from walls.
        flipDistance = Random.Range(1f, 2f);
    }
}
