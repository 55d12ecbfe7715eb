/*
 * Button handlers that slide the result panel in or out through the animator's isHidden bool, and
 * open external URLs through the platform.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
    public Animator animResults;

    public void ShowPanelResults()
    {
        animResults.SetBool("isHidden", false);
    }

    public void HidePanelResults()
    {
        animResults.SetBool("isHidden", true);
    }
    
    public void OpenWebsite(string url)
    {
        Application.OpenURL(url);
    }


    public void RateGame()
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.allelix.bozobuckets");
    }
}
