/*
 * Dims a level select button to 20 percent alpha when that level is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelHighlight : MonoBehaviour
{
    private GameManager gameManagerScript;

	void Start ()
    {
        gameManagerScript = GameObject.Find("Game Manager").GetComponent<GameManager>();

        int levelNumber = int.Parse(this.transform.name.Substring(6, 2));

    	// Uses the same unlock rule as LevelSelectInMenu: with saved level 1, button 2 stays
    	// bright and button 3 dims.
    	if (gameManagerScript.level < levelNumber - 1)
        {
            GetComponent<Image>().color = new Color(1,1,1,0.2f);
            GetComponentInChildren<Text>().color = new Color(1, 1, 1, 0.2f);
        }
	}
}
