/*
 * Shows or hides a leaderboard panel with either the high score board or the fastest time board.
 * Each Load method fetches its board and shows the panel, or hides it if that board is already
 * showing. Switching from one board to the other keeps the panel up and changes only the data and
 * titles. This runs only in the Steam build, with Steam initialised and an ESL_LeaderboardUI
 * present.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsUI : MonoBehaviour {

    public Animator steamLeaderBoardAnim;
    public GameObject steamLeaderBoard;
    public Text leaderBoardNameText;
    public Text scoreTitleText;

    private AudioSource mySound;
    private bool scoreLeaderBoardOn;
    private bool timeLeaderBoardOn;

    // Use this for initialization
    void Start () {

        mySound = GetComponent<AudioSource>();
		
	}

    //Scene Changed, activate Game Objects
    private void OnEnable()
    {
        // The panel object follows this component's enabled state. The null check on disable
        // covers the case where the panel was already destroyed.
        steamLeaderBoard.gameObject.SetActive(true);
    }

    //Scene Changed, deactivate Game Objects
    private void OnDisable()
    {
        if (steamLeaderBoard != null)
        {
            steamLeaderBoard.gameObject.SetActive(false);
        }
    }



    public void LoadHighScoreLeaderboard()
    {       
        if (GameManager.instance.steamVersion)
        {
            if (SteamManager.Initialized == false)
                return;
            if (FindObjectOfType<ESL_LeaderboardUI>() == null)
                return;

            if (scoreLeaderBoardOn == false)
            {
                // Requests the HighScore board with the range arguments 1 and 100, matching the
                // top 100 title.
                FindObjectOfType<ESL_LeaderboardUI>().FetchLeaderboardWithID("HighScore", 1, 100);
                leaderBoardNameText.text = "Top 100 high scores";
                scoreTitleText.text = "Score %";
                timeLeaderBoardOn = false;
                scoreLeaderBoardOn = true;
            }
            else
            {
                // Pressing the same button again only clears its flag, which hides the panel in
                // LeaderBoardAnimations.
                scoreLeaderBoardOn = false;
            }
            LeaderBoardAnimations();
        }
        
    }

    public void HideLeaderBoard()
    {
        steamLeaderBoardAnim.SetBool("LeaderboardOn", false);
        scoreLeaderBoardOn = false;
        timeLeaderBoardOn = false;
    }

    private void LeaderBoardAnimations()
    {
        // Sets the animator bool from the two flags and plays the click sound in both cases. The
        // Load methods keep at most one flag true at a time.
        if (scoreLeaderBoardOn == false && timeLeaderBoardOn == false)
        {
            steamLeaderBoardAnim.SetBool("LeaderboardOn", false);
            mySound.Play();
        }
        else if (scoreLeaderBoardOn == true || timeLeaderBoardOn == true)
        {
            steamLeaderBoardAnim.SetBool("LeaderboardOn", true);
            mySound.Play();
        }
    }

    public void LoadBestTimeLeaderboard()
    {
        if (GameManager.instance.steamVersion)
        {
            if (SteamManager.Initialized == false)
                return;
            if (FindObjectOfType<ESL_LeaderboardUI>() == null)
                return;

            if (timeLeaderBoardOn == false)
            {
                FindObjectOfType<ESL_LeaderboardUI>().FetchLeaderboardWithID("GameTime", 1, 100);
                leaderBoardNameText.text = "Top 100 fastest times";
                scoreTitleText.text = "Seconds";
                timeLeaderBoardOn = true;
                scoreLeaderBoardOn = false;
            }
            else
            {
                timeLeaderBoardOn = false;
            }
            LeaderBoardAnimations();
        }

    }

}
