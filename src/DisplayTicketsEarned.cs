using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the tickets earned this level into the attached Text every frame.
/// </summary>
public class DisplayTicketsEarned : MonoBehaviour
{
	private GameManager gameManagerScript;

	private Text ticketsEarned;

	private void Awake()
	{
		gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();
		ticketsEarned = GetComponent<Text>();
	}

	private void Update()
	{
		ticketsEarned.text = gameManagerScript.ticketsEarned.ToString();
	}
}
