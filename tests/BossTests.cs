/*
 * Runs the Kolles and fire-coach boss fights through their cutscenes, hit rules and attack
 * patterns, and checks the game state that results. Fill populates a new boss or cutscene
 * component by reflection. Boss and Ground build the parts a boss needs, and Kolles assembles a
 * whole Kolles setup and keeps its kinematic player in thePlayer. Tests advance simulated time
 * with Frames or single steps, so each check on health, hearts, speech text or music holds at a
 * known moment.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : GameTest
{
    PlayerController thePlayer;

    // Scene references: prefabs, transforms, images, sprites and texts named after the field.
    static T Fill<T>(T script) where T : Component
    {
        // Only fields typed GameObject, Transform, Image, Sprite or string[] are written. Any
        // other type gives null and is skipped, so numeric fields keep their defaults until the
        // caller sets them. A string[] gets one item equal to its own field name, which is why the
        // fights expect speech text such as "secondTextToDisplay".
        foreach (var f in typeof(T).GetFields())
        {
            System.Type t = f.FieldType;
            object v = t == typeof(GameObject) ? Prefab(f.Name)
                : t == typeof(Transform) ? Make(f.Name).transform
                : t == typeof(Image) ? Make(f.Name).AddComponent<Image>()
                : t == typeof(Sprite) ? new Sprite()
                : t == typeof(string[]) ? new[] { f.Name } : (object)null;
            if (v != null)
            {
                f.SetValue(script, v);
            }
        }
        return script;
    }

    /// <summary>
    /// Tagged Enemy at x 5, y -2, with gravity off so the body does not fall on its own.
    /// </summary>
    static GameObject Boss(string name)
    {
        GameObject boss = Make(name, "Enemy", 5f, -2f);
        boss.AddComponent<Rigidbody2D>().gravityScale = 0f;
        boss.AddComponent<SpriteRenderer>();
        boss.AddComponent<Animator>();
        return boss;
    }

    static GameObject Bullet()
    {
        GameObject bullet = Prefab("Bullet", "Bullet");
        bullet.AddComponent<BulletController>();
        return bullet;
    }

    static LevelManager Level()
    {
        return Object.FindObjectOfType<LevelManager>();
    }

    static bool BossMusic()
    {
        return Object.FindObjectOfType<MusicController>().bossMusic.isPlaying;
    }

    static KollesMovingGrounds Ground(int index)
    {
        GameObject ground = Make("Ground");
        ground.AddComponent<AudioSource>();
        KollesMovingGrounds grounds = ground.AddComponent<KollesMovingGrounds>();
        grounds.myIndex = index;
        grounds.speed = 10f;
        return grounds;
    }

    /// <summary>
    /// The player sits at x 0 at the given height and is kinematic, so it stays put. The spawner at
    /// (2, 3) is where the witch later appears. leftMax 2 and rightMax 8 bound the running boss.
    /// </summary>
    KollesController Kolles(float playerY, int health)
    {
        thePlayer = MakeLevel(0f, playerY);
        thePlayer.myRigidBody.isKinematic = true;
        Make("WitchSpawner", "Untagged", 2f, 3f);
        GameObject boss = Boss("Kolles");
        boss.AddComponent<ShakeCameraController>().shakeAmount = 0.5f;
        KollesController k = Fill(boss.AddComponent<KollesController>());
        k.myHealth = health;
        k.breakTime = 0.3f;
        k.minBreakTime = 0.22f;
        k.moveSpeed = 2f;
        k.numberOfExplosions = 7;
        k.timeBetweenExplosions = 0.3f;
        k.leftMax.position = new Vector3(2f, 0f, 0f);
        k.rightMax.position = new Vector3(8f, 0f, 0f);
        k.leftGround = Ground(0);
        k.rightGround = Ground(1);
        Frames(0.1f);
        return k;
    }

    [Fact]
    public void KollesFight()
    {
        StartSteamBuild("Level9");
        KollesController k = Kolles(-2f, 12);
        KollesCutScene cut = Fill(Make("Cut").AddComponent<KollesCutScene>());
        cut.bossUI = k.bossUI;
        Frames(0.1f);

        // The trigger freezes the player. 5.5 s later the second line shows and the boss is still
        // inactive, and 6 s after that control, the boss bar and the music return.
        Touch(cut.gameObject, thePlayer.gameObject);
        Assert.False(thePlayer.canMove);
        Frames(5.5f);
        Assert.Equal("secondTextToDisplay", Level().speechText.text);
        Assert.False(k.isAlive);
        Frames(6f);
        Assert.True(k.isAlive && thePlayer.canMove && k.bossUI.activeSelf && cut == null && BossMusic());

        for (int i = 0; i < 3; i++)
        {
            Touch(k.gameObject, Bullet());
        }
        Assert.Equal(k.heartEmpty, k.heart1.sprite);
        Assert.False(thePlayer.canMove || k.bossUI.activeSelf || BossMusic());
        Frames(3f);
        // k == null uses Unity's equality, which is true once the boss object is destroyed, while
        // its fields such as bossLevelEnd stay readable.
        Assert.True(k == null && k.bossLevelEnd.activeSelf && k.hugeBullet.activeSelf);
        Assert.Equal("secondTextToDisplay", Level().speechText.text);
        Assert.Equal(-5f, k.rightGround.transform.position.y);
        Assert.True(Achieved("ACH_BOSS_3"));
    }

    [Fact]
    public void KollesHitRules()
    {
        KollesController k = Kolles(-2f, 100);
        KollesMovingGrounds left = k.leftGround;
        GameObject fake = Make("Fake", "Bullet");
        // Health stays at 100 after a hit made before isAlive is set and after a touch by a
        // Bullet-tagged object without BulletController.
        Touch(k.gameObject, Bullet());
        k.isAlive = true;
        Touch(k.gameObject, fake);
        Assert.Equal(100, k.myHealth);

        Touch(k.gameObject, Bullet());
        Assert.True(left.changePosition && !k.running);
        Assert.Equal("SigiMediumExplosion", ProCamera2DShake.Instance.CurrentShake?.Name);
        Frames(0.6f);
        Assert.Equal(5f, left.transform.position.y, 3);
        Touch(k.gameObject, Bullet());
        Assert.False(left.changePosition);
        Assert.Equal(k.heartFull, k.heart10.sprite);
        // After 2.5 s a further hit moves the ground again. Health is then 88, heart 10 is empty,
        // heart 9 is full, and breakTime has gone from 0.3 to 0.2.
        Frames(2.5f);
        Touch(k.gameObject, Bullet());
        Assert.True(left.changePosition);
        Assert.Equal(88, k.myHealth);
        Assert.Equal(k.heartEmpty, k.heart10.sprite);
        Assert.Equal(k.heartFull, k.heart9.sprite);
        Assert.Equal(0.2f, k.breakTime, 3);
    }

    [Fact]
    public void KollesVolleysAndWitch()
    {
        KollesController k = Kolles(3f, 100);
        k.isAlive = true;
        float x = 0f;
        for (int n = 1; n <= 12; n++)
        {
            GameObject chips = null;
            // Steps at 1/60 s, up to 99 frames, until a volley's clone exists, then destroys it.
            // Destroy completes at the end of the frame, so the next search finds only the next
            // volley.
            for (int f = 0; f < 99 && chips == null; f++)
            {
                EngineHost.Step(1f / 60f);
                chips = GameObject.Find("trippleChips(Clone)");
            }
            Object.Destroy(chips);
            x = n == 1 ? k.transform.position.x : x;
            // The witch exists from the eighth volley on, and the first speech line shows only at
            // the twelfth.
            Assert.Equal(n >= 8, GameObject.Find("witch(Clone)") != null);
            Assert.Equal(n == 12, Level().speechText.text == "firstTextToDisplay");
        }
        Assert.Equal(new Vector3(2f, 3f, 0f), GameObject.Find("witch(Clone)").transform.position);
        Assert.Equal(x, k.transform.position.x);

        thePlayer.transform.position = new Vector3(0f, -0.5f, 0f);
        Frames(3.5f);
        Assert.True(k.running);
        Assert.InRange(k.transform.position.x, 2f, 8f);
        Assert.Equal(1f, k.transform.localScale.x);
    }

    [Fact]
    public void FireCoachFight()
    {
        thePlayer = MakeLevel();
        thePlayer.myRigidBody.isKinematic = true;
        FireCoachController coach = Fill(Boss("Coach").AddComponent<FireCoachController>());
        coach.timeBetweenShots = 0.5f;
        coach.myHealth = 20;
        coach.hearts = new[] { Make("H1").AddComponent<Image>(), Make("H2").AddComponent<Image>(), Make("H3").AddComponent<Image>() };
        GameObject chimney = Make("Chimney");
        chimney.AddComponent<SpriteRenderer>();
        chimney.AddComponent<Animator>();
        ChimneyController chimneys = Fill(chimney.AddComponent<ChimneyController>());
        chimneys.bulletHarm = 10;
        FireCoachCutScene cut = Fill(Make("Cut").AddComponent<FireCoachCutScene>());
        cut.respawnPosition.position = new Vector3(30f, 1f, 0f);
        Frames(1f);
        Touch(chimney, Bullet());
        Assert.Equal(20, coach.myHealth);
        Assert.Null(GameObject.Find("chimneyBullet(Clone)"));

        Touch(cut.gameObject, thePlayer.gameObject);
        Assert.False(thePlayer.canMove);
        Assert.Equal(new Vector3(30f, 1f, 0f), thePlayer.respawnPosition);
        // After 11.1 s the fight is on: the coach is alive and reversing, the destroyed cutscene's
        // bossUI is active, and the camera is bounded to 8..54.
        Frames(11.1f);
        Assert.True(coach.isAlive && coach.reversing && thePlayer.canMove && cut == null && cut.bossUI.activeSelf && BossMusic());
        Assert.Equal("thirdTextToDisplay", Level().speechText.text);
        ProCamera2DNumericBoundaries bounds = Object.FindObjectOfType<ProCamera2DNumericBoundaries>();
        Assert.Equal((8f, 54f), (bounds.LeftBoundary, bounds.RightBoundary));
        Frames(0.5f);
        GameObject shot = GameObject.Find("chimneyBullet(Clone)");
        Assert.NotNull(shot);
        Object.Destroy(shot);

        // One hit empties the third heart. After the third hit health is 0, the coach stops, and
        // no chimney shot appears during the next second.
        Touch(chimney, Bullet());
        Assert.Equal(new[] { coach.heartFull, coach.heartFull, coach.heartEmpty }, System.Array.ConvertAll(coach.hearts, h => h.sprite));
        Touch(chimney, Bullet());
        Frames(0.1f);
        Touch(chimney, Bullet());
        Assert.Equal(0, coach.myHealth);
        Assert.Equal(coach.heartEmpty, coach.hearts[0].sprite);
        Assert.False(coach.isAlive || coach.reversing);
        Frames(1f);
        Assert.Null(GameObject.Find("chimneyBullet(Clone)"));
    }
}
