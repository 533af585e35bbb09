/*
 * Keeps one game-state object alive across scenes that holds player progress, settings and scores,
 * stores them through ES2 as byte arrays, and runs the pixelate-and-fade transitions used for
 * scene changes. On its first Awake it either loads the saved touch, progress, high-score and time
 * data or writes defaults. It then loads the language and jumps to MainMenu if a language was
 * saved. Each save method writes fields into an in-memory ES2 writer and stores the bytes under a
 * fixed key, and the matching load method reads the same fields back in the same order, so each
 * pair must change together. Achievement, stat and leaderboard calls reach Steam only when
 * steamVersion is set and, in most methods, SteamManager reports initialized.
 */
using System.Collections;
using Assets.Pixelation.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Steamworks;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// The first GameManager to run Awake claims this slot, and any later copy destroys itself
	/// there.
	/// </summary>
	public static GameManager instance = null;

	/// <summary>
	/// Created in Awake with a Memory save location, so every ES2Writer and ES2Reader here works on
	/// an in-memory stream; the bytes are then stored or fetched under a key with ES2.Save and
	/// ES2.LoadArray.
	/// </summary>
	private ES2Settings settings;
	public float gameSpeed = 1.1f;
	public int currentGameLanguage;
	public bool touchSceenControls;
	public bool firstLevelCompleted;
	public bool pouletTextDisplayed;

	/// <summary>
	/// ResetLevelData sets this true, and entering either bonus level sets it false.
	/// </summary>
	public bool objectsCanBeTracked;
	/// <summary>
	/// ExitBonusLevel sets fromBonusLevel true and fromBonusLevelX false, and ExitBonusLevelX does
	/// the reverse; ResetLevelData clears only fromBonusLevel.
	/// </summary>
	public bool fromBonusLevel;
	public bool fromBonusLevelX;
	public Vector3 bonusLevelExitPosition;
	/// <summary>
	/// Persisted with progress. ContinueGame gives 3 lives and 0 coins only while this is true,
	/// then clears it.
	/// </summary>
	public bool gameOver;
	/// <summary>
	/// ExitBonusLevel loads whatever name this holds when it runs, and EnterBonusLevel overwrites
	/// it with the bonus scene name.
	/// </summary>
	public string nextSceneName;
	public int nextSceneIndex;
	public bool caveFoundInCurrentLevel;
	public int lastPlayedLevel;

	/// <summary>
	/// Image on this same object. Its alpha is stepped between 0 and 1 to black out the screen
	/// during transitions.
	/// </summary>
	private Image blackImage;
	private Pixelation pixelation;

	//Respawn and player stats that needs to be reset on new game and continue
	public int currentHealth;
	public int currentLives;
	public int currentCoins;
	public int totalCoins;
	public int currentWeapon;
	/// <summary>
	/// Accumulated play time in seconds. SaveTime adds to it on every call.
	/// </summary>
	public float totalGameTime;
	/// <summary>
	/// Subtracted from the scene's elapsed time in SaveTime; ResetLevelData sets it back to 0.
	/// </summary>
	public float levelPauseTime;
	/// <summary>
	/// One of 0, 1 or 2, picked by SetDayTime so that it differs from the previous value.
	/// </summary>
	public int dayTime;
	public bool[] sigi = new bool[4];
	public bool allSigisFound;
	/// <summary>
	/// Sized 21 here, but LoadProgress replaces these arrays with the saved ones, so their length
	/// then comes from the save data.
	/// </summary>
	public bool[] unlockedLevels = new bool[21];
	public bool[] sigiFoundInLevels = new bool[21];
	public bool[] cavesFound = new bool[21];
	public bool appleEaten;
	public bool grailFound;
	public bool crossFound;
	public bool crownFound;
	public bool goldenLadyFound;
	public int totalZombiesKilled;
	public int finalScore;
	public int bestScore;
	/// <summary>
	/// The totalGameTime recorded when bestScore was last raised.
	/// </summary>
	public float bestScoreTime;
	/// <summary>
	/// Whole seconds, floored from bestScoreTime; 0 is treated as "not yet set" by SaveHighScore.
	/// </summary>
	public int bestTimeEver;
	
	SteamAchievementsLeaderBoards steamAchievementsLeaderBoards;

	public bool steamVersion;
	public GameObject steamManager;

	void Awake () {
		//Check if instance already exists
		if(instance == null) {
			//If not, set instance to this
			instance = this;
		} else { //If instance already exists:
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
			Destroy (gameObject);
			// Returning stops the duplicate from loading data or switching scenes.
			return;
		}

		// Keeps this object and its fields alive through scene loads, so state survives
		// transitions.
		DontDestroyOnLoad (gameObject);

		sigi = new bool[4];
        blackImage = GetComponent<Image>();
        
		settings = new ES2Settings();
		settings.saveLocation = ES2Settings.SaveLocation.Memory;
		
		// The touch-settings key serves as the marker that a save exists; the progress, high-score
		// and time keys are loaded only when it is present.
		if (ES2.Exists("touchScreenSettings"))
		{
			byte[] touchSettingsByteArray = ES2.LoadArray<byte>("touchScreenSettings");
			using (ES2Reader touchReader = ES2Reader.Create(touchSettingsByteArray, settings))
			{
				touchSceenControls = touchReader.Read<bool>();
				touchReader.Dispose();
			}

			LoadProgress();
			LoadHighScore();
			LoadTime();
		}
		else
		{
			// First run: touch controls go off, and gameOver is set true so that ContinueGame
			// starts with fresh lives and coins. The current field values are then written as the
			// initial saves.
			SetTouchScreenSettings();
			gameOver = true;
			SaveProgress();
			// On a first run, finalScore and bestScore are both 0, so the best score is not raised
			// and bestTimeEver becomes floor(0) = 0.
			SaveHighScore();
			SaveTime();
		}

		// The language is loaded and MainMenu opened only when a language was saved earlier;
		// otherwise the starting scene stays active.
		if (ES2.Exists("gameLanguage"))
		{
			LoadLanguageSettings();
			SceneManager.LoadSceneAsync ("MainMenu");
		}
	}

	/// <summary>
	/// steamManager must be assigned, because both branches dereference it.
	/// </summary>
	void Start () {
		if (steamVersion) {
			steamManager.SetActive(true);
			steamAchievementsLeaderBoards = FindObjectOfType<SteamAchievementsLeaderBoards>();
		}
		else
		{
			steamManager.SetActive(false);
		}
	}

	/// <summary>
	/// Clears per-level state, the current run, the per-level arrays and the relic flags, then
	/// fades to Level0. totalCoins and totalZombiesKilled are left as they are.
	/// </summary>
	public void NewGame ()
	{
		ResetLevelData();
		totalGameTime = 0;
		currentLives = 3;
		currentCoins = 0;
		currentWeapon = 0;
		pouletTextDisplayed = false;
		gameOver = true;

		// Loops on the length of sigiFoundInLevels but indexes all three arrays with it.
		for (int i = 0; i < sigiFoundInLevels.Length; i++)
		{
			sigiFoundInLevels[i] = false;
			unlockedLevels[i] = false;
			cavesFound[i] = false;
		}
		
		grailFound = false;
		crossFound = false;
		crownFound = false;
		appleEaten = false;
		goldenLadyFound = false;

		nextSceneName = "Level0";
		LoadSceneByName(nextSceneName);
	}

	/// <summary>
	/// Keeps loaded lives and coins unless the last run ended, then opens LevelSelect.
	/// </summary>
	public void ContinueGame ()
	{
		if (gameOver)
		{
			currentLives = 3;
			currentCoins = 0;
			gameOver = false;
		}

		nextSceneName = "LevelSelect";
		LoadSceneByName(nextSceneName);
	}

	/// <summary>
	/// Returns at once; the scene switches after the fade, which is 8 waits of 0.036 s, about 0.29
	/// s of real time.
	/// </summary>
	public void LoadScene (int sceneIndex)
	{
		StartCoroutine(LoadSceneCo(sceneIndex));
	}
	
	/// <summary>
	/// Fade-out: four steps, each lowering volume by 0.2 and pixel blocks by 96 (468 → 372 → 276 →
	/// 180 → 84), while overlay alpha climbs from 0 to 1. The new scene is then loaded
	/// synchronously.
	/// </summary>
	IEnumerator LoadSceneCo(int sceneIndex)
	{
		// Fetched on every call because each scene has its own main camera, which must carry a
		// Pixelation component.
		pixelation = Camera.main.GetComponent<Pixelation>();
		
		// Stops a fade-in still running. This works because FadeIn starts FadeInCo by its string
		// name, which is the only way a string-based StopCoroutine can find it.
		StopCoroutine("FadeInCo");
		
		blackImage.enabled = true;
		blackImage.color = new Color(0, 0, 0, 0f);
		pixelation.enabled = true;

		pixelation.BlockCount = 468f;

		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		blackImage.color = new Color(0, 0, 0, 0.2f);
		// Realtime waits keep the transition running even if Time.timeScale is 0.
		yield return new WaitForSecondsRealtime(0.036f);

		
		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.4f);
		yield return new WaitForSecondsRealtime(0.036f);
		
		
		
		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.6f);
		yield return new WaitForSecondsRealtime(0.036f);
		
		
		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.8f);
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 1f);
		yield return new WaitForSecondsRealtime(0.036f);

		SceneManager.LoadScene(sceneIndex);
	}
	
	/// <summary>
	/// Same fade as LoadSceneCo, plus 0.1 s held on black, then an asynchronous load by index.
	/// </summary>
	IEnumerator LoadSceneAsynchCo(int sceneIndex)
	{
		pixelation = Camera.main.GetComponent<Pixelation>();
		
		StopCoroutine("FadeInCo");
		
		blackImage.enabled = true;
		blackImage.color = new Color(0, 0, 0, 0f);
		pixelation.enabled = true;

		pixelation.BlockCount = 468f;

		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		blackImage.color = new Color(0, 0, 0, 0.2f);
		yield return new WaitForSecondsRealtime(0.036f);


		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.4f);
		yield return new WaitForSecondsRealtime(0.036f);



		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.6f);
		yield return new WaitForSecondsRealtime(0.036f);


		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.8f);
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 1f);
		yield return new WaitForSecondsRealtime(0.036f);
		yield return new WaitForSecondsRealtime(0.1f);

		SceneManager.LoadSceneAsync(sceneIndex);
	}

	public void LoadSceneByName (string sceneName)
	{
		StartCoroutine(LoadSceneByNameCo(sceneName));
	}
	
	/// <summary>
	/// Same fade with the extra 0.1 s on black, then an asynchronous load by name. The old scene
	/// stays on screen, black and quiet, until the new one activates.
	/// </summary>
	IEnumerator LoadSceneByNameCo(string sceneName)
	{
		pixelation = Camera.main.GetComponent<Pixelation>();
		
		StopCoroutine("FadeInCo");
		
		blackImage.enabled = true;
		blackImage.color = new Color(0, 0, 0, 0f);
		pixelation.enabled = true;
		
		pixelation.BlockCount = 468f;

		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		blackImage.color = new Color(0, 0, 0, 0.2f);
		yield return new WaitForSecondsRealtime(0.036f);

		
		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.4f);
		yield return new WaitForSecondsRealtime(0.036f);
		
		
		
		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.6f);
		yield return new WaitForSecondsRealtime(0.036f);
		
		
		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.8f);
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 1f);
		yield return new WaitForSecondsRealtime(0.036f);
		yield return new WaitForSecondsRealtime(0.1f);

		SceneManager.LoadSceneAsync(sceneName);
	}
	
	/// <summary>
	/// Same steps and timing as LoadSceneByNameCo.
	/// </summary>
	IEnumerator LoadSceneByNameAsynchCo(string sceneName)
	{
		pixelation = Camera.main.GetComponent<Pixelation>();

		StopCoroutine("FadeInCo");

		blackImage.enabled = true;
		blackImage.color = new Color(0, 0, 0, 0f);
		pixelation.enabled = true;

		pixelation.BlockCount = 468f;

		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		blackImage.color = new Color(0, 0, 0, 0.2f);
		yield return new WaitForSecondsRealtime(0.036f);


		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.4f);
		yield return new WaitForSecondsRealtime(0.036f);



		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.6f);
		yield return new WaitForSecondsRealtime(0.036f);


		AudioListener.volume -= 0.2f;
		pixelation.BlockCount -= 96f;
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 0.8f);
		yield return new WaitForSecondsRealtime(0.036f);
		blackImage.color = new Color(0, 0, 0, 1f);
		yield return new WaitForSecondsRealtime(0.036f);
		yield return new WaitForSecondsRealtime(0.1f);

		SceneManager.LoadSceneAsync(sceneName);
	}

	public void FadeIn ()
	{
		// Started by string name so that the fade-out coroutines can cancel it with
		// StopCoroutine("FadeInCo").
		StartCoroutine("FadeInCo");
    }
	
	IEnumerator FadeInCo()
	{
	    yield return null;

        pixelation = Camera.main.GetComponent<Pixelation>();

        blackImage.enabled = true;
        pixelation.enabled = true;
		
		// Reverse of the fade-out: blocks rise from 0 by 64 five times (64 … 320), alpha falls
		// from 1 to 0 in 0.2 steps, and volume rises by 0.2 per step. The fade takes 8 waits of
		// 0.02 s, 0.16 s in all.
		pixelation.BlockCount = 0f;
        blackImage.color = new Color(0, 0, 0, 1f);
        AudioListener.volume += 0.2f;
        pixelation.BlockCount += 64f;
        blackImage.color = new Color(0, 0, 0, 0.8f);
        yield return new WaitForSecondsRealtime(0.02f);


        AudioListener.volume += 0.2f;
        pixelation.BlockCount += 64f;
        yield return new WaitForSecondsRealtime(0.02f);
        blackImage.color = new Color(0, 0, 0, 0.6f);
        yield return new WaitForSecondsRealtime(0.02f);


        AudioListener.volume += 0.2f;
        pixelation.BlockCount += 64f;
        yield return new WaitForSecondsRealtime(0.02f);
        blackImage.color = new Color(0, 0, 0, 0.4f);
        yield return new WaitForSecondsRealtime(0.02f);


        AudioListener.volume += 0.2f;
        pixelation.BlockCount += 64f;
        yield return new WaitForSecondsRealtime(0.02f);
        blackImage.color = new Color(0, 0, 0, 0.2f);
        yield return new WaitForSecondsRealtime(0.02f);


        AudioListener.volume += 0.2f;
        pixelation.BlockCount += 64f;
        yield return new WaitForSecondsRealtime(0.02f);
        blackImage.color = new Color(0, 0, 0, 0f);
        // Forces full volume, whatever the volume was when the fade started.
        AudioListener.volume = 1;
			    
			    
			    
        // Turning both effects off returns the camera to normal rendering and hides the overlay.
        pixelation.enabled = false;
        blackImage.enabled = false;
    }

	/// <summary>
	/// The gameLanguage key must exist; Awake calls this only after checking it.
	/// </summary>
	public void LoadLanguageSettings()
	{
		byte[] languageSettingsByteArray = ES2.LoadArray<byte>("gameLanguage");
		using (ES2Reader languageReader = ES2Reader.Create(languageSettingsByteArray, settings))
		{
			currentGameLanguage = languageReader.Read<int>();
			languageReader.Dispose();
		}
    }

	public void SaveLanguageSetting(int languageIndex)
	{
		using (ES2Writer languageWriter = ES2Writer.Create (settings))
		{
			languageWriter.Write<int>(languageIndex);
			// After Save, the writer's memory stream holds the serialized value; its bytes are
			// read out and stored under the key, and LoadLanguageSettings reads them back.
			languageWriter.Save(false);
			byte[] fileByteArray = languageWriter.stream.ReadAllBytes();
			ES2.Save(fileByteArray, "gameLanguage");
			languageWriter.Dispose();
		}
		
		currentGameLanguage = languageIndex;
	}

	/// <summary>
	/// Default used on first run; its saved key then marks that a save exists.
	/// </summary>
	public void SetTouchScreenSettings()
	{
		SaveTouchScreenSettings(false);
	}

	public void SaveTouchScreenSettings(bool touchScreenOn)
	{
		using (ES2Writer touchWriter = ES2Writer.Create (settings))
		{
			touchWriter.Write<bool>(touchScreenOn);
			touchWriter.Save(false);
			byte[] fileByteArray = touchWriter.stream.ReadAllBytes();
			ES2.Save(fileByteArray, "touchScreenSettings");
			touchWriter.Dispose();
		}

		touchSceenControls = touchScreenOn;
	}

	/// <summary>
	/// The read order must match SaveProgress exactly, because the bytes carry no field names.
	/// </summary>
	public void LoadProgress()
	{
		byte[] progressByteArray = ES2.LoadArray<byte>("progressBytes");
		using (ES2Reader reader = ES2Reader.Create(progressByteArray, settings))
		{
			currentCoins = reader.Read<int>();
			totalCoins = reader.Read<int>();
			currentLives = reader.Read<int>();
			currentWeapon = reader.Read<int>();
			unlockedLevels = reader.ReadArray<bool>();
			sigiFoundInLevels = reader.ReadArray<bool>();
			cavesFound = reader.ReadArray<bool>();
			lastPlayedLevel = reader.Read<int>();
			gameOver = reader.Read<bool>();
			grailFound = reader.Read<bool>();
			crossFound = reader.Read<bool>();
			crownFound = reader.Read<bool>();
			appleEaten = reader.Read<bool>();
			goldenLadyFound = reader.Read<bool>();
			totalZombiesKilled = reader.Read<int>();
			reader.Dispose();
		}
	}

	/// <summary>
	/// The write order below defines the progress byte layout that LoadProgress expects.
	/// </summary>
	public void SaveProgress()
	{
		using (ES2Writer fileWriter = ES2Writer.Create (settings))
		{
			fileWriter.Write<int>(currentCoins);
			fileWriter.Write<int>(totalCoins);
			fileWriter.Write<int>(currentLives);
			fileWriter.Write<int>(currentWeapon);
			fileWriter.Write<bool>(unlockedLevels);
			fileWriter.Write<bool>(sigiFoundInLevels);
			fileWriter.Write<bool>(cavesFound);
			fileWriter.Write<int>(lastPlayedLevel);
			fileWriter.Write<bool>(gameOver);
			fileWriter.Write<bool>(grailFound);
			fileWriter.Write<bool>(crossFound);
			fileWriter.Write<bool>(crownFound);
			fileWriter.Write<bool>(appleEaten);
			fileWriter.Write<bool>(goldenLadyFound);
			fileWriter.Write<int>(totalZombiesKilled);
			fileWriter.Save(false);
			byte[] fileByteArray = fileWriter.stream.ReadAllBytes();
			ES2.Save(fileByteArray, "progressBytes");
			fileWriter.Dispose();
		}
	}
	
	public void LoadTime()
	{
		byte[] timeByteArray = ES2.LoadArray<byte>("totalGameTime");

		using (ES2Reader reader = ES2Reader.Create(timeByteArray, settings))
		{
			totalGameTime = reader.Read<float>();
			reader.Dispose();
		}
	}
	
	public void SaveTime()
	{
		// Adds the time since the current scene loaded, minus paused time. For example, 120 s
		// since load with 15 s paused adds 105 s. Repeated calls in the same scene add again.
		totalGameTime += Time.timeSinceLevelLoad - levelPauseTime;
		using (ES2Writer fileWriter = ES2Writer.Create (settings))
		{
			fileWriter.Write<float>(totalGameTime);
			fileWriter.Save(false);
			byte[] fileByteArray = fileWriter.stream.ReadAllBytes();
			ES2.Save(fileByteArray, "totalGameTime");
			fileWriter.Dispose();
		}
	}

	public void LoadHighScore()
	{
		byte[] scoreByteArray = ES2.LoadArray<byte>("highScoreData");

		using (ES2Reader reader = ES2Reader.Create(scoreByteArray, settings))
		{
			bestScore = reader.Read<int>();
			bestScoreTime = reader.Read<float>();
			bestTimeEver = reader.Read<int>();
			reader.Dispose();
		}
	}

	public void SaveHighScore()
	{
		Debug.Log("Highscore to check if best = " + finalScore);
		// A score of 100 within 1800 s (30 minutes) triggers the achievement, even when it is not
		// a new best.
		if (finalScore == 100 && totalGameTime <= 1800)
		{
			FullScoreUnder30();
		}
		// The comparison is strict, so a tied score keeps the earlier time.
		if (finalScore > bestScore)
		{
			bestScore = finalScore;
			bestScoreTime = totalGameTime;
			Debug.Log("Saved highscore = " + bestScore);
		}
		
		// When bestTimeEver is unset (0) or not below bestScoreTime, it takes the floored time.
		// For example, 1534.7 s against 1600 gives 1534.
		if (bestTimeEver == 0)
		{
			bestTimeEver = Mathf.FloorToInt(bestScoreTime);
		}
		else if (bestScoreTime <= bestTimeEver)
		{
			bestTimeEver = Mathf.FloorToInt(bestScoreTime);
		}
		
		
		// Written as int, float, int, the order LoadHighScore reads.
		using (ES2Writer fileWriter = ES2Writer.Create (settings))
		{
			fileWriter.Write<int>(bestScore);
			fileWriter.Write<float>(bestScoreTime);
			fileWriter.Write<int>(bestTimeEver);
			fileWriter.Save(false);
			byte[] fileByteArray = fileWriter.stream.ReadAllBytes();
			ES2.Save(fileByteArray, "highScoreData");
			fileWriter.Dispose();
		}
	}

	/// <summary>
	/// letterIndex must be 0–3. allSigisFound becomes true only once all four flags are set, and
	/// only ResetLevelData clears it.
	/// </summary>
	public void SetCollectedSigiLetters(int letterIndex)
	{
		sigi[letterIndex] = true;
		if (sigi[0] && sigi[1] && sigi[2] && sigi[3])
		{
			allSigisFound = true;
		}
	}

	/// <summary>
	/// Per-level reset: no letters, full health of 3, no pause time, and a new time of day.
	/// </summary>
	public void ResetLevelData()
	{
		for (int i = 0; i < sigi.Length; i++)
		{
			sigi[i] = false;
		}
		allSigisFound = false;
		fromBonusLevel = false;
		caveFoundInCurrentLevel = false;
		objectsCanBeTracked = true;
		currentHealth = 3;
		levelPauseTime = 0;
		SetDayTime();
	}

	public void SetDayTime()
	{
		// Random.Range with ints excludes the max, so this gives 0, 1 or 2. A draw equal to
		// dayTime recurses, so a dayTime of 1 accepts only 0 or 2.
		int i = Random.Range(0,3);
		if(i == dayTime)
		{
			SetDayTime();
		}
		else
		{
			dayTime = i;
		}
	}

	public void EnterBonusLevel()
	{
		objectsCanBeTracked = false;
		// The bonus scene is named after the active scene, so "Level3" leads to "Level3Bonus".
		nextSceneName = SceneManager.GetActiveScene ().name + "Bonus";
		// The time is saved before leaving because timeSinceLevelLoad restarts in the next scene.
		SaveTime();
		LoadSceneByName (nextSceneName);
	}
	
	public void EnterBonusLevelX()
	{
		objectsCanBeTracked = false;
		SaveTime();
		LoadSceneByName ("LevelXBonus");
	}
	
	public void ExitBonusLevelX()
	{
		SaveTime();
		fromBonusLevel = false;
		fromBonusLevelX = true;
		// Leaving this bonus goes to Level19Bonus rather than to a main level, with
		// fromBonusLevelX set.
		LoadSceneByName ("Level19Bonus");
	}

	public void ExitBonusLevel ()
	{
		SaveTime();
		caveFoundInCurrentLevel = true;
		fromBonusLevel = true;
		fromBonusLevelX = false;
		LoadSceneByName (nextSceneName);
	}
	
	//ACHIEVEMENT STUFF
	
	public void FartAtMelusina()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_FART_AT_MELUSINA");
		}
	}
	
	public void FoundHolyGrail()
	{
		// The flag is set before the Steam gate, so builds without Steam still record the relic;
		// the other relic methods below follow the same pattern.
		grailFound = true;
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_GOLDEN_GRAIL");
		}
	}
	
	public void FoundHolyCross()
	{
		crossFound = true;
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_GOLDEN_TALISMAN");
		}
	}
	
	public void FoundHolyCrown()
	{
		crownFound = true;
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_GOLDEN_CROWN");
		}
	}
	
	public void EatAnApple()
	{
		appleEaten = true;
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_EAT_APPLE");
		}
	}
	
	public void FoundGoldenLady()
	{
		goldenLadyFound = true;
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_GOLDEN_LADY");
		}
	}
	
	public void FoundAllCaves()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_CLEAR_ALL_CAVES");
		}
	}
	
	public void FoundAllSigis()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_COLLECT_SIGI");
		}
	}
	
	public void SaveMelusina()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_SAVE_MELUSINA");
		}
	}
	
	public void BeatBoss(int bossNumber)
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			// The achievement name is built from the number, so 2 gives "ACH_BOSS_2".
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_BOSS_" + bossNumber);
		}
	}
	
	public void FullScoreUnder30()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamAchievement("ACH_ALL_UNDER30");
		}
	}

	public void AddCoinStats()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			// Sends the running total rather than an increment.
			SteamAchievementsLeaderBoards.instance.SetSteamStats("STAT_COINS", totalCoins);
		}
	}
	
	public void AddZombieStats()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			SteamAchievementsLeaderBoards.instance.SetSteamStats("STAT_ZOMBIES", totalZombiesKilled);
		}
	}

	public void StoreStats()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			// Pushes the values set through SetSteamStats and SetSteamAchievement to Steam.
			SteamAchievementsLeaderBoards.instance.StoreStats();
		}
	}

	public void ResetStats()
	{
		if (steamVersion)
		{
			Debug.Log("Reset button clicked");
			if (!SteamManager.Initialized)
			{
				return;
			}
			
			// Passing true also clears achievements; RequestCurrentStats then refetches the reset
			// values.
			SteamUserStats.ResetAllStats(true);
			SteamUserStats.RequestCurrentStats();
			Debug.Log("Stats reset requested");
		}
	}
	
	//LeaderBoard stuff
	
	public void SaveToLeaderBoard(string leaderboardID, int scoreToSave)
	{
		if (steamVersion)
		{
			SteamAchievementsLeaderBoards.instance.SaveToLeaderboard(leaderboardID, scoreToSave);
		}
		
	}
	
	public void UpdateHighScoreLeaderboard()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			
			Debug.Log("Should be writing to score leaderboard now: " + bestScore);
			
			SteamAchievementsLeaderBoards.instance.SaveToLeaderboard("HighScore", bestScore);
		}
	}
	
	public void UpdateTimeLeaderboard()
	{
		if (steamVersion)
		{
			if (!SteamManager.Initialized)
			{
				return;
			}
			
			Debug.Log("Should be writing to time leaderboard now: " + bestTimeEver);
			
			// Posts the best time in whole seconds.
			SteamAchievementsLeaderBoards.instance.SaveToLeaderboard("GameTime", bestTimeEver);
		}
	}

	void OnApplicationQuit()
	{
		// Only progress is written on quit; time and high score are saved elsewhere.
		SaveProgress();
	}

}
