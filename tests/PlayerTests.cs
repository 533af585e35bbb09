/*
 * Drives player, pause, cutscene and legend behaviour by stepping the engine with scripted input
 * and then checking the resulting physics, transform, audio and text state. Each test builds its
 * scene through the GameTest helpers, sets input or fields, advances time with Step or Frames,
 * then asserts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    static void Step()
    {
        // One call advances a single frame at sixty frames per second.
        EngineHost.Step(1f / 60f);
    }

    [Fact]
    public void PlayerMovesTurnsJumpsAndFires()
    {
        PlayerController p = MakeLevel();
        Rigidbody2D body = p.myRigidBody;
        // Gravity is off so the first frame's velocity comes only from input: -5 from the left
        // axis and 10 from the jump.
        body.gravityScale = 0f;
        body.velocity = Vector2.zero;
        p.bullet = Prefab("Bullet");
        Input.SetAxisRaw("Horizontal", -1f);
        Input.PressButton("Jump");
        Input.PressButton("Fire1");
        Step();
        Assert.Equal(new Vector2(-5f, 10f), body.velocity);
        // A negative x scale means the sprite is flipped to face left.
        Assert.Equal(-1f, p.transform.localScale.x);
        // Renaming the first bullet lets the later Find for "Bullet(Clone)" see only bullets fired
        // after DestroyActions.
        GameObject.Find("Bullet(Clone)").name = "Shot";
        body.gravityScale = 1f;
        Frames(0.1f);
        Input.PressButton("Jump");
        Step();
        // With gravity back on, pressing jump again must not restore the full vertical speed of
        // 10.
        Assert.True(body.velocity.y < 10f);
        Assert.True(p.transform.position.x < 0f);

        // While canMove is false, right input must not turn the player.
        p.canMove = false;
        Input.SetAxisRaw("Horizontal", 1f);
        Step();
        Assert.Equal(-1f, p.transform.localScale.x);
        p.canMove = true;
        // After DestroyActions, fire input spawns no bullet.
        p.DestroyActions();
        Input.PressButton("Fire1");
        Step();
        Assert.Equal(-1f, p.transform.localScale.x);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        // runRight alone turns the player right and sets the run speed to 5.
        p.runRight = true;
        Step();
        Assert.Equal(1f, p.transform.localScale.x);
        Assert.Equal(5f, body.velocity.x);
    }

    [Fact]
    public void PauseCountsPausedTime()
    {
        GameManager gm = MakeGameManager();
        Make("Pause").AddComponent<PauseScreen>();
        Frames(0.05f);
        Input.PressButton("Cancel");
        Step();
        Assert.Equal(0f, Time.timeScale);
        Frames(0.5f);
        Input.PressButton("Cancel");
        Step();
        Assert.Equal(1f, Time.timeScale);
        // The range allows about 0.5 s of paused frames plus slack for the frames around the two
        // Cancel presses.
        Assert.InRange(gm.levelPauseTime, 0.5f, 0.55f);
    }

    [Fact]
    public void FartCutscene()
    {
        StartSteamBuild("Level7");
        PlayerController p = MakeLevel();
        LevelManager lm = Object.FindObjectOfType<LevelManager>();
        MusicController music = Object.FindObjectOfType<MusicController>();
        // Index 1 selects the second entry of each text array: "one", "two" and "three".
        lm.activeLanguage = 1;
        GameObject mel = Make("Melusina", "Untagged", 5f, 3f);
        AudioSource splash = mel.AddComponent<AudioSource>();
        mel.AddComponent<MelusinaController>().diveSpeed = 2f;
        GameObject scene = Make("CutScene");
        AudioSource fart = scene.AddComponent<AudioSource>();
        CutScene cut = scene.AddComponent<CutScene>();
        cut.platform = Make("Platform");
        cut.firstTextToDisplay = new[] { "", "one" };
        cut.secondTextToDisplay = new[] { "", "two" };
        cut.thirdTextToDisplay = new[] { "", "three" };
        Frames(0.05f);
        Assert.False(cut.platform.activeSelf);
        p.myRigidBody.velocity = new Vector2(3f, 0f);
        // Touching the trigger freezes the player, zeroes their velocity and plays the coin sound.
        Touch(scene, p.gameObject);
        Assert.True(p.invincible && !p.canMove && lm.coinSound.isPlaying);
        Assert.Equal(Vector2.zero, p.myRigidBody.velocity);
        Frames(2.1f);
        Assert.Equal("one", lm.speechText.text);
        Frames(3f);
        Assert.Equal("two", lm.speechText.text);
        Frames(3f);
        Assert.True(p.myAnimator.GetBool("Fart") && fart.isPlaying && !music.levelMusic.isPlaying && Achieved("ACH_FART_AT_MELUSINA"));
        Assert.Equal(3f, mel.transform.position.y);
        Frames(1.2f);
        Assert.True(mel.transform.position.y < 3f && splash.isPlaying);
        Frames(2.5f);
        Assert.Equal("three", lm.speechText.text);
        Assert.True(p.canMove && !p.invincible && music.bossMusic.isPlaying && cut.platform.activeSelf);
        // Unity's == null is true for a destroyed object, so the cutscene has removed itself.
        Assert.True(scene == null);
    }

    [Fact]
    public void LegendInChosenLanguage()
    {
        // Language 2 selects the third instruction, "c".
        MakeGameManager().currentGameLanguage = 2;
        GameObject legend = Make("Legend");
        Text text = legend.AddComponent<Text>();
        legend.AddComponent<ControllerLegend>().instructionsText = new[] { "a", "b", "c" };
        Step();
        Assert.Equal("c", text.text);
    }
}
