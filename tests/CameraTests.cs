/*
 * Checks how the ProCamera2D camera is set up per scene: its right boundary and follow, a fixed
 * camera on level select, shake presets chosen by amount, and the snap done by CavesCam.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
    static ProCamera2D Cam()
    {
        return Object.FindObjectOfType<ProCamera2D>();
    }

    [Theory]
    [InlineData("Level3", true, 29f)]
    [InlineData("Level3", false, 10f)]
    [InlineData("Level3Bonus", true, 26f)]
    [InlineData("Level6Bonus", false, 30f)]
    [InlineData("LevelXBonus", false, 23f)]
    public void FollowsPlayerWithinSceneBoundary(string scene, bool levelEnd, float right)
    {
        // A BonusLevelExit always sits at x 20, and a LevelEnd at x 20 only when levelEnd is true.
        // Each row gives its scene's expected right boundary, and the camera starts on the
        // player's x of 3.
        LoadScene(scene);
        Make("BonusLevelExit", "Untagged", 20f);
        if (levelEnd)
        {
            Make("LevelEnd", "Untagged", 20f).AddComponent<LevelEnd>();
        }
        MakeLevel(3f, 2f);

        Assert.Equal(right, Object.FindObjectOfType<ProCamera2DNumericBoundaries>().RightBoundary);
        Assert.Equal(3f, Cam().transform.position.x);
    }

    [Fact]
    public void LevelSelectCameraIsFixed()
    {
        LoadScene("LevelSelect");
        MakeLevel(3f, 2f);
        Frames(0.5f);

        ProCamera2D cam = Cam();
        Assert.Equal(new Vector3(0f, 0f, -10f), cam.transform.position);
        // Even with a player at (3, 2) and 0.5 s elapsed, the level-select camera neither centres
        // nor follows, and the numeric boundaries are off.
        Assert.False(cam.CenterTargetOnStart || cam.FollowHorizontal || cam.FollowVertical);
        Assert.False(Object.FindObjectOfType<ProCamera2DNumericBoundaries>().enabled);
    }

    [Fact]
    public void ShakePresetByAmount()
    {
        MakeLevel();
        GameObject enemy = Make("Enemy", "Enemy");
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<ShakeCameraController>().shakeAmount = 0.71f;
        EnemyHealthController health = enemy.AddComponent<EnemyHealthController>();
        health.myHealth = 1;
        health.deathParticles = Prefab("Burst");
        GameObject bullet = Prefab("Bullet", "Bullet");
        bullet.AddComponent<BulletController>().damageToGive = 1;
        ShakeCameraController shaker = Make("Rock").AddComponent<ShakeCameraController>();
        Frames(0.1f);

        // Presets follow shakeAmount. 0.71 gives SigiBigExplosion through the enemy's death, 0.7
        // gives the medium preset and 0.4 the small one, so 0.7 itself is not big.
        Touch(enemy, bullet);
        Assert.Equal("SigiBigExplosion", ProCamera2DShake.Instance.CurrentShake?.Name);
        shaker.shakeAmount = 0.7f;
        shaker.ShakeCamera();
        Assert.Equal("SigiMediumExplosion", ProCamera2DShake.Instance.CurrentShake?.Name);
        shaker.shakeAmount = 0.4f;
        shaker.ShakeCamera();
        Assert.Equal("SigiSmallExplosion", ProCamera2DShake.Instance.CurrentShake?.Name);
    }

    [Fact]
    public void CavesCamSnapsCamera()
    {
        MakeLevel();
        Make("CavesCam", "Untagged", 7f, 4f).AddComponent<CavesCam>();

        // The camera takes CavesCam's x and y with z 0, and its horizontal offset becomes 0.5.
        Assert.Equal(new Vector3(7f, 4f, 0f), Cam().transform.position);
        Assert.Equal(0.5f, Cam().OffsetX);
    }
}
