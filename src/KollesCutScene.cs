/*
 * Intro trigger for the boss fight. Until it fires, Update eases the camera's horizontal offset
 * toward 0.5. When the player enters, it freezes the player and shows three speech lines. It then
 * switches to the fight music, shows the boss UI, sets the boss's isAlive flag and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KollesCutScene : MonoBehaviour {

    private CameraController theCamera;
    private PlayerController thePlayer;
    private LevelManager theLevelManager;
    private KollesController theBoss;
    public GameObject bossUI;

    public string[] firstTextToDisplay;
    public string[] secondTextToDisplay;
    public string[] thirdTextToDisplay;

    private MusicController theMusicController;

	void Start ()
    {
        theCamera = FindObjectOfType<CameraController>();
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        theBoss = FindObjectOfType<KollesController>();
        theMusicController = FindObjectOfType<MusicController>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        theCamera.theCamera.OffsetX = Mathf.Lerp(theCamera.theCamera.OffsetX, 0.5f, Time.deltaTime);
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            thePlayer.myRigidBody.velocity = Vector3.zero;
            StartCoroutine(TurnOffCutscene());
        }
    }

    /// <summary>
    /// The whole sequence takes about 11 seconds (2 + 3 + 3 + 3) before control returns to the
    /// player.
    /// </summary>
    IEnumerator TurnOffCutscene ()
    {
        theLevelManager.coinSound.Play();
        theCamera.theCamera.HorizontalFollowSmoothness = 0.4f;
        theCamera.theCamera.VerticalFollowSmoothness = 0.5f;
        // Lowers the camera's bottom limit to -9, so the camera can follow further down.
        theCamera.theBoundaries.BottomBoundary = -9f;
        yield return new WaitForSeconds(2f);
        // Each line is picked by activeLanguage, so all three text arrays need an entry for every
        // language index.
        theLevelManager.textToDisplay = firstTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        yield return new WaitForSeconds(3f);
        theLevelManager.textToDisplay = secondTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        yield return new WaitForSeconds(3f);
        theLevelManager.textToDisplay = thirdTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        yield return new WaitForSeconds(3f);
        thePlayer.canMove = true;
        thePlayer.invincible = false;
        theMusicController.StopLevelMusic();
        theMusicController.SwitchMusics();
        theMusicController.SetVolumeHigh();
        theMusicController.PlayLevelMusic();
        bossUI.SetActive(true);
        // Setting isAlive is what lets the boss's FixedUpdate and hit handling run. Destroying
        // this object afterwards also ends the camera easing in Update.
        theBoss.isAlive = true;
        theLevelManager.coinSound.Play();
        Destroy(gameObject);
    }

}
