/*
 * Draws one button per entry in targer.actionList down the right fifth of the screen; pressing a
 * button plays that entry.
 */
using UnityEngine;
using ACTIONDATA;



public class TestTargePlayer : MonoBehaviour
{
    public eTargetPlayer targer;


    void OnGUI()
    {

        if (targer != null)
        {
            if (targer.actionList.Count > 0)
            {
                for (int a = 0; a < targer.actionList.Count; a++)
                {

                    // Each button is 5% of the screen high, so button 3 starts at 15% of the
                    // height.
                    Rect r = new Rect(Screen.width * 0.8f, a * (Screen.height * 0.05f), Screen.width * 0.2f, Screen.height * 0.05f);
                    if (GUI.Button(r, "Animation_" + a))
                    {
                        targer.Play(a);
                    }
                }
            }
        }
    }
}
