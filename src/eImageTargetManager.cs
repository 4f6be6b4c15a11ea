/*
 * Coordinates every image target in the scene from one place: Awake finds the app, favourite,
 * position, touch, controller, UI, screenshot and web view objects once, and most public methods
 * forward a target's request to one of them. It keeps the current target and switches tracking for
 * all eTrackableEventHandler objects, so that while one target is shown the others stop
 * recognising. currentCamera (1 or -1) is read by each target to mirror its content. Tracking
 * starts off, so OnClick_OpenTracking must run before any target can be found.
 */
using UnityEngine;

public class eImageTargetManager : MonoBehaviour {

    private eAppManager appManager;
    private eTargetPositionManager posManager;
    private eTargetController tarController;
    private eTouchController touchController;

    private AppScreenShot screenShot;
    private OpenWebView webView;

    private eUiManager uiManager;
    private eFavoriteManager favoriteManager;
    private eRecognitionUI recognition;

    [SerializeField]
    private eImageTarget currentTarget;
    [SerializeField]
    private Vuforia.DefaultTrackableEventHandler currentDefaultTarget;


    private int currentCamera = 1;


    private UIManager um;

    void Awake() {
        appManager = (eAppManager)GameObject.FindObjectOfType(typeof(eAppManager));
        favoriteManager = (eFavoriteManager)GameObject.FindObjectOfType(typeof(eFavoriteManager));
        posManager = (eTargetPositionManager)GameObject.FindObjectOfType(typeof(eTargetPositionManager));
        touchController = (eTouchController)GameObject.FindObjectOfType(typeof(eTouchController));
        tarController = (eTargetController)GameObject.FindObjectOfType(typeof(eTargetController));
        uiManager = (eUiManager)GameObject.FindObjectOfType(typeof(eUiManager));
        screenShot = (AppScreenShot)GameObject.FindObjectOfType(typeof(AppScreenShot));
        webView = (OpenWebView)GameObject.FindObjectOfType(typeof(OpenWebView));
        // eRecognitionUI is read from this same object, while the others are searched scene-wide.
        recognition = GetComponent<eRecognitionUI>();

        OnClick_CloseTracking();
        OnClick_CloseTracking();
        um = FindObjectOfType<UIManager>();
    }

    /// <summary>
    /// val true re-enables every other target and false disables every other target; the current
    /// target's own tracking is never changed here.
    /// </summary>
    public void OneRecognition(bool val) {
        // With no current target, turning the others off would turn off the one just found.
        if (currentTarget != null || val)
        {
            OnSetOther(currentTarget == null ? null : currentTarget.GetComponent<eTrackableEventHandler>(), val);
        }
    }

    public int OnGetCurrentCamera() {
        return currentCamera;
    }

    /// <summary>
    /// Only 1 and -1 change the front-camera setting. Any other value is stored but leaves the
    /// controller as it was.
    /// </summary>
    public void OnSetCurrentCamera(int i) {
        currentCamera = i;
        if (i == 1)
        {
            tarController.EnabledFrontCamrea(false);
        }
        else if (i == -1)
        {
            tarController.EnabledFrontCamrea(true);
        }

    }

    /// <summary>
    /// In exhibition mode the target is not stored. If none was stored before,
    /// OneRecognition(false) does nothing and the other targets keep tracking.
    /// </summary>
    public void OnSetCurrentTarget(eImageTarget imgTarget) {
        if (!appManager.IsExhibition)
        {
            currentTarget = imgTarget;
        }
        OneRecognition(false);
    }

    public void OnSetCurrentTarget(Vuforia.DefaultTrackableEventHandler imgTarget)
    {
        if (!appManager.IsExhibition)
        {
            currentDefaultTarget = imgTarget;
        }
        OneRecognition(false);
    }

    public GameObject OnGetCurrentTarget() {
        if (currentTarget != null)
        {
            return currentTarget.gameObject;
        }
        return null;
    }

    public void OnClick_AddFavoriteItem() {
        if (currentTarget != null)
        {
            favoriteManager.AddFavoriteItem(currentTarget.gameObject);
        }
    }

    /// <summary>
    /// The target is closed before the reference is cleared, because CloseTarget's tracking path
    /// calls OneRecognition, which needs the current target to skip it.
    /// </summary>
    public void OnClick_CloseCurrentTarget() {
        if (currentTarget != null)
        {
            FindObjectOfType<UIManager>().ScreenShotBtn(false);
            OnImageTargetUI(false);
            currentTarget.CloseTarget();
            currentTarget = null;

            FindObjectOfType<GestureDecorators>().ClearData();

        }
    }

    public void OnClick_OpenTracking() {
        OnImageTargetTracking(true);
    }

    public void OnClick_CloseTracking() {
        OnImageTargetTracking(false);
    }

    public void OnFavoriteListUI()
    {
        uiManager.CollectToInstance(false);
    }

    public void OnImageTargetControllerUI(bool open) {
        uiManager.OnTargetController(open);
    }

    public void OnImageTargetCloseButtonUI(bool open) {
        uiManager.OnImageTargetCloseButton(open);
    }

    /// <summary>
    /// find true also shows the screenshot button and plays the menu's Out animation; false only
    /// reports the loss.
    /// </summary>
    public void OnImageTargetUI(bool find) {
        if (find)
        {
            uiManager.OnFoundTarget();
        }
        else
        {
            uiManager.OnLostTarget();
        }
        
        if (find)
        {
            uiManager.screenshot.SetActive(true);
            um.PlayAnim(um.menu, "Out");
        }
    }

    public void OnCloseTouchEffectController() {
        if (touchController)
        {
            touchController.OffTouchEffect();
        }
    }

    public void OnInitTouchEffectController(GameObject prefab, bool multi , bool surface, bool onsurface) {
        touchController.OnTouchEffect(prefab,multi,surface,onsurface);
    }

    public void OnTargetControllerEnabledScreenMode(bool enabled)
    {
        if (tarController)
        {
            tarController.EnabledScreenMode(enabled);
        }
    }

    public void OnTargetControllerEnabled(bool enabled) {
        tarController.EnabledController(enabled);
    }

    public void OnInitTargetController(Transform positionObj, Transform rotationObj, int scenes,int screen) {
        tarController.InitController(positionObj, rotationObj, scenes, screen);
    }

    /// <summary>
    /// Only the screen layout guards against a missing root or position manager; it is reached from
    /// OnTrackingLost on every loss outside exhibition mode.
    /// </summary>
    public void OnTargetPositionFormScreen(GameObject root, int index,int position) {
        if(!root||!posManager)
            return ;
        posManager.ShowTargetTo2D(root, index, position);
    }

    public void OnTargetPositionFormScenes(GameObject root, int index,int position) {
        posManager.ShowTargetTo3D(root, index, position);
    }

    public void OnTargetPositionFormFavorite(GameObject root, int index, int position) {
        posManager.ShowTargetFormFavorite(root, index, position);
    }

    public void OnOpenAllImageTarget(bool open) {
        // Hidden targets are inactive, so they are looked up among all objects, not only active ones.
        eTrackableEventHandler[] handlers = (eTrackableEventHandler[])Resources.FindObjectsOfTypeAll(typeof(eTrackableEventHandler));
        foreach (eTrackableEventHandler handler in handlers)
        {
            handler.gameObject.SetActive(open);
        }
    }
    
    /// <summary>
    /// cur is skipped through Equals; a null cur matches no handler, so every active handler gets
    /// stutas.
    /// </summary>
    public void OnSetOther(eTrackableEventHandler cur,bool stutas) {
        eTrackableEventHandler[] handlers = (eTrackableEventHandler[])eTrackableEventHandler.FindObjectsOfType(typeof(eTrackableEventHandler));
        foreach (eTrackableEventHandler handler in handlers)
        {
            if (handler.Equals(cur))
            {
                continue;
            }
            handler.OnTrackable(stutas);
        }
    }

    /// <summary>
    /// Unlike OnSetOther, no handler is skipped, and only active handlers are found.
    /// </summary>
    private void OnImageTargetTracking(bool open) {
        eTrackableEventHandler[] handlers = (eTrackableEventHandler[])eTrackableEventHandler.FindObjectsOfType(typeof(eTrackableEventHandler));
        foreach (eTrackableEventHandler handler in handlers)
        {
            handler.OnTrackable(open);
        }
    }

    /// <summary>
    /// Enables or disables the Vuforia ImageTargetBehaviour on every active target, separately from
    /// each handler's OnTrackable.
    /// </summary>
    public void OnCloseTracker(bool state)
    {
        Vuforia.ImageTargetBehaviour[] behaviours = (Vuforia.ImageTargetBehaviour[])Vuforia.ImageTargetBehaviour.FindObjectsOfType(typeof(Vuforia.ImageTargetBehaviour));
        foreach (Vuforia.ImageTargetBehaviour behaviour in behaviours)
        {
            behaviour.enabled = state;
        }
    }
}
