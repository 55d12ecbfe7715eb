/*
 * Copies GameManager's ticket total into a UI Text every frame, so tickets awarded by a win show
 * up on the next frame.
 */
using UnityEngine.UI;
using UnityEngine;

public class DisplayTickets : MonoBehaviour
{
    private GameManager gameManagerScript;
    private Text tickets;

    private void Awake()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
        tickets = GetComponent<Text>();
    }

    void Update()
    {
        tickets.text = gameManagerScript.tickets.ToString();
    }
}
