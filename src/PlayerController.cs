/*
 * Drives the player from input each frame: the horizontal axis sets speed and facing, and Fire1
 * spawns a bullet at the player. runRight overrides input with a rightward run, while canMove
 * false or DestroyActions stops input without zeroing velocity. Triggers drain health through
 * LevelManager and record checkpoints as respawn points.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float activeMoveSpeed;
    public float jumpSpeed;
    public GameObject bullet;

    public Vector3 respawnPosition;
    public bool invincible;
    public bool canMove;
    public bool hasCollidedWithExit;
    public int activeWeapon;
    public bool runRight;

    public Rigidbody2D myRigidBody;
    public Animator myAnimator;

    private LevelManager theLevelManager;
    private GameManager gameManager;
    private bool actionsDestroyed;

    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
        theLevelManager = FindObjectOfType<LevelManager>();
        gameManager = FindObjectOfType<GameManager>();

        // The player respawns where the scene placed it until a checkpoint trigger moves
        // respawnPosition.
        respawnPosition = transform.position;
        // The weapon is read once here, so later changes to gameManager.currentWeapon are not
        // seen.
        activeWeapon = gameManager.currentWeapon;
        canMove = true;
    }

    void Update()
    {
        if (runRight)
        {
            // Keeps the vertical velocity, so gravity and falls still act during the forced run.
            myRigidBody.velocity = new Vector2(activeMoveSpeed, myRigidBody.velocity.y);
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (!actionsDestroyed && canMove)
        {
            // With no input the direction is 0, so the player stops but keeps its last facing.
            float direction = Input.GetAxisRaw("Horizontal");
            myRigidBody.velocity = new Vector2(direction * activeMoveSpeed, myRigidBody.velocity.y);
            if (direction > 0f)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (direction < 0f)
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            // Jumps only from rest on the vertical axis, so not again in mid-air.
            if (Input.GetButtonDown("Jump") && myRigidBody.velocity.y == 0f)
            {
                myRigidBody.velocity = new Vector2(myRigidBody.velocity.x, jumpSpeed);
            }

            if (Input.GetButtonDown("Fire1"))
            {
                Instantiate(bullet, transform.position, transform.rotation);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "KillPlane")
        {
            // Subtracts all current health, so a kill plane empties health in one step whatever
            // the player held.
            theLevelManager.AddHealth(-theLevelManager.currentHealth);
        }

        if (other.GetComponent<CheckpointController>() != null)
        {
            respawnPosition = other.transform.position;
        }

        if (other.tag == "Enemy" && !invincible)
        {
            theLevelManager.AddHealth(-1);
        }
    }

    public void Fart()
    {
        myAnimator.SetTrigger("Fart");
    }

    /// <summary>
    /// Ends the input actions for the rest of the scene.
    /// </summary>
    public void DestroyActions()
    {
        actionsDestroyed = true;
    }
}
