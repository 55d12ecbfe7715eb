/*
 * Shows GameManager's remaining bucket count in a UI Text each frame as x followed by the number,
 * so two unscored buckets read x2.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayBucketsRemaining : MonoBehaviour
{
    private GameManager gameManagerScript;
    private Text bucketsRemaining;

    private void Awake()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
        bucketsRemaining = GetComponent<Text>();
    }

    void Update()
    {
        bucketsRemaining.text = "x" + gameManagerScript.bucketsRemaining;
    }
}
