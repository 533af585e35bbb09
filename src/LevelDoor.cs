/*
 * Level select door. On start it reads whether its level is unlocked and shows a boss-open, open
 * or closed bottom sprite. Every frame that the object named SigiLevelSelect is within 0.3 units,
 * it writes the level's title in the current language to the level selector.
 */
using UnityEngine;

public class LevelDoor : MonoBehaviour {

    private GameManager gameManager;
    private LevelSelectController theLevelSelector;

    public int myLevelNumber;
    public bool unlocked;
    public bool isBossDoor;

    public Sprite doorBottomOpen;
    public Sprite bossDoorBottomOpen;
    public Sprite doorBottomClosed;
    public SpriteRenderer doorBottom;

    public string[] levelTitles;

    private GameObject thePlayer;
    private float distanceToPlayer;


    void Start ()
    {
        gameManager = FindObjectOfType<GameManager>();
        theLevelSelector = FindObjectOfType<LevelSelectController>();

        // Found by name, so the level select scene needs an object called SigiLevelSelect.
        thePlayer = GameObject.Find("SigiLevelSelect");

        if (gameManager.unlockedLevels[myLevelNumber])
        {
            unlocked = true;
        }
        else
        {
            unlocked = false;
        }

        
        if (unlocked && isBossDoor)
        {
            doorBottom.sprite = bossDoorBottomOpen;
        }
        else if (unlocked)
        {
            doorBottom.sprite = doorBottomOpen;
        }
        else
        {
            doorBottom.sprite = doorBottomClosed;
        }
    }
    
	void Update ()
    {
        distanceToPlayer = Vector2.Distance(transform.position, thePlayer.transform.position);

        // For levels other than 0, the title is wrapped in asterisks when sigiFoundInLevels is set
        // for that level, for example "* Title *". Level 0 always shows the plain title.
        if (distanceToPlayer < 0.3f && gameManager.sigiFoundInLevels[myLevelNumber] && myLevelNumber != 0)
        {
            theLevelSelector.textToDisplay = "* " + levelTitles[gameManager.currentGameLanguage] + " *";
            theLevelSelector.UpdateLevelsText();
        }
        else if (distanceToPlayer < 0.3f)
        {
            theLevelSelector.textToDisplay = levelTitles[gameManager.currentGameLanguage];
            theLevelSelector.UpdateLevelsText();
        }
    }
}
