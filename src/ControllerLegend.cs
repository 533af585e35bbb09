using UnityEngine;
using UnityEngine.UI;

public class ControllerLegend : MonoBehaviour
{
    private GameManager gameManager;
    private Text myText;
    public string[] instructionsText;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();

        myText = GetComponent<Text>();
        // currentGameLanguage indexes the array, so every language needs an entry or this throws.
        myText.text = instructionsText[gameManager.currentGameLanguage];
    }
}
