/*
 * Exercises player and enemy projectiles, enemy health, and each enemy or effect behaviour. Each
 * test builds minimal objects, steps time, and checks velocities, animator flags, sounds, spawned
 * clones and camera shake. Level makes the kinematic player and the shared Blast prefab that Shot
 * and many components use as particles. Shot builds one projectile, and Hits checks which tags
 * destroy it. Took consumes spawned clones, and Roll fixes UnityEngine.Random so a probabilistic
 * drop can be asserted.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class EnemyTests : GameTest
{
    GameObject blast;

    static void Step() => EngineHost.Step(1f / 60f);
    static string Shake => ProCamera2DShake.Instance.CurrentShake?.Name;

    static void In(float v, float low, float high) => Assert.InRange(v, low, high);
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static AudioSource Sound(GameObject g) => g.AddComponent<AudioSource>();
    static void Shaker(GameObject g, float amount) => g.AddComponent<ShakeCameraController>().shakeAmount = amount;

    // Renamed, so the next check sees only new clones.
    static bool Took(string prefab)
    {
        var clone = GameObject.Find(prefab + "(Clone)");
        // The assignment sits inside the condition, so it runs only when a clone was found, and
        // the expression is then always true.
        return clone != null && (clone.name = "x") != null;
    }

    static Rigidbody2D Body(GameObject g, float gravity = 0f, bool kinematic = false)
    {
        var body = g.AddComponent<Rigidbody2D>(); body.gravityScale = gravity; body.isKinematic = kinematic;
        return body;
    }

    // The next Random.Range(0, 10) is below n, or at least n when below is false.
    static void Roll(int n, bool below = true)
    {
        int seed = 0;
        // Tries seeds 1, 2, 3 and so on. Because < binds tighter than !=, the loop stops at the
        // first seed whose draw is below n exactly when below is true. Reseeding with that seed
        // makes the caller's next Range(0, 10) repeat the draw, e.g. 0 for Roll(1) and 1 or more
        // for Roll(1, false).
        do Random.InitState(++seed); while (Random.Range(0, 10) < n != below);
        Random.InitState(seed);
    }

    PlayerController Level()
    {
        blast = Prefab("Blast"); var player = MakeLevel(); player.myRigidBody.isKinematic = true;
        return player;
    }

    Rigidbody2D Shot<T>(Action<T> set, float x = 5f) where T : MonoBehaviour, new()
    {
        // The caller's setup runs after AddComponent but before Step, so values such as moveSpeed
        // are in place before the first step. Types without a public particlesBlast field skip
        // that assignment.
        var g = Make("o", "Untagged", x); var body = Body(g); var shot = g.AddComponent<T>();
        typeof(T).GetField("particlesBlast")?.SetValue(shot, blast); set?.Invoke(shot); Step();
        return body;
    }

    [Fact]
    public void PlayerBullets()
    {
        var player = Level(); var prefab = Prefab("Bullet", "Bullet"); Body(prefab);
        var shot = prefab.AddComponent<BulletController>();
        shot.bulletSpeed = 10f; shot.sprayRange = 20f; shot.particlesBlast = blast; shot.waterSplash = Prefab("Splash");
        player.bullet = prefab; Input.SetAxisRaw("Horizontal", -1f); Step();
        float lowest = 0f;
        for (int i = 0; i < 10; i++)
        {
            // Horizontal -1 faces the player left, so every shot moves near -10 in x with scale
            // -1. Its y lies in -20..20 for weapon 0 and in 10..20 for weapon 1 (1 × 30 - 20). The
            // five weapon-0 shots must give at least one downward y.
            player.activeWeapon = i % 2; Input.PressButton("Fire1"); Step(); Step();
            var b = Find<BulletController>(); var v = b.GetComponent<Rigidbody2D>().velocity;
            // weapon 1 sprays upward only
            In(v.x, -12f, -8f); In(v.y, i % 2 * 30f - 20f, 20f); Assert.Equal(-1f, b.transform.localScale.x);
            lowest = Math.Min(lowest, v.y); Object.Destroy(b.gameObject);
        }
        Assert.True(lowest < 0f); player.activeWeapon = 0;
        // d destroyed, b blast, s splash
        foreach (string row in new[] { "Enemy d", "Destructible db", "Water ds", "TreasureBox b", "Ground db" })
        {
            // Each row is a tag followed by the expected outcome letters. For example, "Water ds"
            // means the bullet is destroyed with a splash and no blast, while "TreasureBox b"
            // leaves it alive with a blast.
            var hit = row.Split(' ');
            var b = Object.Instantiate(prefab); Step(); Touch(b, Make("o", hit[0])); Step();
            Assert.Equal(hit[1].Contains('d'), b == null);
            Assert.Equal(hit[1].Contains('b'), Took("Blast"));
            Assert.Equal(hit[1].Contains('s'), Took("Splash"));
        }
        // With weapon 3, an enemy touch keeps the bullet, divides its x speed by 2.5 and adds 14
        // to y. A Destructible touch blasts without removing it; only OnBecameInvisible removes
        // it.
        player.activeWeapon = 3; var p = Object.Instantiate(prefab); Step();
        var body = p.GetComponent<Rigidbody2D>(); var u = body.velocity; Touch(p, Make("o", "Enemy"));
        Assert.Equal(new Vector2(u.x / 2.5f, u.y + 14f), u = body.velocity); Touch(p, Make("o", "Destructible"));
        Step();
        Assert.True(p != null && Took("Blast")); p.SendMessage("OnBecameInvisible", null); Step();
        Assert.True(p == null);
    }

    void Hits<T>(string passes = "Enemy") where T : MonoBehaviour, new()
    {
        // passes holds the tags that leave the shot alive, matched by substring. Every other tag
        // must destroy the shot with a blast.
        foreach (string tag in new[] { "Enemy", "Player", "Ground", "Wall" })
        {
            var shot = Shot<T>(null).gameObject; Touch(shot, Make("o", tag)); Step();
            Assert.Equal(passes.Contains(tag), shot != null); Assert.Equal(!passes.Contains(tag), Took("Blast"));
        }
    }

    [Fact]
    public void EnemyShots()
    {
        var player = Level(); Make("o", "Untagged", 5f).AddComponent<HulkController>();
        Make("o").AddComponent<FireCoachController>();
        Make("o").AddComponent<ChimneyController>().bulletForce = 5f; Step();
        Hits<EnemyBullet>(); Hits<ChipSingleBullet>(); Hits<ChipTrippleBullet>(); Hits<CrowEggBullet>();
        Hits<FireCoachBullet>(); Hits<BossFartBullet>(); Hits<BossFistBullet>("Enemy Ground");
        // Shots start at x 5 and head toward negative x. EnemyBullet moves near -5 with spray up
        // to 2 in y. ChipSingleBullet and FireCoachBullet get y equal to twice the negated x, so x
        // -5 gives y 10.
        var v = Shot<EnemyBullet>(s => { s.moveSpeed = 5f; s.spray = 2f; }).velocity;
        In(v.x, -6f, -4f); In(v.y, -2f, 2f);
        // arcs toward the player
        v = Shot<ChipSingleBullet>(s => s.moveSpeed = 5f).velocity;
        In(v.x, -5.2f, -4.8f); Assert.Equal(-2f * v.x, v.y, 4);
        Assert.Equal(-720f, Shot<ChipSingleBullet>(s => s.moveSpeed = 5f, -5f).angularVelocity);
        Assert.Equal(3f, Shot<ChipTrippleBullet>(s => s.moveSpeedX = 3f).velocity.x);
        Assert.Equal(new Vector2(-2f, 0f), Shot<CrowEggBullet>(s => s.moveSpeed = -2f).velocity);
        v = Shot<FireCoachBullet>(null).velocity; In(v.x, -5.5f, -4.5f); Assert.Equal(-2f * v.x, v.y, 4);
        // the boss faces the player, to the left
        In(Shot<BossFartBullet>(s => s.moveSpeedX = 5f).velocity.x, -5.5f, -4.5f);
        Assert.Equal(-480f, Shot<BossFistBullet>(s => s.moveSpeedX = 5f).angularVelocity);
        var follower = Make("o").AddComponent<FollowPlayerBullet>(); Step();
        player.transform.position = new Vector2(3f, 4f); Step();
        Assert.Equal(player.transform.position, follower.transform.position);
    }

    [Fact]
    public void EnemyHealth()
    {
        Level(); var e = Make("o", "Enemy"); var body = Body(e); var sprite = e.AddComponent<SpriteRenderer>();
        Shaker(e, 0.5f); var h = e.AddComponent<EnemyHealthController>();
        h.myHealth = 8; h.knockBackForce = 10f; h.flashLength = 0.1f;
        h.hitParticles = Prefab("Hit"); h.deathParticles = blast; h.bigCoin = Prefab("Coin");
        var shot = Make("o", "Bullet"); var bullet = shot.AddComponent<BulletController>();
        bullet.damageToGive = 1; bullet.enabled = false; shot.transform.localScale = new Vector3(-1f, 1f, 1f);
        // BulletController is disabled and the shot faces left. Two touches cost 2 health but give
        // only the single knockback of (-1.2, 0.2), with a Hit clone, and the sprite turns pure
        // red.
        Step(); Touch(e, shot); Touch(e, shot);
        // one knockback a flash
        Assert.True(h.myHealth == 6 && Took("Hit") && body.velocity == new Vector2(-1.2f, 0.2f));
        // Roll fixes the draw before each rock touch. The draw is 1 or more before the first,
        // which leaves no coin. It is 0 before the second, the hit that kills the enemy, blasts it
        // and drops the coin.
        Assert.Equal(new Color(1f, 0f, 0f, 1f), sprite.color); Frames(0.2f); Roll(1, false);
        Touch(e, Make("o", "Rock"));
        // airborne: no upward push
        Assert.True(body.velocity == new Vector2(0f, 0.2f) && !Took("Coin")); Frames(0.2f); Roll(1);
        Touch(e, Make("o", "Rock")); Step();
        Assert.True(e == null && Took("Blast") && Took("Coin") && Shake == "SigiMediumExplosion");
    }

    [Fact]
    public void Bat()
    {
        Level(); var holder = Make("o", "Untagged", 5f); var bat = Make("o", "Enemy", 5f);
        var anim = bat.AddComponent<Animator>(); var sound = Sound(holder);
        var c = holder.AddComponent<BatController>();
        c.moveSpeed = 2f; c.wakeUpDistance = 8f; c.batToMoveAnim = anim; c.batToMoveRigidBody = Body(bat, 0f, true);
        c.batHolder = holder; c.bodyParts = new[] { Prefab("Wing") }; c.particleBlast = blast; c.coin = Prefab("Coin");
        // At speed 2 for 0.5 s the bat would reach x 4, and it must be left of 4.2, face left, and
        // have the holder moved onto it.
        Frames(0.5f); Assert.True(anim.GetBool("Awake") && sound.isPlaying && bat.transform.localScale.x == -1f);
        Assert.True(bat.transform.position.x < 4.2f && bat.transform.position == holder.transform.position);
        // With the draw fixed below 2, destroying the bat shows the wing part and leaves a blast
        // and a coin.
        Object.Destroy(bat); Step(); Roll(2); Frames(0.1f);
        Assert.True(c.bodyParts[0].activeSelf && Took("Blast") && Took("Coin"));
    }

    [Fact]
    public void Cat()
    {
        Level(); var cat = Make("o", "Enemy", 3f); var body = Body(cat, 1f, true);
        var anim = cat.AddComponent<Animator>(); var purr = Sound(cat); var c = cat.AddComponent<CatController>();
        c.jumpForceX = 2f; c.jumpForceY = 5f; c.awakeDistance = 4f; c.timeBetweenAwakes = 2f; c.miawSound = Sound(Make("o"));
        // One step is enough for the first jump: animator Jump, both sounds, scale 1 and an x
        // velocity near -jumpForceX. A second later the cat is falling, and a Ground collision
        // sets Idle.
        Step(); Assert.True(anim.GetBool("Jump") && purr.isPlaying && c.miawSound.isPlaying && cat.transform.localScale.x == 1f);
        In(body.velocity.x, -2.4f, -1.6f); Frames(1f);
        Assert.True(anim.GetBool("IsFalling") && !anim.GetBool("Jump")); body.velocity = Vector2.zero;
        Collide(cat, Make("o", "Ground")); Assert.True(anim.GetBool("Idle") && !anim.GetBool("IsFalling"));
    }

    [Fact]
    public void CrowAndSpawner()
    {
        var p = Level().gameObject; var prefab = Prefab("Crow", "Enemy"); prefab.AddComponent<Animator>();
        var crow = prefab.AddComponent<CrowController>();
        crow.moveSpeed = 3f; crow.crowSound1 = crow.crowSound2 = Sound(prefab);
        crow.myExplosion = blast; crow.myFeathers = Prefab("Feathers"); crow.myBulletEgg = Prefab("Egg");
        Body(crow.myBulletEgg); crow.myBulletEgg.AddComponent<CrowEggBullet>();
        var spawner = Make("o", "Untagged", 0f, -7f); var s = spawner.AddComponent<CrowSpawner>();
        s.crowToSpawn = prefab; s.collisionsBeforeFirstSpawn = 2; s.minTimeBetweenSpawns = 0.5f; Step();
        // The first touch only counts toward collisionsBeforeFirstSpawn 2. The second spawns a
        // crow at y 3, within 7 of x 0.
        Touch(spawner, p); Assert.False(Took("Crow")); Touch(spawner, p); crow = Find<CrowController>();
        Assert.True(Math.Abs(crow.transform.position.x) <= 7f && crow.transform.position.y == 3f && Took("Crow"));
        crow.transform.position = new Vector2(2f, 3f); Step();
        Assert.True(crow.GetComponent<Animator>().GetBool("Fart") && crow.crowSound1.isPlaying);
        Assert.Equal(-1f, crow.transform.localScale.x); Frames(0.6f);
        In(Find<CrowEggBullet>().GetComponent<Rigidbody2D>().velocity.x, -2.2f, -1.8f);
        // one crow at a time
        Touch(spawner, p); Assert.False(Took("Crow")); Touch(crow.gameObject, Make("o", "Bullet")); Step();
        Assert.True(crow == null && Took("Blast") && Took("Feathers") && Shake == "SigiMediumExplosion");
        // A touch one step after a spawn, well inside minTimeBetweenSpawns 0.5, spawns nothing.
        Touch(spawner, p); Assert.True(Took("Crow")); Object.Destroy(Find<CrowController>().gameObject); Step();
        Touch(spawner, p); Assert.False(Took("Crow"));
    }

    [Fact]
    public void PatrolAndSpider()
    {
        // The patrol starts at x 0 heading right at speed 3 between -2 and 2. It turns at 2 after
        // about 0.67 s and moves left at 1 s, then turns at -2 near 2 s and moves right at 3.5 s.
        // The spider's wall mask holds only the Ground layer, so it passes the plain box at x 3.
        var e = Make("o", "Enemy", 0f, 10f); var patrol = Body(e); var c = e.AddComponent<EnemyBasic>();
        c.leftPoint = Make("o", "Untagged", -2f).transform; c.rightPoint = Make("o", "Untagged", 2f).transform;
        c.moveSpeed = 3f; c.movingRight = true; int ground = LayerMask.NameToLayer("Ground");
        var spider = Make("o", "Enemy"); var body = Body(spider);
        var s = spider.AddComponent<SpiderController>(); s.moveSpeed = 2f;
        var turn = spider.AddComponent<ChangeDirection>(); turn.myParent = s; turn.whatIsWall = 1 << ground;
        Make("o", "Wall", -3f).AddComponent<BoxCollider2D>().gameObject.layer = ground;
        Make("o", "Untagged", 3f).AddComponent<BoxCollider2D>(); Frames(1f);
        Assert.True(patrol.velocity.x == -3f && e.transform.localScale.x == -1f && body.velocity.x == 2f);
        Frames(2.5f);
        Assert.True(patrol.velocity.x == 3f && e.transform.localScale.x == 1f && spider.transform.position.x > 3.5f);
    }

    [Fact]
    public void Fish()
    {
        Level(); var fish = Make("o", "Enemy", 2f); var body = Body(fish, 1f); var bite = Sound(fish);
        var c = fish.AddComponent<FishController>();
        c.distanceToAwake = 5f; c.forceY = 15f; c.timeBetweenJumps = 5f; c.splashParticle = Prefab("Splash"); c.burstParticle = blast;
        // The fish at x 2 leaps at once, with y speed above 13 of forceY 15, rotation z below 0
        // and layer 9. Water touched on the way up gives no splash. After 3 s, turned 90°, one
        // touch splashes, a repeat does not, and a bullet blasts it.
        Step(); Assert.True(bite.isPlaying && body.velocity.y > 13f && fish.transform.rotation.z < 0f && fish.layer == 9);
        var water = Make("Water", "Water"); Touch(fish, water);
        Assert.False(Took("Splash")); Frames(3f);
        Assert.Equal(Quaternion.Euler(0f, 0f, 90f).z, fish.transform.rotation.z, 4); Touch(fish, water);
        Assert.True(Took("Splash")); Touch(fish, water); Touch(fish, Make("o", "Bullet"));
        Assert.True(!Took("Splash") && Took("Blast"));
    }

    [Fact]
    public void Skull()
    {
        Level(); var skull = Make("o", "Enemy", -3f); var anim = skull.AddComponent<Animator>();
        var spit = Sound(skull); Shaker(skull, 1f); var c = skull.AddComponent<SkullController>();
        c.bullet = Prefab("Spit"); c.spawnPosition = skull; c.deathParticle = blast; c.shootFromDistance = 5f;
        c.theHead = Prefab("Head"); c.tombstoneMark = Prefab("Tomb"); Body(c.bullet);
        c.bullet.AddComponent<EnemyBullet>().moveSpeed = 5f; Frames(0.3f);
        // From x -3 the skull shoots toward positive x and faces with scale -1. A rock kills it,
        // leaving head, tombstone, blast and the big preset from amount 1.
        Assert.True(anim.GetBool("Shoot") && spit.isPlaying && skull.transform.localScale.x == -1f);
        In(Find<EnemyBullet>().GetComponent<Rigidbody2D>().velocity.x, 4f, 6f); Touch(skull, Make("o", "Rock"));
        Step(); Assert.True(skull == null && c.theHead.activeSelf && c.tombstoneMark.activeSelf && Took("Blast"));
        Assert.Equal("SigiBigExplosion", Shake);
    }

    [Fact]
    public void FallingRock()
    {
        var player = Level(); var rock = Make("o", "Rock", 9f); var body = Body(rock, 1f, true);
        var impact = Sound(rock); Shaker(rock, 0.3f); var c = rock.AddComponent<FallingRock>();
        // The rock at x 9 stays kinematic until the player moves to (2, 0), then falls. Only the
        // first collision with Ground on layer 8 plays the impact and the small shake. Staying on
        // ground sets x velocity to -speed and keeps y.
        c.speed = 3f; c.acitveDistance = 10f; Frames(0.5f); Assert.True(body.isKinematic);
        player.transform.position = new Vector2(2f, 0f); Frames(0.3f); Assert.False(body.isKinematic);
        var ground = Make("o", "Ground"); ground.layer = 8; Collide(rock, ground);
        Assert.True(impact.isPlaying && Shake == "SigiSmallExplosion"); impact.Stop(); Collide(rock, ground);
        Assert.False(impact.isPlaying); body.velocity = new Vector2(0f, -1f);
        Collide(rock, ground, "OnCollisionStay2D"); Assert.Equal(new Vector2(-3f, -1f), body.velocity);
        Touch(rock, Make("o", "KillPlane")); Step(); Assert.True(rock == null);
    }

    [Fact]
    public void FallingStone()
    {
        Level(); var stone = Make("o", "Untagged", 3f); var body = Body(stone); Shaker(stone, 0.8f);
        var c = stone.AddComponent<FallingStoneController>();
        c.gravityScale = 2f; c.whenToFall = 5f; c.crashParticles = Prefab("Crash"); c.stompParticles = blast;
        c.fallingStones = Make("o"); c.rockFalling = Sound(Make("o")); c.startSound = Sound(Make("o"));
        // Gravity 2 applies at once. An early Enemy touch only retags the stone Bullet. A Ground
        // touch 0.5 s later destroys it with both particles, the falling sound, fallingStones
        // hidden and the big preset from 0.8.
        Step(); Assert.True(body.gravityScale == 2f && c.startSound.isPlaying);
        // too slow to crash yet
        Touch(stone, Make("o", "Enemy")); Step(); Assert.True(stone != null && stone.tag == "Bullet");
        Frames(0.5f); Touch(stone, Make("o", "Ground")); Step();
        Assert.True(stone == null && Took("Crash") && Took("Blast") && c.rockFalling.isPlaying && !c.fallingStones.activeSelf);
        Assert.Equal("SigiBigExplosion", Shake);
    }

    [Fact]
    public void FallingPlatform()
    {
        var player = Level(); var p = player.gameObject; var platform = Make("o");
        var body = Body(platform, 1f, true); var box = platform.AddComponent<BoxCollider2D>();
        box.usedByEffector = true; var c = platform.AddComponent<FallingPlatform>();
        c.fallDelay = 0.5f; c.collisionDistance = 0.5f; Step();
        // Contact while the player rises at 2 does not start the fall, but contact at rest does.
        // After fallDelay 0.5 the body turns dynamic and the effector off, and 2.5 s later it is
        // kinematic again with its effector and layer 11.
        p.transform.position = new Vector2(0f, 1f); player.myRigidBody.velocity = new Vector2(0f, 2f);
        Collide(platform, p); Frames(1f); Assert.True(body.isKinematic);
        player.myRigidBody.velocity = Vector2.zero; Collide(platform, p); Frames(0.6f);
        Assert.False(body.isKinematic || box.usedByEffector);
        Frames(2.5f); Assert.True(body.isKinematic && box.usedByEffector && platform.layer == 11);
    }

    [Fact]
    public void Effects()
    {
        var e = Make("o"); var sprite = e.AddComponent<SpriteRenderer>(); var sound = Sound(e);
        var c = e.AddComponent<Explosion>(); c.sprite7 = new Sprite();
        Make("Smoke").AddComponent<DestroyOverTime>().lifeTime = 0.6f; var fat = Make("o");
        fat.AddComponent<FatSplash>().fatSplash = Prefab("Splash"); var cave = Sound(Make("o"));
        cave.gameObject.AddComponent<CaveBreakSound>().caveBreakSound = cave;
        // The rock at (2, 3) spawns the fat splash at its own position and starts the cave sound.
        // Smoke with lifeTime 0.6 still exists at 0.5 s and is gone at 0.8 s, when the explosion
        // shows sprite7. The explosion object is destroyed 0.1 s later.
        var rock = Make("o", "Rock", 2f, 3f); Touch(fat, rock); Touch(cave.gameObject, rock);
        Assert.Equal(rock.transform.position, GameObject.Find("Splash(Clone)").transform.position);
        Assert.True(cave.isPlaying); Step(); Assert.True(sound.isPlaying); Frames(0.5f);
        Assert.True(GameObject.Find("Smoke") != null); Frames(0.3f);
        Assert.True(sprite.sprite == c.sprite7 && GameObject.Find("Smoke") == null); Frames(0.1f);
        Assert.True(e == null);
    }

    [Fact]
    public void Bursts()
    {
        Level().transform.localScale = new Vector3(-1f, 1f, 1f); var piece = Make("o"); var body = Body(piece);
        piece.AddComponent<SpriteRenderer>(); var b = piece.AddComponent<EnemyBurst>();
        b.burstForceX = 4f; b.burstForceY = 6f; var boss = Make("o"); var bossBody = Body(boss);
        boss.AddComponent<SpriteRenderer>(); var bb = boss.AddComponent<BossBurst>();
        bb.burstForceX = 3f; bb.burstForceY = 5f; Step();
        // With the player facing left, the piece flies left with y = -1.5 × x, so x -4 gives y 6.
        // The boss piece keeps x within ±3 with y = x + 5. A Wall collision does not start its
        // removal. 1.5 s after Ground collisions the piece is destroyed and the boss piece
        // deactivated.
        In(body.velocity.x, -4.4f, -2.8f); Assert.Equal(body.velocity.x * -1.5f, body.velocity.y, 4);
        In(bossBody.velocity.x, -3f, 3f); Assert.Equal(bossBody.velocity.x + 5f, bossBody.velocity.y, 4);
        var ground = Make("o", "Ground"); Collide(piece, ground); Collide(boss, Make("o", "Wall"));
        Frames(1.2f); Assert.True(piece != null && boss.activeSelf); Collide(boss, ground); Frames(1.5f);
        Assert.True(piece == null && !boss.activeSelf);
    }

    [Fact]
    public void Fireworks()
    {
        var rocket = Prefab("Rocket"); Body(rocket, 1f);
        rocket.AddComponent<FireWorks>().fireWorksExplode = Prefab("Boom");
        Make("o", "Untagged", 10f).AddComponent<FireWorksSpawner>().fireWorks = rocket; Frames(0.85f);
        var f = Find<FireWorks>();
        // By 0.85 s one rocket rises at 17..28. 1.3 s later another has launched while the first
        // remains, and 2 s after that the first is gone, leaving a Boom clone.
        In(f.GetComponent<Rigidbody2D>().velocity.y, 17f, 28f); Assert.True(Took("Rocket")); Frames(1.3f);
        Assert.True(Took("Rocket") && f != null); Frames(2f); Assert.True(f == null && Took("Boom"));
    }
}
