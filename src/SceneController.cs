using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Startup loader: it sends the player to the last saved scene, or to "Level 1" if none is saved.
/// It looks up GameManager on "Scene Controller".
/// </summary>
public class SceneController : MonoBehaviour
{
    private GameManager gameManangerScript;

    void Start()
    {
        gameManangerScript = GameObject.Find("Scene Controller").GetComponent<GameManager>();
        gameManangerScript.currentScene = PlayerPrefs.GetString("scene");
        Debug.Log("current scene name is " + gameManangerScript.currentScene);

        if (gameManangerScript.currentScene == string.Empty || gameManangerScript.currentScene == "Scene Manager")
        {
            SceneManager.LoadScene("Level 1");
        }
        else
        {
            SceneManager.LoadScene(gameManangerScript.currentScene);
        }
    }
}
