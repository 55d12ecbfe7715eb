/*
 * Holds the level's shared state that the other scripts read and write. It loads the saved level
 * and sound setting on Awake, and toggles a pause with the Space key.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public string currentScene;
    public int currentLevel;
    public int balls;
    public int ticketsEarned;
    public int tickets;
    public int level;
    public int bucketsRemaining;
    public int totalBucketsMade;
    public bool bucketMade;
    public bool ballIsThrown;
    public bool playClapAnimation;
    public bool popupOpen;
    public bool gameStarted;
    public int soundEffects;
    public bool rewardAdSelected;

    private void Awake()
    {
        level = PlayerPrefs.GetInt("level");
        // soundEffects 0 means sound on and 1 means off; an unsaved setting reads as 0, so sound
        // starts on.
        soundEffects = PlayerPrefs.GetInt("sound");
    }

    public void MusicControl()
    {
        MusicPlayer music = GameObject.Find("Music Controller").GetComponent<MusicPlayer>();
        music.MusicControl();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Switches timeScale between 1 and 0; any other scale is left as it is.
            if (Time.timeScale == 1)
            {
                Time.timeScale = 0;
            }
            else if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
        }
    }
}
