/*
 * Handles scene changes for the menu, restart, level select and next level, each delayed by a
 * coroutine so the button sound and transitions can play. Awake records the active scene name in
 * GameManager and parses the level number from it. That number later decides whether an
 * interstitial ad may show and whether the next level or the menu loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics.Experimental;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class RestartScene : MonoBehaviour
{
    private GameManager gameManagerScript;
    int maxLevel = 10;
    private AudioClip buttonEffect;
    private AudioSource source;

    private void Awake()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
        Scene scene = SceneManager.GetActiveScene();
        gameManagerScript.currentScene = scene.name;
        source = GetComponent<AudioSource>();
        buttonEffect = Resources.Load<AudioClip>("Sounds/button");

        // The menu has no level number, so parsing and the level start event are skipped.
        if (gameManagerScript.currentScene == "Menu")
        {
            return;
        }

        // if the level has 2 digits read the last 2 numbers of scene, otherwise just one number
        if (gameManagerScript.currentScene.Substring(7) != string.Empty)
        {
            // Scene names read Level N: Level 10 has text after index 7 and parses two digits to
            // 10, while Level 3 ends at index 7 and takes the single digit 3.
            gameManagerScript.currentLevel = int.Parse(gameManagerScript.currentScene.Substring(6, 2));
        }
        else
        {
            gameManagerScript.currentLevel = int.Parse(gameManagerScript.currentScene.Substring(6, 1));
        }

        // Analytics
        AnalyticsEvent.LevelStart(scene.name);
    }

    // go back to menu
    public void MenuScene()
    {
        StartCoroutine(MenuDelay());
        PlayButtonSoundEffect();
        AnalyticsEvent.ScreenVisit(ScreenName.MainMenu);
    }

    // restart current level
    public void RestartLevel()
    {
        StartCoroutine(RestartLevelDelay());
        PlayButtonSoundEffect();
        AnalyticsEvent.LevelFail(gameManagerScript.currentScene);
    }

    IEnumerator RestartLevelDelay()
    {
        yield return new WaitForSeconds(1f);
        Scene sceneLoaded = SceneManager.GetActiveScene();
        SceneManager.LoadScene(sceneLoaded.buildIndex);
    }

    // load into next level (from result panel)
    public void MoveToNextLevel()
    {
        if (gameManagerScript.rewardAdSelected == true)
        {
            // After a rewarded ad, the extra one second wait is skipped.
            StartCoroutine(ShowAdDelay(0f));
        }
        else
        {
            StartCoroutine(ShowAdDelay(1f));
        }
    }

    IEnumerator NextLevelDelay()
    {
        yield return new WaitForSeconds(1.2f);
        Scene sceneLoaded = SceneManager.GetActiveScene();
        AnalyticsEvent.LevelComplete(sceneLoaded.name);

        // Levels below maxLevel load the next build index; finishing level 10 returns to the menu.
        if (gameManagerScript.currentLevel < maxLevel)
        {
            SceneManager.LoadScene(sceneLoaded.buildIndex + 1);
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }
    }

    IEnumerator ShowAdDelay(float timer)
    {
        yield return new WaitForSeconds(timer);

        // The interstitial shows only from level 3 on, and not when rewardAdSelected is set.
        if (Advertisement.IsReady() && gameManagerScript.currentLevel > 2 && gameManagerScript.rewardAdSelected == false)
        {
            Advertisement.Show("video");
        }

        // The next level loads whether or not an ad was shown.
        StartCoroutine(NextLevelDelay());
    }

    // load level from level select button
    public void LevelSelectInMenu(int levelRequested)
    {
        // A level opens if the saved level is at most one below it, so saved 3 allows levels up to
        // 4; the button sound plays even when the request is refused.
        if (gameManagerScript.level >= levelRequested - 1 && levelRequested <= maxLevel)
        {
            SceneManager.LoadScene("Level " + levelRequested);
        }

        PlayButtonSoundEffect();
    }

    IEnumerator MenuDelay()
    {
        yield return new WaitForSeconds(0.7f);
        SceneManager.LoadScene("Menu");
    }

    public void PreviousLevel()
    {
        PlayButtonSoundEffect();

        // load last level they were playing, useful when testing levels
        gameManagerScript.currentScene = PlayerPrefs.GetString("scene");
        // Loads the scene name that GameController saved in its Start.
        SceneManager.LoadScene(gameManagerScript.currentScene);
    }

    public void PlayButtonSoundEffect()
    {
        if (gameManagerScript.soundEffects == 0)
        {
        source.PlayOneShot(buttonEffect, 0.1f);
        }
    }
}
