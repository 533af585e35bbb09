using UnityEngine;

public class SpiderController : MonoBehaviour
{
    // A positive moveSpeed walks left; ChangeDirection flips its sign at walls.
    public float moveSpeed;

    private Rigidbody2D myRigidBody;

    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        myRigidBody.velocity = new Vector3(-moveSpeed, myRigidBody.velocity.y, 0f);
    }
}
