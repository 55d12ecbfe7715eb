/*
 * Keeps one background music source alive across scene loads. It starts or stops the music to
 * follow GameManager's soundEffects setting, checked every frame and on MusicControl.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public GameManager gameManagerScript;
    private AudioClip backgroundMusic;
    private AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();

        backgroundMusic = Resources.Load<AudioClip>("Sounds/backgroundnoise");

        DontDestroyOnLoad(gameObject);

    }

    // Update is called once per frame
    void Update()
    {
        // After a scene load the previous GameManager is destroyed and compares equal to null, so
        // the new scene's GameManager is fetched.
        if (gameManagerScript == null)
        {
            gameManagerScript = GameObject.Find("Canvas").transform.Find("Game Manager").GetComponent<GameManager>();
        }        
        
        // Checking isPlaying restarts the loop only when it has stopped, not every frame.
        if (gameManagerScript.soundEffects == 0 && source.isPlaying == false)
        {
            source.clip = backgroundMusic;
            source.volume = 0.025f;
            source.Play();
        }

        if (gameManagerScript.soundEffects == 1 )
        {
            source.Stop();           
        }
    }

    public void MusicControl()
    {
        if (gameManagerScript.soundEffects == 0)
        {
            source.clip = backgroundMusic;
            source.volume = 0.025f;
            source.Play();
        }

        if (gameManagerScript.soundEffects == 1)
        {
            source.Stop();
        }
    }
}
