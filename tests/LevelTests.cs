/*
 * Covers the in-level objects that move the player between scenes and record progress: bonus
 * portals and exits, cave entrances, the level end, level-select doors, coins, hearts and apples.
 * Each test builds a level with MakeLevel plus the object under test, delivers contacts with Touch
 * and runs frames. State crosses scene loads only through GameManager.instance, whose flags such
 * as fromBonusLevel and caveFoundInCurrentLevel decide what the next scene's objects do.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static string Scene => SceneManager.GetActiveScene().name;

    static GameManager Gm => GameManager.instance;

    /// <summary>
    /// GameObject.Find returns one match at a time, so each found object is renamed to "-" to let
    /// the next Find reach another; the renamed objects can no longer be found by their old name.
    /// </summary>
    static int Count(string name)
    {
        int n = 0;
        for (GameObject g; (g = GameObject.Find(name)) != null; n++)
        {
            g.name = "-";
        }
        return n;
    }

    /// <summary>
    /// Built inactive so that both prefabs are assigned before the entrance's enable code runs;
    /// placed at (5, 1), from which the spawned clones are measured.
    /// </summary>
    static GameObject Cave(string name, GameObject open, GameObject text)
    {
        GameObject cave = Make(name, "Untagged", 5f, 1f);
        cave.SetActive(false);
        CaveEntranceAfterBonus entrance = cave.AddComponent<CaveEntranceAfterBonus>();
        entrance.openEntrance = open;
        entrance.textOnceDone = text;
        cave.SetActive(true);
        return cave;
    }

    static DontPlayCaveSound CaveSound()
    {
        GameObject g = Make("CaveSound");
        g.SetActive(false);
        g.AddComponent<AudioSource>();
        DontPlayCaveSound sound = g.AddComponent<DontPlayCaveSound>();
        sound.theParticles = new[] { Make("Dust").AddComponent<ParticleSystem>() };
        g.SetActive(true);
        return sound;
    }

    /// <summary>
    /// A BonusLevelEnter at y 4; true for x takes the LevelXBonus route, false the level's own
    /// bonus stage.
    /// </summary>
    static GameObject Portal(bool x, float posX = 0f)
    {
        GameObject portal = Make("Portal", "Untagged", posX, 4f);
        portal.AddComponent<BonusLevelEnter>().bonusLevelX = x;
        return portal;
    }

    /// <summary>
    /// Level3 to its bonus stage and back. The portal freezes the player, plays bonusEnter and
    /// stops the level music. Health 2, lives 4 and coins 7 set on the first LevelManager reappear
    /// on the new one in Level3Bonus.
    /// </summary>
    [Fact]
    public void BonusStageRoundTrip()
    {
        LoadScene("Level3");
        PlayerController p = MakeLevel();
        LevelManager lm = Find<LevelManager>();
        lm.currentHealth = 2;
        lm.currentLives = 4;
        lm.coinCount = 7;
        GameObject portal = Portal(false);
        Frames(0.05f);
        Touch(portal, p.gameObject);
        Assert.True(p.invincible && !p.canMove && lm.bonusEnter.isPlaying);
        Assert.False(Find<MusicController>().levelMusic.isPlaying);
        Frames(1f);
        Assert.Equal("Level3Bonus", Scene);

        GameObject exit = Make("BonusLevelExit");
        exit.SetActive(false);
        BonusLevelExit bonusExit = exit.AddComponent<BonusLevelExit>();
        GameObject[] backs = { Make("A"), Make("B"), Make("C") };
        bonusExit.normalBackgroundClouds = backs[0];
        bonusExit.normalBackgroundMiddle = backs[1];
        bonusExit.normalBackgroundClose = backs[2];
        exit.SetActive(true);
        Assert.DoesNotContain(backs, b => b.activeSelf);
        p = MakeLevel();
        lm = Find<LevelManager>();
        Assert.Equal((2, 4, 7), (lm.currentHealth, lm.currentLives, lm.coinCount));
        Touch(exit, p.gameObject);
        lm.bonusEnter.Stop();
        // The sound was stopped between the touches, so a second reaction would show here as
        // playing; the exit reacts once.
        Touch(exit, p.gameObject);
        Assert.False(lm.bonusEnter.isPlaying);
        Frames(1f);
        Assert.Equal("Level3", Scene);
        Assert.True(Gm.caveFoundInCurrentLevel && Gm.fromBonusLevel);

        // Back in Level3 with a cave found and fromBonusLevel set, CaveLeft removes itself and the
        // dust and mutes its sound. It spawns Open at the cave's position and Text one unit to its
        // right.
        GameObject cave = Cave("CaveLeft", Prefab("Open"), Prefab("Text"));
        DontPlayCaveSound sound = CaveSound();
        Frames(0.05f);
        Assert.True(cave == null && sound.theParticles[0] == null);
        Assert.False(sound.GetComponent<AudioSource>().enabled);
        Assert.Equal(new Vector3(5f, 1f, 0f), GameObject.Find("Open(Clone)").transform.position);
        Assert.Equal(new Vector3(6f, 1f, 0f), GameObject.Find("Text(Clone)").transform.position);
    }

    /// <summary>
    /// With fromBonusLevel set on a fresh manager, CaveLeft, its dust and its sound all stay. The
    /// other two entrances spawn two Open clones between them and one Text clone at x 4, one unit
    /// left of the caves.
    /// </summary>
    [Fact]
    public void CaveEntranceBranches()
    {
        MakeGameManager();
        GameObject open = Prefab("Open"), text = Prefab("Text");
        GameObject shut = Cave("CaveLeft", open, text);
        DontPlayCaveSound sound = CaveSound();
        Gm.fromBonusLevel = true;
        Cave("CaveRight", open, text);
        Cave("Cave", open, text);
        Frames(0.05f);
        Assert.True(shut != null && sound.theParticles[0] != null && sound.GetComponent<AudioSource>().enabled);
        Assert.Equal(4f, GameObject.Find("Text(Clone)").transform.position.x);
        Assert.Equal((2, 1), (Count("Open(Clone)"), Count("Text(Clone)")));
    }

    /// <summary>
    /// The portal in Level19Bonus loads LevelXBonus, where dayTime is 2. The XExit returns to
    /// Level19Bonus, setting fromBonusLevelX and clearing fromBonusLevel. Rebuilding that scene
    /// then removes the X portal and puts the player and its respawn point at the portal's (30, 4).
    /// </summary>
    [Fact]
    public void BonusStageX()
    {
        LoadScene("Level19Bonus");
        Make("BonusLevelExit");
        PlayerController p = MakeLevel();
        GameObject portal = Portal(true);
        Frames(0.05f);
        Touch(portal, p.gameObject);
        Frames(1f);
        Assert.Equal("LevelXBonus", Scene);

        GameObject exit = Make("XExit");
        exit.AddComponent<BonusXExit>();
        Assert.Equal(2, Gm.dayTime);
        p = MakeLevel();
        Gm.fromBonusLevel = true;
        Touch(exit, p.gameObject);
        Assert.True(p.invincible && !p.canMove);
        Frames(1f);
        Assert.Equal("Level19Bonus", Scene);
        Assert.True(Gm.fromBonusLevelX && !Gm.fromBonusLevel);

        Make("BonusLevelExit");
        portal = Portal(true, 30f);
        p = MakeLevel();
        Assert.True(portal == null);
        Assert.Equal(new Vector3(30f, 4f, 0f), p.transform.position);
        Assert.Equal(new Vector3(30f, 4f, 0f), p.respawnPosition);
    }

    /// <summary>
    /// A level scene with a LevelEnd at x 50 and its fireworks source at (52, 3); the 0.2 s waits
    /// let the whole end sequence run within a few frames.
    /// </summary>
    static LevelEnd EndLevel(string scene)
    {
        LoadScene(scene);
        MakeLevel();
        Make("Pause").AddComponent<PauseScreen>();
        Make("Tracker").AddComponent<ObjectsTrackingController>();
        GameObject g = Make("LevelEnd", "Untagged", 50f, 0f);
        LevelEnd end = g.AddComponent<LevelEnd>();
        g.AddComponent<ShakeCameraController>().shakeAmount = 0.5f;
        end.signAnim = g.AddComponent<Animator>();
        end.chimneyAnim = Make("Chimney").AddComponent<Animator>();
        end.signSound = g.AddComponent<AudioSource>();
        end.blingSound = Make("Bling").AddComponent<AudioSource>();
        end.fireWorksSource = Make("Source", "Untagged", 52f, 3f).transform;
        end.chipVanParticle = Prefab("Van");
        end.waitToFart = 0.2f;
        end.waitToMove = 0.2f;
        Frames(0.05f);
        return end;
    }

    /// <summary>
    /// Touching the end closes the sign and stops the player. By 0.55 s the van appears at the
    /// fireworks source with the medium shake and stinger music. By 1.45 s the player runs right at
    /// activeMoveSpeed 5, the camera no longer follows horizontally, and the tracker is gone.
    /// </summary>
    [Fact]
    public void LevelEndRecordsAndLoadsLevelSelect()
    {
        LevelEnd end = EndLevel("Level5");
        PlayerController p = Find<PlayerController>();
        LevelManager lm = Find<LevelManager>();
        MusicController music = Find<MusicController>();
        GameManager gm = Gm;
        lm.coinCount = 9;
        lm.currentLives = 2;
        gm.allSigisFound = gm.caveFoundInCurrentLevel = true;
        Touch(end.gameObject, p.gameObject);
        Assert.True(end.signAnim.GetBool("CloseSign") && end.chimneyAnim.GetBool("Shake") && end.signSound.isPlaying);
        Assert.False(p.canMove);
        Frames(0.55f);
        Assert.Equal(new Vector3(52f, 3f, 0f), GameObject.Find("Van(Clone)").transform.position);
        Assert.Equal("SigiMediumExplosion", ProCamera2DShake.Instance.CurrentShake.Name);
        Assert.True(music.stingerMusic.isPlaying && !music.levelMusic.isPlaying && end.blingSound.isPlaying);
        Frames(0.9f);
        Assert.True(p.runRight && p.myAnimator.GetBool("Fart") && !p.myAnimator.GetBool("Dance"));
        Assert.Equal(5f, p.myRigidBody.velocity.x);
        Assert.False(Find<CameraController>().theCamera.FollowHorizontal);
        Assert.True(Find<ObjectsTrackingController>() == null);
        Input.PressButton("Cancel");
        EngineHost.Step(1f / 60f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal((9, 2, 5), (gm.currentCoins, gm.currentLives, gm.lastPlayedLevel));
        // Clearing the flags in memory makes LoadProgress show what the level end saved: level 6
        // unlocked, and the sigi and cave of level 5 from the two flags set before the touch.
        gm.unlockedLevels = gm.sigiFoundInLevels = gm.cavesFound = new bool[21];
        gm.LoadProgress();
        Assert.True(gm.unlockedLevels[6] && gm.sigiFoundInLevels[5] && gm.cavesFound[5]);
        gm.totalGameTime = 0f;
        gm.LoadTime();
        Assert.True(gm.totalGameTime > 0f);
        Frames(1f);
        Assert.Equal("LevelSelect", Scene);
    }

    /// <summary>
    /// In Level0 the end moves itself from x 50 to 132. Finishing clears gameOver and unlocks level
    /// 1, without recording a sigi or cave for level 0.
    /// </summary>
    [Fact]
    public void Level0EndClearsGameOver()
    {
        LevelEnd end = EndLevel("Level0");
        Assert.Equal(132f, end.transform.position.x);
        Assert.True(Gm.gameOver);
        Touch(end.gameObject, Find<PlayerController>().gameObject);
        Frames(1.5f);
        Assert.False(Gm.gameOver || Gm.sigiFoundInLevels[0] || Gm.cavesFound[0]);
        Assert.True(Gm.unlockedLevels[1]);
    }

    /// <summary>
    /// Doors 0 to 3 stand at x 0, 2, 4 and 6, with door 2 a boss door and levels 0 to 2 unlocked,
    /// so the sprites read open, open, boss, shut. Language 1 picks each door's second title. The
    /// starred title appears at door 1 but not at door 0, though both sigi flags are set.
    /// </summary>
    [Fact]
    public void LevelSelectDoors()
    {
        LoadScene("LevelSelect");
        GameManager gm = MakeGameManager();
        gm.currentGameLanguage = 1;
        gm.unlockedLevels[0] = gm.unlockedLevels[1] = gm.unlockedLevels[2] = true;
        gm.sigiFoundInLevels[0] = gm.sigiFoundInLevels[1] = true;
        Sprite open = new Sprite(), boss = new Sprite(), shut = new Sprite();
        LevelDoor[] doors = new LevelDoor[4];
        for (int i = 0; i < 4; i++)
        {
            LevelDoor d = doors[i] = Make("Door", "Untagged", i * 2f, 0f).AddComponent<LevelDoor>();
            d.myLevelNumber = i;
            d.isBossDoor = i == 2;
            d.doorBottomOpen = open;
            d.bossDoorBottomOpen = boss;
            d.doorBottomClosed = shut;
            d.doorBottom = d.gameObject.AddComponent<SpriteRenderer>();
            d.levelTitles = new[] { "", "Title" + i };
        }
        GameObject sigi = Make("SigiLevelSelect", "Untagged", 2f, 0f);
        LevelSelectController select = Make("Select").AddComponent<LevelSelectController>();
        select.levelText = Make("Title").AddComponent<Text>();
        select.levelDoors = doors;
        EngineHost.Step(1f / 60f);
        Assert.Equal(new[] { open, open, boss, shut }, Array.ConvertAll(doors, d => d.doorBottom.sprite));
        Assert.Equal("* Title1 *", select.levelText.text);
        sigi.transform.position = Vector3.zero;
        EngineHost.Step(1f / 60f);
        Assert.Equal("Title0", select.levelText.text);
        sigi.transform.position = new Vector3(6f, 0f, 0f);
        Input.PressButton("Submit");
        Frames(0.5f);
        // Submit at locked door 3 keeps the scene; at door 2 it loads Level2 and clears
        // fromBonusLevel.
        Assert.Equal("LevelSelect", Scene);
        sigi.transform.position = new Vector3(4f, 0f, 0f);
        gm.fromBonusLevel = true;
        Input.PressButton("Submit");
        Frames(1f);
        Assert.Equal("Level2", Scene);
        Assert.False(gm.fromBonusLevel);
    }

    /// <summary>
    /// The coin ignores an Enemy contact, and a second player touch does not count twice. The count
    /// stays 0 while the coin flies toward CoinUI at (10, 0), and reaches 1, with totalCoins 1,
    /// once the coin is gone.
    /// </summary>
    [Fact]
    public void CoinsFlyToTheUiAndCountOnce()
    {
        PlayerController p = MakeLevel(3f, 1f);
        p.myRigidBody.isKinematic = true;
        LevelManager lm = Find<LevelManager>();
        Make("CoinUI", "Untagged", 10f, 0f);
        GameObject coin = Make("Coin", "Untagged", 2f, 0f);
        coin.AddComponent<Animator>().SetBool("NoRotation", true);
        coin.AddComponent<Coin>().collectSpeed = 20f;
        GameObject big = Make("Big");
        big.AddComponent<SpriteRenderer>();
        big.AddComponent<CoinBig>().coin = Prefab("C");
        Frames(0.05f);
        Touch(coin, Make("Enemy", "Enemy"));
        Assert.False(lm.coinSound.isPlaying);
        Touch(coin, p.gameObject);
        Assert.True(lm.coinSound.isPlaying);
        Assert.False(coin.GetComponent<Animator>().GetBool("NoRotation"));
        Touch(coin, p.gameObject);
        Frames(0.2f);
        Assert.Equal(0, lm.coinCount);
        Frames(1f);
        Assert.True(coin == null);
        Assert.Equal((1, 1), (lm.coinCount, Gm.totalCoins));

        // The big coin hides its sprite, removes itself within a second and leaves ten C clones at
        // the kinematic player's position.
        Touch(big, p.gameObject);
        Assert.False(big.GetComponent<SpriteRenderer>().enabled);
        Frames(1f);
        Assert.True(big == null);
        Assert.Equal(new Vector3(3f, 1f, 0f), GameObject.Find("C(Clone)").transform.position);
        Assert.Equal(10, Count("C(Clone)"));
    }

    /// <summary>
    /// Started as a Steam build so the apple achievement can be checked. The heart raises health
    /// from 2 to 3 and removes itself. The apple lowers health to 2 and leaves Bits at its own
    /// position; a second touch keeps health at 2.
    /// </summary>
    [Fact]
    public void ExtraHealthAndApple()
    {
        StartSteamBuild("Level2");
        GameObject player = MakeLevel().gameObject;
        LevelManager lm = Find<LevelManager>();
        lm.currentHealth = 2;
        GameObject heart = Make("Heart");
        heart.AddComponent<ExtraHealth>().healthToGive = 1;
        GameObject apple = Make("Apple", "Untagged", 4f, 1f);
        Apple a = apple.AddComponent<Apple>();
        a.buerk = Make("Buerk").AddComponent<AudioSource>();
        a.particlesToSpawn = Prefab("Bits");
        Frames(0.05f);
        Touch(heart, player);
        Assert.Equal(3, lm.currentHealth);
        Assert.True(lm.healthUpSound.isPlaying);
        Touch(apple, player);
        Assert.Equal(2, lm.currentHealth);
        Assert.True(Gm.appleEaten && a.buerk.isPlaying && !apple.activeSelf && Achieved("ACH_EAT_APPLE"));
        Assert.Equal(new Vector3(4f, 1f, 0f), GameObject.Find("Bits(Clone)").transform.position);
        Touch(apple, player);
        Assert.Equal(2, lm.currentHealth);
        Frames(0.05f);
        Assert.True(heart == null);
    }
}
