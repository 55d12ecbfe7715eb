/*
 * On Start, reopens the last scene saved in PlayerPrefs, or Level 1 when none is saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    private GameManager gameManagerScript;

    void Start()
    {
        gameManagerScript = GameObject.Find("Scene Controller").GetComponent<GameManager>();
        gameManagerScript.currentScene = PlayerPrefs.GetString("scene");
        Debug.Log("current scene name is " + gameManagerScript.currentScene);

        // GetString returns an empty string for an unset key; an empty value or the name Scene
        // Manager both fall back to Level 1.
        if (gameManagerScript.currentScene == string.Empty || gameManagerScript.currentScene == "Scene Manager")
        {
            SceneManager.LoadScene("Level 1");
        }
        else
        {
            SceneManager.LoadScene(gameManagerScript.currentScene);
        }
    }
}
