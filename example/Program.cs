// The start: the shortest console host that does the engine's part for the game's scripts. It puts the
// objects of the first scene in, then reads button presses from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Pixelation.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

List<string> scenes = new List<string> { "LanguageSelect", "MainMenu", "LevelSelect" };
for (int i = 0; i <= 19; i++)
{
    scenes.Add("Level" + i);
}
for (int i = 0; i <= 19; i++)
{
    scenes.Add("Level" + i + "Bonus");
}
scenes.Add("LevelXBonus");
EngineHost.SetBuildScenes(scenes.ToArray());

// The scripts that the host put in; a button calls a public method of a live one.
List<MonoBehaviour> scripts = new List<MonoBehaviour>();
SceneManager.sceneLoaded += (scene, mode) =>
{
    GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
    camera.AddComponent<Camera>();
    scripts.Add(camera.AddComponent<Pixelation>());
    if (scene.buildIndex != 0)
    {
        return;
    }
    GameObject steam = new GameObject("SteamManager");
    steam.SetActive(false);
    scripts.Add(steam.AddComponent<SteamManager>());
    scripts.Add(steam.AddComponent<SteamAchievementsLeaderBoards>());
    GameObject manager = new GameObject("GameManager");
    manager.AddComponent<Image>();
    GameManager gameManager = manager.AddComponent<GameManager>();
    gameManager.steamManager = steam;
    scripts.Add(gameManager);
    GameObject events = new GameObject("EventSystem");
    events.AddComponent<EventSystem>();
    GameObject picker = new GameObject("LanguagePicker");
    picker.AddComponent<AudioSource>();
    LanguageController languages = picker.AddComponent<LanguageController>();
    scripts.Add(languages);
    languages.buttons = new GameObject[6];
    for (int i = 0; i < 6; i++)
    {
        languages.buttons[i] = new GameObject("LanguageButton" + i);
    }
};

SceneManager.LoadScene(0);
EngineHost.Run(1f);
Console.WriteLine(SceneManager.GetActiveScene().name);

string line;
while ((line = Console.ReadLine()) != null)
{
    string button = line.Trim();
    MethodInfo method = null;
    MonoBehaviour target = null;
    foreach (MonoBehaviour script in scripts)
    {
        if (method == null && script != null && script.gameObject.activeSelf)
        {
            method = script.GetType().GetMethod(button, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
            target = script;
        }
    }
    if (method == null)
    {
        Console.WriteLine("No button calls " + button);
        continue;
    }
    method.Invoke(target, null);
    EngineHost.Run(1f);
    Console.WriteLine(SceneManager.GetActiveScene().name);
}
EngineHost.Quit();
