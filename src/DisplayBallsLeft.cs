/*
 * Rewrites a UI Text every frame with GameManager's ball count prefixed by x, so 3 balls shows as
 * x3.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayBallsLeft : MonoBehaviour
{
    private GameManager gameManagerScript;
    private Text ballsLeft;

    private void Awake()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
        ballsLeft = GetComponent<Text>();
    }

    void Update ()
    {
        ballsLeft.text = "x" + gameManagerScript.balls;
	}
}
