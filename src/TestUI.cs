/*
 * Shows the screenshot button with its ScreenShot_IN animation; closing only plays ScreenShot_OUT
 * and leaves the object active.
 */
using UnityEngine;

public class TestUI : MonoBehaviour
{
    public GameObject closeTargetButton;
    public GameObject screenShotButton;
    public GameObject modelColButton;
    
    public void OpenScreenShotButton()
    {
        screenShotButton.SetActive(true);
        screenShotButton.GetComponent<Animator>().Play("ScreenShot_IN");
    }
    public void CloseScreenShotButton()
    {

        screenShotButton.GetComponent<Animator>().Play("ScreenShot_OUT");
    }
}
