/*
 * Acts as the switchboard for the app's UI: each public method shows or hides a panel, tip or
 * button for UI events and other managers. Awake caches the image-target, favorite and controller
 * managers found in the scene plus the eAppManager on this object, so those must exist by then.
 * Scanner buttons are reached through UIManager and menus through every eButtonManager, both
 * looked up at call time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Vuforia;
public class eUiManager : MonoBehaviour {
    public GameObject screenshot;
    private bool isOpenFavoriteList = false;
    public GameObject scan;
    private eImageTargetManager manager;
    private eFavoriteManager favorite;
    private eTargetController controller;
    private eAppManager appManager;
    public eImageTarget eit;
    /// <summary>
    /// PlayVideoEvent hides every object here when a video starts.
    /// </summary>
    public List<GameObject> marks = new List<GameObject>();
    public GameObject linkTip;
    public Text linkTipText;
    public GameObject netErrorTip;
    public GameObject canUseTip;
    public GameObject updateTip;
    public Text updateTipText;
    public GameObject updateCancelButton;
    public GameObject controllerPanel;
    /// <summary>
    /// One object a mode, in eTargetController.GetControllerState's numbering: move, rotate, scale.
    /// </summary>
    public List<GameObject> controllerModes = new List<GameObject>();
	// Use this for initialization
	void Awake () {
        manager = (eImageTargetManager)FindObjectOfType(typeof(eImageTargetManager));
        favorite = (eFavoriteManager)FindObjectOfType(typeof(eFavoriteManager));
        controller = (eTargetController)FindObjectOfType(typeof(eTargetController));
        appManager = GetComponent<eAppManager>();
    }

    public void ShowUI()
    {
        appManager.runtimeRendering.ui.gameObject.SetActive(true);
    }

    public void HideUI()
    {
        appManager.runtimeRendering.ui.gameObject.SetActive(false);
    }

    /// <summary>
    /// Entering hides the favorites root; leaving shows it again.
    /// </summary>
    public void CollectToInstance(bool enter)
    {
        favorite.uiRoot.SetActive(!enter);
    }

    public void RecoverCtr(bool sure)
    {
    }

    /// <summary>
    /// Deactivates each object in go after time seconds; a null list does nothing.
    /// </summary>
    IEnumerator WaitToClose(float time, List<GameObject> go)
    {
        yield return new WaitForSeconds(time);

        if (go != null)
        {
            go.ForEach(a => {
                a.SetActive(false);
            });
            go = null;
        }
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public void SetFocus()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    public void OnShowLinkTipText(string tex)
    {
        linkTipText.text = tex;
    }

    public void OnShowLinkTip(bool show)
    {
        linkTip.SetActive(show);
    }

    public void OnShowNetErrorTip(bool show)
    {
        netErrorTip.SetActive(show);
    }

    public void OnShowCanUseTip(bool show)
    {
        canUseTip.SetActive(show);
    }

    /// <summary>
    /// A forced update hides the cancel button, so the app cannot be started without updating.
    /// </summary>
    public void OnShowUpdateTip(bool show, bool forcet, string currentVer, string newVer, string updatinfo)
    {
        if (show)
        {
            // For current "1.2" and new "1.3" the text reads "1.2 -> 1.3" with the info on the
            // next line. When show is false the text and cancel button are left as they were and
            // only the panel is hidden.
            updateTipText.text = currentVer + " -> " + newVer + "\n" + updatinfo;
            updateCancelButton.SetActive(!forcet);
        }
        updateTip.SetActive(show);
    }

    public void OnMenuButton(bool show)
    {
        if (show)
        {

        }
        else
        {

        }
    }

    public void OnChangeFavoriteButtonState(bool open)
    {
        if (open)
        {

        }
        else
        {

        }
    }

    /// <summary>
    /// Refreshes the mode markers on both open and close, so they match the controller when the
    /// panel next appears.
    /// </summary>
    public void OnTargetController(bool open)
    {
        controllerPanel.SetActive(open);
        OnUpdateTargetControllerState();
    }

    public void OnUpdateTargetControllerState()
    {
        int state = controller.GetControllerState();
        // Activates only the object whose index equals the state: after eTargetController.Start
        // the state is 1, so controllerModes[1] shows while 0 and 2 hide. A state at or past Count
        // shows none.
        for (int i = 0; i < controllerModes.Count; i++)
        {
            controllerModes[i].SetActive(i == state);
        }
    }

    public void OnImageTargetCloseButton(bool open)
    {
        // Unity's null check also treats a destroyed scan object as missing; scan is hidden
        // whether open is true or false.
        if (scan)
        {
            scan.SetActive(false);
        }


        if (open)
        {
            FindObjectOfType<UIManager>().close_Scanner.SetActive(true);
        }
        else
        {
            FindObjectOfType<UIManager>().close_Scanner.SetActive(false);
        }
    }

    public void OnLostTarget()
    {
        screenshot.SetActive(false);
    }

    /// <summary>
    /// Found hides the scanner close button and shows the screenshot button; lost only hides the
    /// screenshot button.
    /// </summary>
    public void OnFoundTarget()
    {
        FindObjectOfType<UIManager>().close_Scanner.SetActive(false);
        screenshot.SetActive(true);

    }

    public void OnMenu()
    {

        // FindObjectsOfType returns only active objects, so inactive button managers keep their
        // menu state.
        eButtonManager[] bm = (eButtonManager[])FindObjectsOfType(typeof(eButtonManager));
        foreach(eButtonManager e in bm)
        {
            e.OnMenu(true);
        }
        

    }

    public void OffMenu()
    {

        eButtonManager[] bm = (eButtonManager[])FindObjectsOfType(typeof(eButtonManager));
        foreach (eButtonManager e in bm)
        {
            e.OnMenu(false);
        }

    }

    public void OnFavoriteList()
    {
        favorite.uiRoot.SetActive(true);
        // The flag only marks the list as open; OffFavoriteList clears it but does not hide
        // uiRoot.
        if (!isOpenFavoriteList)
        {
            isOpenFavoriteList = true;
            if (favorite.GetFavoriteNum() > 0)
            {

            }
        }
    }

    public void OffFavoriteList()
    {
        if (isOpenFavoriteList)
        {
            isOpenFavoriteList = false;

        }
    }

    public void OnRestart()
    {
        OffMenu();
    }

    IEnumerator CloseTargetUI(GameObject t)
    {
        yield return new WaitForSeconds(0.55f);
        t.SetActive(false);
    }
}
