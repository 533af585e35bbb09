/*
 * Enters a level from the level-select map when Submit is pressed near an unlocked door, and puts
 * textToDisplay into levelText on request. Start finds the GameManager and the player and fades
 * in, so it must run before any Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectController : MonoBehaviour
{
    public Text levelText;
    public LevelDoor[] levelDoors;
    public string textToDisplay;

    private GameManager gameManager;
    private GameObject thePlayer;

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        // The same scene object LevelDoor finds.
        thePlayer = GameObject.Find("SigiLevelSelect");
        gameManager.FadeIn();
    }

    void Update()
    {
        if (Input.GetButtonDown("Submit"))
        {
            foreach (LevelDoor door in levelDoors)
            {
                // Only the first unlocked door within 0.3 units of the player counts, and break
                // ends the search so one press loads one scene.
                if (door.unlocked && Vector2.Distance(door.transform.position, thePlayer.transform.position) < 0.3f)
                {
                    gameManager.ResetLevelData();
                    // Scenes 0-2 are systems, so game levels start at scene 3.
                    gameManager.LoadScene(door.myLevelNumber + 3);
                    break;
                }
            }
        }
    }

    public void UpdateLevelsText()
    {
        levelText.text = textToDisplay;
    }
}
