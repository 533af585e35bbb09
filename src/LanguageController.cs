/*
 * Language selection screen. Each button handler saves a language index from 0 to 5 through
 * GameManager and loads the main menu one frame later. On start, the button for the saved language
 * is given focus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class LanguageController : MonoBehaviour {

    private GameManager gameManager;
    private AudioSource buttonSelect;
    public GameObject[] buttons;

    private void Awake()
    {
        // Found in Awake so that Start and the button handlers already have it.
        gameManager = FindObjectOfType<GameManager>();
    }

    private void Start()
    {
        StartCoroutine(SetLanguageFocus());
        buttonSelect = GetComponent<AudioSource>();
        gameManager.FadeIn();
    }

    public void SetEnglish ()
    {
        gameManager.SaveLanguageSetting(0);
        StartCoroutine(EndOfScene());
    }

    public void SetFrench()
    {
        gameManager.SaveLanguageSetting(1);
        StartCoroutine(EndOfScene());
    }
    public void SetGerman()
    {
        gameManager.SaveLanguageSetting(2);
        StartCoroutine(EndOfScene());
    }

    public void SetLuxemburgish()
    {
        gameManager.SaveLanguageSetting(3);
        StartCoroutine(EndOfScene());
    }

    public void SetSpanish()
    {
        gameManager.SaveLanguageSetting(4);
        StartCoroutine(EndOfScene());
    }

    public void SetPortuguese()
    {
        gameManager.SaveLanguageSetting(5);
        StartCoroutine(EndOfScene());
    }

    public void ResetStats()
    {
        GameManager.instance.ResetStats();
    }

    IEnumerator EndOfScene()
    {
        buttonSelect.Play();
        // The one-frame wait lets the select sound start before the scene load begins.
        yield return null;
        gameManager.LoadSceneByName("MainMenu");
    }

    //Necessary on the PC version in order to select the GameObject
    IEnumerator SetLanguageFocus()
    {
        // Indexes buttons by the saved language, so buttons must be ordered to match the values 0
        // to 5 passed by the handlers above. The selection is cleared first, and the button is
        // selected on the next frame.
        int i = gameManager.currentGameLanguage;
        EventSystem.current.SetSelectedGameObject(null);
        yield return null;
        EventSystem.current.SetSelectedGameObject(buttons[i]);
    }
}
