/*
 * Mirrors GameManager's running total of scored buckets into a UI Text each frame with no prefix,
 * so 4 buckets shows as 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayBucketsMade : MonoBehaviour
{
    private GameManager gameManagerScript;
    private Text bucketsMade;

    private void Awake()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
        bucketsMade = GetComponent<Text>();
    }

    void Update()
    {
        bucketsMade.text = gameManagerScript.totalBucketsMade.ToString();
    }
}
