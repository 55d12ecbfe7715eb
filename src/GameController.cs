/*
 * Decides each level's outcome from GameManager's shared counters, with CheckForWinner running
 * every frame. A loss shows the lose panel and offers a rewarded ad if one is ready. A win plays
 * confetti and saves tickets and level progress; after 4.5 real seconds it closes the curtains and
 * asks RestartScene for the next level. Both outcomes set popupOpen to halt play, and showResults
 * stops a result from firing twice until WatchAd reopens play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics.Experimental;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour
{
    private GameManager gameManagerScript;
    private GameObject inGamePanel;
    private Clown clownScript;
    public int extraBallsToGive;
    private AudioClip winSound;
    private AudioClip loseSound;
    private AudioClip buttonSound;
    private AudioSource source;
    private ButtonController buttonControllerScript;
    private bool showResults;
    private GameObject watchAdButton;
    private ParticleSystem confettiParticles;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();

        // The GameManager's current ticket value serves as the default when no tickets have been
        // saved yet.
        gameManagerScript.tickets = PlayerPrefs.GetInt("tickets", gameManagerScript.tickets);
        inGamePanel = GameObject.Find("Canvas").transform.Find("In Game Panel").gameObject;
        buttonControllerScript = GameObject.Find("Canvas").GetComponent<ButtonController>();

        winSound = Resources.Load<AudioClip>("Sounds/win");
        loseSound = Resources.Load<AudioClip>("Sounds/lose");
        buttonSound = Resources.Load<AudioClip>("Sounds/button");

        confettiParticles = GameObject.Find("ConfettiBlast").GetComponent<ParticleSystem>();
        confettiParticles.Stop();
    }

    private void Start()
    {
        // RestartScene's Awake fills currentScene, and scene Awakes run before Starts; the saved
        // name is what PreviousLevel and SceneController load later.
        PlayerPrefs.SetString("scene", gameManagerScript.currentScene);
    }

    private void Update()
    {
        CheckForWinner();
    }

    private void CheckForWinner()
    {
        if (showResults == true)
        {
            return;
        }

        // A loss needs no balls left, a bucket still standing and no ball in flight, so the last
        // thrown ball can still score before the result appears.
        if (gameManagerScript.balls == 0 && gameManagerScript.bucketsRemaining > 0 && gameManagerScript.ballIsThrown == false)
        {
            LoseResult();
            showResults = true;

            watchAdButton = GameObject.Find("Canvas").transform.Find("Result Panel").gameObject
                .transform.Find("Lose").gameObject.transform.Find("Watch Ad").gameObject;

            // Without a ready ad, the loss offers no extra balls.
            if (Advertisement.IsReady() == false)
            {
                watchAdButton.SetActive(false);
            }
            else
            {
                // Analytics
                watchAdButton.SetActive(true);
                AnalyticsEvent.AdOffer(true);
            }
        }

        // A win needs every bucket gone, and balls >= 0 allows the final ball to score it. Win and
        // loss cannot both fire in one frame because they need different bucketsRemaining values.
        if (gameManagerScript.balls >= 0 && gameManagerScript.bucketsRemaining == 0)
        {
            WinResult();
            showResults = true;
        }
    }

    public void WatchAd()
    {
        // Only allowed with no balls left, which stops a second tap from granting extra balls
        // again.
        if (gameManagerScript.balls > 0)
        {
            return;
        }

        Advertisement.Show("rewardedVideo");
        gameManagerScript.balls = gameManagerScript.balls + extraBallsToGive;
        gameManagerScript.popupOpen = false;
        inGamePanel.GetComponent<Animator>().SetTrigger("isHidden");
        clownScript = GameObject.Find("Clown Main").GetComponent<Clown>();
        clownScript.StopAnimation();
        // Clearing showResults re-arms CheckForWinner, so running out of the new balls can end in
        // a loss again.
        showResults = false;
        // Tells RestartScene to skip the interstitial ad and its delay when moving to the next
        // level.
        gameManagerScript.rewardAdSelected = true;

        if (gameManagerScript.soundEffects == 0)
        {
            source.PlayOneShot(buttonSound, 0.1f);
        }

        // Analytics
        AnalyticsEvent.AdStart(true);
    }

    public void GiveTicketsEarned()
    {
        // Adds this level's reward to the total and saves it at once, so the tickets persist
        // before any scene change.
        gameManagerScript.tickets = gameManagerScript.tickets + gameManagerScript.ticketsEarned;
        PlayerPrefs.SetInt("tickets", gameManagerScript.tickets);
    }

    public void WinResult()
    {
		if (gameManagerScript.soundEffects == 0)
		{
			source.PlayOneShot(winSound, 0.6f);
		}

		ShowWinResult();
        StartCoroutine(AutoNextLevel());

        // happy win animation
        clownScript = GameObject.Find("Clown Main").GetComponent<Clown>();
        clownScript.WinResultAnimation();

        // No longer show ingame ui panel and go grey out
        inGamePanel.GetComponent<Animator>().SetTrigger("isHidden");

        // disable bucket, ball, trigger zone, mouse click script
        gameManagerScript.popupOpen = true;

        // confetti
        confettiParticles.Play();

        // Save level progress
        if (gameManagerScript.currentLevel > gameManagerScript.level)
        {
            // Only raises the saved level, so replaying an earlier level never lowers progress;
            // for example, saved 5 and current 3 leaves 5.
            gameManagerScript.level = gameManagerScript.currentLevel;
            PlayerPrefs.SetInt("level", gameManagerScript.level);
        }
    }

    public void LoseResult()
    {
		if (gameManagerScript.soundEffects == 0)
		{
			source.PlayOneShot(loseSound, 0.3f);
		}

		ShowLoseResult();

        // sad/crying lose animation
        clownScript = GameObject.Find("Clown Main").GetComponent<Clown>();
        clownScript.LoseResultAnimation();

        // No longer show ingame ui panel and go grey out
        inGamePanel.GetComponent<Animator>().SetTrigger("isHidden");

        // disable bucket, ball, trigger zone, mouse click script
        gameManagerScript.popupOpen = true;
    }

    private void ShowLoseResult()
    {
        buttonControllerScript.ShowPanelResults();
        GameObject results = GameObject.Find("Canvas").transform.Find("Result Panel").gameObject.transform.Find("Lose").gameObject;
        results.SetActive(true);
    }

    private void ShowWinResult()
    {
        buttonControllerScript.ShowPanelResults();
        GameObject results = GameObject.Find("Canvas").transform.Find("Result Panel").gameObject.transform.Find("Win").gameObject;
        results.SetActive(true);
        GiveTicketsEarned();
    }

    private IEnumerator AutoNextLevel()
    {
        // A realtime wait, so a Space-key pause (timeScale 0) does not hold back the level change.
        yield return new WaitForSecondsRealtime(4.5f);

        Animator curtainRight = GameObject.Find("Canvas").transform.Find("Curtain_Right_Side").GetComponent<Animator>();
        Animator curtainLeft = GameObject.Find("Canvas").transform.Find("Curtain_Left_Side").GetComponent<Animator>();

        curtainRight.SetTrigger("Slide");
        curtainLeft.SetTrigger("Slide");

        RestartScene restartScript = GameObject.Find("Canvas").transform.Find("Game Manager").GetComponent<RestartScene>();
        restartScript.MoveToNextLevel();
    }
}
