/*
 * Shows the remaining buckets against the level's starting count, such as 1/3, refreshed every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayBucketsRemainingResults : MonoBehaviour
{
    private GameManager gameManagerScript;
    private Text bucketsRemaining;
    private int startingBucketCount;
    
    void Start ()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
        bucketsRemaining = GetComponent<Text>();
        // Read in Start, after every Bucket Awake has added itself, so this is the level's full
        // bucket count.
        startingBucketCount = gameManagerScript.bucketsRemaining;
    }

    void Update()
    {
        bucketsRemaining.text = gameManagerScript.bucketsRemaining + "/" + startingBucketCount;
    }
}
