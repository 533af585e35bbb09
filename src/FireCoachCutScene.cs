/*
 * Runs the boss intro when the player enters this trigger. The player is frozen and made
 * invincible, and three lines of speech are shown in the active language three seconds apart. Then
 * control returns, the music switches, the boss UI and the boss are activated, the camera bounds
 * are narrowed and the boss is added as a camera target before this object destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FireCoachCutScene : MonoBehaviour {

   private CameraController theCamera;
   private PlayerController thePlayer;
   private LevelManager theLevelManager;
   private FireCoachController theBoss;
   public GameObject bossUI;

   public string[] firstTextToDisplay;
   public string[] secondTextToDisplay;
   public string[] thirdTextToDisplay;

   public Transform respawnPosition;

   private MusicController theMusicController;
	// Use this for initialization
	void Start () {
      theCamera = FindObjectOfType<CameraController>();
      thePlayer = FindObjectOfType<PlayerController>();
      theLevelManager = FindObjectOfType<LevelManager>();
      theBoss = FindObjectOfType<FireCoachController>();
      theMusicController = FindObjectOfType<MusicController>();
   }
	
	// Update is called once per frame
	void Update () {
      // Each frame eases the camera's horizontal offset toward 0.2, closing a Time.deltaTime
      // fraction of the remaining gap.
      theCamera.theCamera.OffsetX = Mathf.Lerp(theCamera.theCamera.OffsetX, 0.2f, Time.deltaTime);
	}

   void OnTriggerEnter2D (Collider2D other){
      if(other.tag == "Player"){
         thePlayer.invincible = true;
         thePlayer.canMove = false;
         thePlayer.myRigidBody.velocity = Vector3.zero;
         thePlayer.respawnPosition = respawnPosition.position;

         StartCoroutine(TurnOffCutscene());
      }
   }

   IEnumerator TurnOffCutscene () {
      theLevelManager.coinSound.Play();
      yield return new WaitForSeconds(2f);

   // Each array is indexed by activeLanguage, so each needs an entry at every activeLanguage value
   // in use.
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
   // Restores horizontal movement at activeMoveSpeed while keeping the current vertical velocity.
   thePlayer.myRigidBody.velocity = new Vector3(thePlayer.activeMoveSpeed, thePlayer.myRigidBody.velocity.y, 0f);
   theMusicController.StopLevelMusic();
   theMusicController.SwitchMusics();
   theMusicController.SetVolumeHigh();
   theMusicController.PlayLevelMusic();

   bossUI.SetActive(true);
   theBoss.isAlive = true;
   theBoss.reversing = true;

   theCamera.theBoundaries.LeftBoundary = 8f;
   theCamera.theBoundaries.RightBoundary = 54f;

   theCamera.theCamera.AddCameraTarget(theBoss.transform, 0.3f, 0.3f, 2f, Vector2.zero);

   // Destroying the trigger object ends the offset easing in Update and stops the cutscene from
   // running again.
   Destroy(gameObject);
   }
}
