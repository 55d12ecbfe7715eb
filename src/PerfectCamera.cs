/*
 * Points the camera and releases balls. Start fills bucketPos with ten bucket lookups, and entry 0
 * is the current target; Bucket removes itself when scored. LevelControls turns toward the clown
 * while a popup is open or before play, and toward bucketPos[0] while rotateCamera is set after
 * bucketMade rises. MoveCamToStartingPosition, called when the clown's wave ends, raises
 * bucketMade after 0.5 seconds and releases a ball after 2.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PerfectCamera : MonoBehaviour
{
    public GameObject newBall;
    public GameObject ball;
    private GameManager gameManagerScript;
    private GameObject clown;
    private Quaternion targetRotation;    
    public List<GameObject> bucketPos = new List<GameObject>();
    private bool rotateCamera;
    private Vector3 offset;
    private Vector3 clownOffset;

    private void Awake()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
        clown = GameObject.Find("Clown");
        // Aim points sit 8 units above a bucket and 5 units above the clown.
        offset = new Vector3(0, 8, 0);
        clownOffset = new Vector3(0, 5, 0);
    }

    private void Start()
    {
        for (int x = 0; x < 10; x++)
        {
            // Level 12 uses Bucket 9 for all ten entries; other levels look up Bucket 0 to Bucket
            // 9, and a name that is not found is added as null.
            if (gameManagerScript.currentLevel != 12)
            {
                bucketPos.Add(GameObject.Find("Bucket " + x));
            }
            else
            {
                bucketPos.Add(GameObject.Find("Bucket 9"));
            }            
        }
    }

    void LateUpdate ()
    {
        LevelControls();
    }

    private void LevelControls()
    {
        if (gameManagerScript.popupOpen == true || (gameManagerScript.gameStarted == false && gameManagerScript.bucketMade == false))
        {
            Quaternion targetRotation = Quaternion.LookRotation(clown.transform.position + clownOffset - transform.position);
            // A Slerp by 2 * deltaTime eases toward the target, closing part of the remaining
            // angle each frame rather than turning at a fixed speed.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 2f * Time.deltaTime);
        }

        if (gameManagerScript.bucketMade == true && gameManagerScript.bucketsRemaining > 0)
        {
            StartCoroutine(RotateCam());
            rotateCamera = true;
        }

        if (rotateCamera)
        {
            // if the bucket has been made or is removed, dont go any further
            if (bucketPos[0] == null)
            {
                return;
            }

            targetRotation = Quaternion.LookRotation(bucketPos[0].transform.position + offset - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 2f * Time.deltaTime);
        }
    }

    /// <summary>
    /// HalfSecDelay sets bucketMade to make the camera swing to a bucket. BallResetDelay then brings
    /// the ball out 2.3 seconds after the call.
    /// </summary>
    public void MoveCamToStartingPosition()
    {
        // stops ball from being thrown
        gameManagerScript.gameStarted = false;
        StartCoroutine(HalfSecDelay());
        StartCoroutine(BallResetDelay());
    }

    IEnumerator HalfSecDelay()
    {
        yield return new WaitForSeconds(0.5f);
        gameManagerScript.bucketMade = true;
    }

    IEnumerator BallResetDelay()
    {
        yield return new WaitForSeconds(2.3f);
        BallReset();
    }

    public void MoveCamBack()
    {
        if (gameManagerScript.popupOpen == false)
        {
            Quaternion newRotation = Quaternion.LookRotation(bucketPos[0].transform.position + offset - transform.position);
            // Snaps straight to the next bucket instead of easing.
            transform.rotation = newRotation;
            BallReset();
        }
    }

    public void BallReset()
    {
        // No ball is released while a result popup is open.
        if (gameManagerScript.popupOpen == true)
        {
            return;
        }

        gameManagerScript.bucketMade = false;
        gameManagerScript.gameStarted = true;

        // A ball is spawned only if any remain, but gameStarted and ballIsThrown are reset either
        // way, which lets GameController see the no-ball state and decide the loss.
        if (gameManagerScript.balls > 0)
        {
            Instantiate(newBall);
        }

        gameManagerScript.ballIsThrown = false;
    }

    IEnumerator RotateCam()
    {
        yield return new WaitForSeconds(4f);
        rotateCamera = false;
    }
}
