/*
 * Drives the sound toggle button. It flips GameManager's soundEffects between 0 (on) and 1 (off),
 * saves the choice to PlayerPrefs, and shows the off state as a half-transparent button and label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound : MonoBehaviour
{
    private GameManager gameManagerScript;

    private void Awake()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Start runs after GameManager's Awake has loaded the saved setting, so the button opens in
    /// the matching state.
    /// </summary>
    void Start ()
    {
        if (gameManagerScript.soundEffects == 0)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }
	}

    public void SoundButton()
    {
        if (gameManagerScript.soundEffects == 0)
        {
            gameManagerScript.soundEffects = 1;
            // Saved at once so the choice survives scene loads and restarts; MusicPlayer picks up
            // the change on its next Update.
            PlayerPrefs.SetInt("sound", gameManagerScript.soundEffects);
            SoundOff();
        }
        else if (gameManagerScript.soundEffects == 1)
        {
            gameManagerScript.soundEffects = 0;
            PlayerPrefs.SetInt("sound", gameManagerScript.soundEffects);
            SoundOn();
        }
    }

    void SoundOn()
    {
        GetComponent<Image>().color = new Color(1, 1, 1, 1);
        GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1);
    }

    void SoundOff()
    {
        GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        GetComponentInChildren<Text>().color = new Color(1, 1, 1, 0.5f);
    }
}
