/*
 * Drives GameManager through the simulated engine. Each test boots a manager with one 1/60 s step,
 * calls its public methods and runs frames, then checks the active scene, the manager's fields,
 * the ES2 save keys and Steam stats. Rerun clears the engine and the singleton but keeps the same
 * persistentDataPath, so the next Boot reads what the previous run wrote; tests that span runs
 * call it before each later Boot.
 */
using System.Linq;
using Assets.Pixelation.Scripts;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameManagerTests : GameTest
{
    GameObject[] buttons;

    // A later run: fresh engine, same save folder.
    void Rerun()
    {
        EngineHost.Reset();
        // Cleared so that the next Boot's manager becomes the instance instead of being destroyed
        // as a copy, as the extra manager in StartFirstRunThenLaterRuns is.
        GameManager.instance = null;
        Application.persistentDataPath = saveFolder;
        // A shorter build list that still puts Level0 at index 3, as the base constructor's full
        // list does.
        EngineHost.SetBuildScenes("LanguageSelect", "MainMenu", "LevelSelect", "Level0");
    }

    static GameManager Boot(bool steam = false)
    {
        GameManager gm = MakeGameManager(steam);
        EngineHost.Step(1f / 60f);
        return gm;
    }

    static string Scene() => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Adds a new main camera with Pixelation; tests call it after a scene load and before the next
    /// scene change or fade.
    /// </summary>
    static Pixelation Cam()
    {
        GameObject camera = Make("Cam", "MainCamera");
        camera.AddComponent<Camera>();
        return camera.AddComponent<Pixelation>();
    }

    /// <summary>
    /// The picker needs an EventSystem, which PickLanguage reads at its end for the selected
    /// button, and an AudioSource, which SetSpanish is expected to play.
    /// </summary>
    LanguageController Picker()
    {
        Make("EventSystem").AddComponent<EventSystem>();
        buttons = Enumerable.Range(0, 6).Select(i => Make("Button" + i)).ToArray();
        GameObject picker = Make("Languages");
        picker.AddComponent<AudioSource>();
        LanguageController lc = picker.AddComponent<LanguageController>();
        lc.buttons = buttons;
        return lc;
    }

    static int Stat(string id)
    {
        SteamUserStats.GetStat(id, out int value);
        return value;
    }

    /// <summary>
    /// Three runs on one save folder. The first stays on LanguageSelect and writes default keys but
    /// no language. The second still waits for a language and has gameOver set. After
    /// SaveLanguageSetting(3), the third boots straight into MainMenu with language 3.
    /// </summary>
    [Fact]
    public void StartFirstRunThenLaterRuns()
    {
        LoadScene("LanguageSelect");
        GameManager gm = Boot();
        Frames(1f);
        Assert.Equal("LanguageSelect", Scene());
        Assert.All(new[] { "touchScreenSettings", "progressBytes", "highScoreData", "totalGameTime" }, k => Assert.True(ES2.Exists(k)));
        Assert.False(ES2.Exists("gameLanguage"));

        Rerun();
        LoadScene("LanguageSelect");
        gm = Boot();
        Frames(1f);
        Assert.Equal("LanguageSelect", Scene());
        Assert.True(gm.gameOver);
        gm.SaveLanguageSetting(3);

        Rerun();
        int loads = 0;
        // Subscribed before the third Boot so that the jump to MainMenu is counted; the count must
        // stay at one after the extra manager is made.
        SceneManager.sceneLoaded += (s, m) => loads++;
        gm = Boot();
        Assert.Equal("MainMenu", Scene());
        Assert.Equal(3, gm.currentGameLanguage);
        GameManager copy = MakeGameManager();
        Frames(1f);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the
        // duplicate manager was destroyed.
        Assert.True(copy == null);
        Assert.Same(gm, GameManager.instance);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void PickLanguage()
    {
        Boot();
        LanguageController lc = Picker();
        Frames(0.1f);
        lc.SetSpanish();
        Assert.True(lc.GetComponent<AudioSource>().isPlaying);
        Frames(1f);
        Assert.Equal("MainMenu", Scene());

        LoadScene("LanguageSelect");
        Cam();
        Picker();
        Frames(0.1f);
        Assert.Same(buttons[4], EventSystem.current.currentSelectedGameObject);
    }

    /// <summary>
    /// ContinueGame refills to 3 lives and clears coins when called on one life, and keeps lives 2
    /// and coins 9 when called on two. NewGame resets every progress field shown and goes to Level0
    /// with gameOver set.
    /// </summary>
    [Fact]
    public void NewGameAndContinue()
    {
        GameManager gm = Boot();
        gm.currentLives = 1;
        gm.currentCoins = 40;
        gm.ContinueGame();
        Frames(1f);
        Assert.Equal("LevelSelect", Scene());
        Assert.Equal((3, 0, false), (gm.currentLives, gm.currentCoins, gm.gameOver));

        gm.currentLives = 2;
        gm.currentCoins = 9;
        Cam();
        gm.ContinueGame();
        Frames(1f);
        Assert.Equal((2, 9), (gm.currentLives, gm.currentCoins));

        gm.unlockedLevels[4] = gm.sigiFoundInLevels[20] = gm.cavesFound[3] = gm.grailFound = gm.appleEaten = true;
        gm.currentWeapon = 2;
        gm.totalGameTime = 50f;
        gm.currentHealth = 1;
        gm.SetCollectedSigiLetters(1);
        Cam();
        gm.NewGame();
        Frames(1f);
        Assert.Equal("Level0", Scene());
        Assert.Equal((3, 0, 0, 3, 0f, true), (gm.currentLives, gm.currentCoins, gm.currentWeapon, gm.currentHealth, gm.totalGameTime, gm.gameOver));
        Assert.DoesNotContain(true, gm.unlockedLevels.Concat(gm.sigiFoundInLevels).Concat(gm.cavesFound).Concat(gm.sigi));
        Assert.False(gm.grailFound || gm.appleEaten);
    }

    /// <summary>
    /// Time.timeScale is zero throughout, yet the fade still completes within Frames, so it does
    /// not wait on scaled time.
    /// </summary>
    [Fact]
    public void SceneChangeFades()
    {
        GameManager gm = Boot();
        Pixelation pix = Camera.main.GetComponent<Pixelation>();
        Image black = gm.GetComponent<Image>();
        Time.timeScale = 0f;
        gm.LoadSceneByName("LevelSelect");
        Assert.True(pix.enabled && black.enabled);
        // Right after the call the fade-out is at its start: 372 blocks, overlay alpha 0.2 and
        // volume 0.8. A second later, on the new scene, it ends at 84 blocks, alpha 1 and volume
        // 0.2.
        Assert.Equal((372f, 0.2f), (pix.BlockCount, black.color.a));
        Assert.Equal(0.8f, AudioListener.volume, 3);
        Frames(1f);
        Assert.Equal("LevelSelect", Scene());
        Assert.Equal((84f, 1f), (pix.BlockCount, black.color.a));
        Assert.Equal(0.2f, AudioListener.volume, 3);

        pix = Cam();
        gm.FadeIn();
        Frames(0.5f);
        Assert.False(pix.enabled || black.enabled);
        Assert.Equal((320f, 0f, 1f), (pix.BlockCount, black.color.a, AudioListener.volume));

        gm.LoadScene(3);
        Frames(1f);
        Assert.Equal("Level0", Scene());
    }

    /// <summary>
    /// Fields set before EngineHost.Quit come back after Rerun with no explicit save call, so
    /// quitting writes the progress. SaveTime, run after two seconds with a 0.5 s pause time,
    /// leaves totalGameTime near 101.52. SaveHighScore then records 80 with that time, and 101
    /// whole seconds as bestTimeEver.
    /// </summary>
    [Fact]
    public void SavesReadBack()
    {
        GameManager gm = Boot();
        gm.currentCoins = 12;
        gm.totalCoins = 340;
        gm.currentLives = 2;
        gm.currentWeapon = 3;
        gm.unlockedLevels[5] = gm.sigiFoundInLevels[4] = gm.cavesFound[7] = true;
        gm.lastPlayedLevel = 6;
        gm.gameOver = false;
        gm.grailFound = gm.crossFound = gm.crownFound = gm.appleEaten = gm.goldenLadyFound = true;
        gm.totalZombiesKilled = 77;
        EngineHost.Quit();
        gm.totalGameTime = 100f;
        gm.levelPauseTime = 0.5f;
        Frames(2f);
        gm.SaveTime();
        gm.finalScore = 80;
        gm.SaveHighScore();

        Rerun();
        gm = Boot();
        Assert.Equal(new[] { 12, 340, 2, 3, 6, 77, 80, 101 }, new[] { gm.currentCoins, gm.totalCoins, gm.currentLives, gm.currentWeapon, gm.lastPlayedLevel, gm.totalZombiesKilled, gm.bestScore, gm.bestTimeEver });
        Assert.True(gm.unlockedLevels[5] && gm.sigiFoundInLevels[4] && gm.cavesFound[7]);
        Assert.True(gm.grailFound && gm.crossFound && gm.crownFound && gm.appleEaten && gm.goldenLadyFound);
        Assert.False(gm.gameOver);
        Assert.Equal(101.52, gm.totalGameTime, 2);
        Assert.Equal(gm.totalGameTime, gm.bestScoreTime);
    }

    [Fact]
    public void HighScoreKeepsBest()
    {
        GameManager gm = Boot();
        // 60 at 500.7 s sets best 60 and bestTimeEver 500, the whole seconds. 40 at 100 s changes
        // nothing, so a faster time alone does not count. 70 at 800 s takes the best score and its
        // time but keeps 500. 90 at 300 s sets all three.
        void Check(int score, float time, int best, float bestTime, int bestEver)
        {
            gm.finalScore = score;
            gm.totalGameTime = time;
            gm.SaveHighScore();
            Assert.Equal((best, bestTime, bestEver), (gm.bestScore, gm.bestScoreTime, gm.bestTimeEver));
        }
        Check(60, 500.7f, 60, 500.7f, 500);
        Check(40, 100f, 60, 500.7f, 500);
        Check(70, 800f, 70, 800f, 500);
        Check(90, 300f, 90, 300f, 300);
    }

    /// <summary>
    /// A Steam build pushes achievements and stats through SteamManager, and ResetStats on the
    /// language picker clears them. Once the SteamManager component is destroyed, FoundHolyCross
    /// still sets crossFound but unlocks nothing.
    /// </summary>
    [Fact]
    public void SteamBuildReachesSteam()
    {
        GameManager gm = Boot(true);
        Assert.True(gm.steamManager.activeSelf);
        gm.FoundHolyGrail();
        gm.BeatBoss(3);
        gm.finalScore = 100;
        gm.totalGameTime = 1800f;
        gm.SaveHighScore();
        gm.totalCoins = 250;
        gm.AddCoinStats();
        gm.totalZombiesKilled = 12;
        gm.AddZombieStats();
        gm.StoreStats();
        SteamUserStats.RequestCurrentStats();
        Assert.True(gm.grailFound);
        Assert.True(Achieved("ACH_GOLDEN_GRAIL") && Achieved("ACH_BOSS_3") && Achieved("ACH_ALL_UNDER30"));
        Assert.Equal((250, 12), (Stat("STAT_COINS"), Stat("STAT_ZOMBIES")));

        Picker().ResetStats();
        Assert.False(Achieved("ACH_GOLDEN_GRAIL"));
        Assert.Equal(0, Stat("STAT_COINS"));

        Object.Destroy(gm.steamManager.GetComponent<SteamManager>());
        EngineHost.Step(1f / 60f);
        gm.FoundHolyCross();
        Assert.True(gm.crossFound);
        Assert.False(Achieved("ACH_GOLDEN_TALISMAN"));
    }

    [Fact]
    public void NonSteamBuildLeavesSteamAlone()
    {
        GameManager gm = Boot();
        Assert.False(gm.steamManager.activeSelf);
        // With Steam running, only the build's flag keeps the calls from it.
        gm.steamManager.SetActive(true);
        gm.FoundGoldenLady();
        gm.SaveToLeaderBoard("HighScore", 5);
        gm.bestTimeEver = 9;
        gm.UpdateTimeLeaderboard();
        Assert.True(gm.goldenLadyFound);
        Assert.False(Achieved("ACH_GOLDEN_LADY"));
        // A zero sum means neither leaderboard handle is set, so neither board was reached.
        Assert.Equal(0ul, SteamUserStats.FindLeaderboard("HighScore").m_SteamLeaderboard + SteamUserStats.FindLeaderboard("GameTime").m_SteamLeaderboard);
    }

    /// <summary>
    /// Enabling the menu shows the panel and disabling it hides it. Each Load call sets
    /// LeaderboardOn and fills entries from the uploaded scores; calling again for the board
    /// already shown turns LeaderboardOn off.
    /// </summary>
    [Fact]
    public void LeaderboardPanelToggles()
    {
        GameManager gm = Boot(true);
        gm.bestScore = 85;
        gm.UpdateHighScoreLeaderboard();
        gm.bestTimeEver = 900;
        gm.UpdateTimeLeaderboard();

        GameObject panel = Make("Panel");
        panel.SetActive(false);
        Animator anim = panel.AddComponent<Animator>();
        ESL_LeaderboardUI esl = panel.AddComponent<ESL_LeaderboardUI>();
        GameObject menu = Make("Leaderboards");
        menu.SetActive(false);
        AudioSource sound = menu.AddComponent<AudioSource>();
        LeaderboardsUI ui = menu.AddComponent<LeaderboardsUI>();
        ui.steamLeaderBoard = panel;
        ui.steamLeaderBoardAnim = anim;
        ui.leaderBoardNameText = Make("Name").AddComponent<Text>();
        ui.scoreTitleText = Make("Title").AddComponent<Text>();
        menu.SetActive(true);
        EngineHost.Step(1f / 60f);
        Assert.True(panel.activeSelf);

        ui.LoadHighScoreLeaderboard();
        Assert.True(anim.GetBool("LeaderboardOn") && sound.isPlaying);
        Assert.Equal(85, esl.leaderboardEntries[0].m_nScore);
        Assert.Equal("Top 100 high scores", ui.leaderBoardNameText.text);
        ui.LoadBestTimeLeaderboard();
        Assert.True(anim.GetBool("LeaderboardOn"));
        Assert.Equal(900, esl.leaderboardEntries[0].m_nScore);
        Assert.Equal("Seconds", ui.scoreTitleText.text);
        ui.LoadBestTimeLeaderboard();
        Assert.False(anim.GetBool("LeaderboardOn"));

        menu.SetActive(false);
        Assert.False(panel.activeSelf);
    }

    /// <summary>
    /// Clearing every saved key after a language and coins were saved keeps the next run away from
    /// MainMenu, with no coins.
    /// </summary>
    [Fact]
    public void WipeSaves()
    {
        GameManager gm = Boot();
        gm.SaveLanguageSetting(1);
        gm.currentCoins = 9;
        gm.SaveProgress();
        Make("Wipe").AddComponent<DeleteAllKeys>().DeleteAllPlayerPrefs();

        Rerun();
        gm = Boot();
        Assert.NotEqual("MainMenu", Scene());
        Assert.Equal(0, gm.currentCoins);
    }

    /// <summary>
    /// Letters 3, 3, 2, 1 leave allSigisFound false and 0 completes the set, so the repeated 3
    /// counts once. ResetLevelData clears the letters and changes dayTime, and every SetDayTime
    /// call under the seeded Random picks a value in 0 to 2 other than the current one.
    /// </summary>
    [Fact]
    public void LettersAndTimeOfDay()
    {
        GameManager gm = Boot();
        foreach (int letter in new[] { 3, 3, 2, 1 })
        {
            gm.SetCollectedSigiLetters(letter);
        }
        Assert.False(gm.allSigisFound);
        gm.SetCollectedSigiLetters(0);
        Assert.True(gm.allSigisFound);
        int day = gm.dayTime;
        gm.ResetLevelData();
        Assert.False(gm.allSigisFound || gm.sigi.Contains(true));
        Assert.NotEqual(day, gm.dayTime);
        for (int i = 0; i < 30; i++)
        {
            day = gm.dayTime;
            gm.SetDayTime();
            Assert.NotEqual(day, gm.dayTime);
            Assert.InRange(gm.dayTime, 0, 2);
        }
    }
}
