/*
 * Runs a one-time cutscene when an object tagged Player enters this trigger. Start looks up the
 * player, level manager, Melusina and music controller, and hides the platform. The coroutine
 * freezes the player and shows three localized speech texts through LevelManager at timed
 * intervals. Between the second and third texts it swaps the music, plays the fart effects and
 * sets Melusina diving. Finally it restores control, shows the platform and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutScene : MonoBehaviour
{
    private PlayerController thePlayer;

    private LevelManager theLevelManager;

    private AudioSource fartSound;

    private MelusinaController melusina;

    public float cutsceneFollowAhead;

    public float cutsceneSmoothing;

    public float cutsceneDuration;

    /// <summary>
    /// Indexed by theLevelManager.activeLanguage, so each of the three arrays needs an entry at
    /// every language index in use; activeLanguage 1 reads element 1.
    /// </summary>
    public string[] firstTextToDisplay;

    public string[] secondTextToDisplay;

    public string[] thirdTextToDisplay;

    public GameObject platform;

    private MusicController theMusicController;
	// Use this for initialization
	void Start ()
	{
		thePlayer = FindObjectOfType<PlayerController> ();

		theLevelManager = FindObjectOfType<LevelManager> ();

		melusina = FindObjectOfType <MelusinaController>();
		fartSound = GetComponent<AudioSource>();

		// The platform stays hidden until the last step of the coroutine.
		platform.SetActive (false);
		theMusicController = FindObjectOfType<MusicController> ();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			//stop movement of player
			thePlayer.invincible = true;
			thePlayer.canMove = false;
			// Zeroing the velocity also stops any momentum the player already had.
			thePlayer.myRigidBody.velocity = Vector3.zero;
			//turn off the cutscene when the player has completed his task
			StartCoroutine (TurnOffCutscene ());
		}
	}

	private IEnumerator TurnOffCutscene()
	{
		//cooldown
		theLevelManager.coinSound.Play();
		// The waits add up to 2 + 3 + 3 + 0.1 + 1 + 2.5 = 11.6 seconds before control returns.
		yield return new WaitForSeconds (2f);
		theLevelManager.textToDisplay = firstTextToDisplay [theLevelManager.activeLanguage];

		theLevelManager.UpdateSpeechText ();
		yield return new WaitForSeconds (3f);
		theLevelManager.textToDisplay = secondTextToDisplay [theLevelManager.activeLanguage];

		theLevelManager.UpdateSpeechText ();
		yield return new WaitForSeconds (3f);
		  theMusicController.StopLevelMusic();
          theMusicController.SwitchMusics();
		thePlayer.Fart ();
        fartSound.Play();
        GameManager.instance.FartAtMelusina();
        yield return new WaitForSeconds(0.1f);
    melusina.isDiving = true; yield return new WaitForSeconds (1f);
	  melusina.GetComponent<AudioSource>().Play();
	yield return new WaitForSeconds (2.5f);
        theLevelManager.textToDisplay = thirdTextToDisplay[theLevelManager.activeLanguage];

        theLevelManager.UpdateSpeechText();

        // Invincibility and movement were set at trigger entry and are only undone here.
        thePlayer.canMove = true;
		thePlayer.invincible = false;
		theMusicController.SetVolumeHigh ();
		theMusicController.PlayLevelMusic();
        // Destroy all cutscene objects
		platform.SetActive(true);
        Destroy(this.gameObject);
	}
}
