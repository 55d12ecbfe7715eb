/*
 * Shows the swipe hint animation once play starts, and removes the hint on the first throw.
 */
using UnityEngine;

public class HandSwipe : MonoBehaviour
{
    public GameManager gameManagerScript;
    public Animator hand;

	// Use this for initialization
	void Start ()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();

        // The animator stays off until gameStarted, which PerfectCamera's BallReset sets when a
        // ball is released.
        hand.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (gameManagerScript.gameStarted == true)
        {
            hand.enabled = true;

            if (gameManagerScript.ballIsThrown == true)
            {
                Destroy(gameObject);
            }
        }
	}
}
