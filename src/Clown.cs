/*
 * Drives the clown's animator and voice clips from game state. It waves on wake and, 1.2 seconds
 * later, hands off to the camera to start the level. It claps whenever GameManager raises
 * playClapAnimation, and plays win, lose and fall poses on request. Sounds play only while
 * soundEffects is 0, and each animation is an animator bool that StopAnimation clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Clown : MonoBehaviour
{
    private Animator anim;
    private GameManager gameManagerScript;
    private AudioClip clappingSound;
    private AudioClip cryingSound;
    private AudioClip sadSound;
    private AudioClip laughSound;
    private AudioSource source;

    void Awake()
    {
		source = GetComponent<AudioSource>();
        // The fixed name lets GameController find this clown with GameObject.Find.
        transform.name = "Clown Main";
        anim = GetComponent<Animator>();
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();

        WaveAnimation();

        clappingSound = Resources.Load<AudioClip>("Sounds/clap");
        cryingSound = Resources.Load<AudioClip>("Sounds/cry");
        sadSound = Resources.Load<AudioClip>("Sounds/sad");
        laughSound = Resources.Load<AudioClip>("Sounds/laugh");
    }

    private void Update()
    {
        // Polled every frame; PlayAnimation ignores repeats while the clap bool is already set, so
        // a flag held over many frames starts only one clap.
        if (gameManagerScript.playClapAnimation == true)
        {
            PlayAnimation("PlayClap");
        }
    }

    public void PlayAnimation(string animationName)
    {
        // Checking the bool stops later frames from restarting the timer and replaying the clap
        // sound.
        if (animationName == "PlayClap" && anim.GetBool("PlayClap") == false)
        {
            anim.SetBool("PlayClap", true);
            StartCoroutine(ClapTimer());

            if (gameManagerScript.soundEffects == 0)
            {
                // A random pitch between 0.85 and 1.1 makes repeated claps sound different.
                source.pitch = Random.Range(0.85f, 1.1f);
				source.PlayOneShot(clappingSound, 0.3f);
            }     
        }

        if (animationName == "PlayFall")
        {
            anim.SetBool("PlayFall", true);
        }

        if (animationName == "PlayLaugh")
        {
            anim.SetBool("PlayLaugh", true);

            if (gameManagerScript.soundEffects == 0)
            {
				source.PlayOneShot(laughSound);
            }
        }
    }

    public void StopAnimation()
    {
        anim.SetBool("PlayClap", false);
        anim.SetBool("PlayWave", false);
        anim.SetBool("PlayHappy", false);
        anim.SetBool("PlaySad", false);
        anim.SetBool("PlayCry", false);
        anim.SetBool("PlayLaugh", false);
    }

    public void StopClap()
    {
        anim.SetBool("PlayClap", false);
    }

    public void MakeClownFall()
    {
        StopAnimation();
        anim.SetBool("PlayFall1", true);
    }

    public void WinResultAnimation()
    {
        StopAnimation();
        anim.SetBool("PlayHappy", true);
    }

    public void LoseResultAnimation()
    {
        int randomNumber = 0;
        if (randomNumber == 0)
        {
            anim.SetBool("PlaySad", true);

            if (gameManagerScript.soundEffects == 0)
            {
				source.PlayOneShot(sadSound);
            }
        }
        else if (randomNumber == 1)
        {
            anim.SetBool("PlayCry", true);

			if (gameManagerScript.soundEffects == 0)
			{
				source.PlayOneShot(cryingSound);
			}
		}
    }

    private void WaveAnimation()
    {
        anim.SetBool("PlayWave", true);
        StartCoroutine(StopWaveAnimation());
    }

    private IEnumerator StopWaveAnimation()
    {
        // After the 1.2 second wave, all bools are cleared and MoveCamToStartingPosition begins
        // the camera swing and the first ball release.
        yield return new WaitForSeconds(1.2f);
        StopAnimation();
        PerfectCamera perCam = GameObject.Find("Main Camera").GetComponent<PerfectCamera>();
        perCam.MoveCamToStartingPosition();
    }

    private IEnumerator ClapTimer()
    {
        yield return new WaitForSeconds(1.2f);

        // The shared flag is only cleared if the clap is still running; clearing playClapAnimation
        // here is what stops Update from starting the clap again.
        if (anim.GetBool("PlayClap") == true)
        {
            gameManagerScript.playClapAnimation = false;
            StopClap();
        }
    }
}
