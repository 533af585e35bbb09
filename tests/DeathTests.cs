/*
 * Checks player death. Losing all health sends the player back to the last touched checkpoint at
 * the cost of a life, and dying with one life left ends the game.
 */
using UnityEngine;
using Xunit;

public class DeathTests : GameTest
{
    [Fact]
    public void LostHealthCostsALifeAndRespawnsAtTheTouchedCheckpoint()
    {
        PlayerController thePlayer = MakeLevel();
        LevelManager theLevelManager = Object.FindObjectOfType<LevelManager>();
        GameObject checkpoint = Make("Checkpoint", "Untagged", 10f, 2f);
        checkpoint.AddComponent<SpriteRenderer>();
        checkpoint.AddComponent<AudioSource>();
        checkpoint.AddComponent<CheckpointController>();
        GameObject enemy = Make("Enemy", "Enemy");
        Frames(0.1f);

        Touch(thePlayer.gameObject, checkpoint);
        // Moving and pushing the player after the checkpoint shows that respawn resets both
        // position and velocity. After three enemy touches the player is back at the checkpoint
        // with 2 lives and health at 3.
        thePlayer.transform.position = new Vector3(20f, 5f, 0f);
        thePlayer.myRigidBody.velocity = new Vector2(4f, -9f);
        for (int i = 0; i < 3; i++)
        {
            Touch(thePlayer.gameObject, enemy);
        }

        Assert.Equal(new Vector3(10f, 2f, 0f), thePlayer.transform.position);
        Assert.Equal(Vector2.zero, thePlayer.myRigidBody.velocity);
        Assert.Equal(2, theLevelManager.currentLives);
        Assert.Equal(3, theLevelManager.currentHealth);
        Assert.Equal("SigiRespawn", Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.CurrentShake.Name);
    }

    [Fact]
    public void NoLivesLeftIsGameOver()
    {
        PlayerController thePlayer = MakeLevel();
        LevelManager theLevelManager = Object.FindObjectOfType<LevelManager>();
        // The flag is cleared first so that only this kill plane can set it. The invincible touch
        // leaves health at 3, and a second after game over the main menu is loaded.
        GameManager.instance.gameOver = false;
        theLevelManager.currentLives = 1;
        thePlayer.invincible = true;
        Touch(thePlayer.gameObject, Make("Enemy", "Enemy"));
        Assert.Equal(3, theLevelManager.currentHealth);
        thePlayer.invincible = false;
        Touch(thePlayer.gameObject, Make("Pit", "KillPlane"));
        Assert.True(GameManager.instance.gameOver);
        Frames(1f);
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
