using System;
using System.IO;
using Assets.Pixelation.Scripts;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine, a fresh save folder and a seeded Random, and builds the objects
/// a scene would hold with the stand-in.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

    protected GameTest()
    {
        EngineHost.Reset();
        GameManager.instance = null;
        Application.persistentDataPath = saveFolder;
        UnityEngine.Random.InitState(1);
        string[] scenes = new string[44];
        scenes[0] = "LanguageSelect";
        scenes[1] = "MainMenu";
        scenes[2] = "LevelSelect";
        for (int i = 0; i < 20; i++)
        {
            scenes[3 + i] = "Level" + i;
            scenes[23 + i] = "Level" + i + "Bonus";
        }
        scenes[43] = "LevelXBonus";
        EngineHost.SetBuildScenes(scenes);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(saveFolder))
        {
            Directory.Delete(saveFolder, true);
        }
    }

    protected static GameObject Make(string name, string tag = "Untagged", float x = 0f, float y = 0f)
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, 0f);
        return gameObject;
    }

    /// <summary>An inactive object: a prefab for Instantiate.</summary>
    protected static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject prefab = Make(name, tag);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>Loads a scene of the build list by name, as the game would, and waits for it.</summary>
    protected static void LoadScene(string name)
    {
        SceneManager.LoadSceneAsync(name);
        EngineHost.Step(1f / 60f);
    }

    protected static void Frames(float seconds)
    {
        EngineHost.Run(seconds);
    }

    /// <summary>Delivers a trigger contact from other to target, as the engine would.</summary>
    protected static void Touch(GameObject target, GameObject other)
    {
        target.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>() ?? other.AddComponent<BoxCollider2D>());
    }

    protected static void Collide(GameObject target, GameObject other, string message = "OnCollisionEnter2D")
    {
        target.SendMessage(message, new Collision2D(other));
    }

    /// <summary>The main camera with its pixelation effect, and the GameManager object with its Image.</summary>
    protected static GameManager MakeGameManager(bool steamVersion = false)
    {
        GameObject camera = Make("Main Camera", "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Pixelation>();
        GameObject steam = Make("SteamManager");
        steam.SetActive(false);
        steam.AddComponent<SteamManager>();
        steam.AddComponent<SteamAchievementsLeaderBoards>();
        GameObject manager = Make("GameManager");
        manager.AddComponent<Image>();
        GameManager gameManager = manager.AddComponent<GameManager>();
        gameManager.steamManager = steam;
        gameManager.steamVersion = steamVersion;
        return gameManager;
    }

    /// <summary>A Steam build: GameManager started in the first scene, then MainMenu and the level loaded.</summary>
    protected static void StartSteamBuild(string level)
    {
        LoadScene("LanguageSelect");
        GameManager gameManager = MakeGameManager(true);
        gameManager.currentHealth = gameManager.currentLives = 3;
        EngineHost.Step(1f / 60f);
        LoadScene("MainMenu");
        LoadScene(level);
    }

    protected static bool Achieved(string id)
    {
        Steamworks.SteamUserStats.GetAchievement(id, out bool achieved);
        return achieved;
    }

    /// <summary>
    /// A level: GameManager, the camera with ProCamera2D, its boundaries and shake presets and
    /// CameraController, the player, LevelManager and MusicController; one frame runs their Start.
    /// </summary>
    protected static PlayerController MakeLevel(float playerX = 0f, float playerY = 0f)
    {
        GameManager gameManager = MakeGameManager();
        gameManager.currentHealth = 3;
        gameManager.currentLives = 3;
        GameObject camera = Camera.main.gameObject;
        camera.AddComponent<ProCamera2D>();
        camera.AddComponent<ProCamera2DNumericBoundaries>();
        ProCamera2DShake shake = camera.AddComponent<ProCamera2DShake>();
        shake.ShakePresets = new System.Collections.Generic.List<ShakePreset>
        {
            new ShakePreset { Name = "SigiSmallExplosion", Strength = 0.2f },
            new ShakePreset { Name = "SigiMediumExplosion", Strength = 0.5f },
            new ShakePreset { Name = "SigiBigExplosion", Strength = 1f },
            new ShakePreset { Name = "SigiRespawn", Strength = 0.3f },
        };
        camera.AddComponent<CameraController>();
        GameObject player = Make("Player", "Player", playerX, playerY);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<BoxCollider2D>();
        PlayerController thePlayer = player.AddComponent<PlayerController>();
        thePlayer.activeMoveSpeed = 5f;
        thePlayer.jumpSpeed = 10f;
        GameObject level = Make("LevelManager");
        LevelManager theLevelManager = level.AddComponent<LevelManager>();
        theLevelManager.coinSound = level.AddComponent<AudioSource>();
        theLevelManager.healthUpSound = Make("HealthUp").AddComponent<AudioSource>();
        theLevelManager.bonusEnter = Make("BonusEnter").AddComponent<AudioSource>();
        theLevelManager.speechText = Make("Speech").AddComponent<Text>();
        MusicController music = Make("Music").AddComponent<MusicController>();
        music.levelMusic = music.gameObject.AddComponent<AudioSource>();
        music.bossMusic = Make("BossMusic").AddComponent<AudioSource>();
        music.stingerMusic = Make("Stinger").AddComponent<AudioSource>();
        EngineHost.Step(1f / 60f);
        return thePlayer;
    }
}
