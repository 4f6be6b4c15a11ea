/*
 * Drives one image target's content through its tracking life. When the target is found, it
 * attaches the content object under the targetAniRoot node and hands the position and rotation
 * nodes to eImageTargetManager's controller. It then asks the manager to lay the root out either
 * in the 3D scene or in favourite screen mode. When the target is lost, it either marks the loss
 * (exhibition) or moves the content to the 2D screen layout with a close button. Awake must run
 * first, because every later method uses the manager and the child transforms it caches;
 * mTargetFound and mHasBeenFound make setup and playback happen once per found cycle until
 * DestroyTargetObject clears them.
 */
using UnityEngine;
using System.Collections;

using Vuforia;

public class eImageTarget : MonoBehaviour {
    public TARGETDATA.TargetMode targetMode;
    public GameObject _t;
    public string jsonUrl = string.Empty;
    public string targetName = "EyesArTarget";
    public string targetTexture;

    public bool isController;

    public bool isTouchEffect;
    public bool isTouchMulti;
    public bool isTouchSurface;
    public bool isOnSurface;

    public GameObject touchPrefab;

    public TARGETDATA.TargetPose tarPose;
    public TARGETDATA.Targer2DMode tar2DMode;

    public int tar2DPosition;

    public bool isShowBackground;

    public bool playVideo = false;
    public string videoUrl;


    public bool playAudio = false;
    public AudioClip audioClip;

    public bool playUi = false;
    public GameObject uiObject;

    public bool playTargetPlayer = false;
    public GameObject targetPlayerObject;
    /// <summary>
    /// Clip index passed to eTargetPlayer.Play half a second after the target is found, and only
    /// when playTargetPlayer is set.
    /// </summary>
    public int targetPlayerIndex = 0;

    private GameObject root;

    private Transform vRoot;
    private Transform aRoot;
    private Transform uRoot;
    private Transform tRoot;

    private eVideoPlayer video;
    private eAudioPlayer eaudio;
    private eButtonManager ui;
    [SerializeField]
    private eTargetPlayer targetPlayer;

    private eAppManager appManager;
    private eImageTargetManager imageTargetManager;

    public float lostTrackingTime = 2.0f;
    /// <summary>
    /// mHasBeenFound marks that playback was started this cycle, and mTargetFound that content was
    /// attached. Only DestroyTargetObject clears them.
    /// </summary>
    private bool mHasBeenFound;
    private bool mLostTracking;
    private float mSecondsSinceLost;

    private bool mTargetFound = false;

    private bool m3DMode = false;
    private bool mFavoriteTarget = false;

    GUISkin gui;

    Renderer backgroundRender;

    /// <summary>
    /// Child lookups use fixed paths under the root object. Transform.Find returns null for a
    /// missing path, so the chained .gameObject or .transform then throws and the later fields stay
    /// unset.
    /// </summary>
    void Awake(){
        mTargetFound = false;
        appManager = (eAppManager)GameObject.FindObjectOfType(typeof(eAppManager));
        imageTargetManager = (eImageTargetManager)GameObject.FindObjectOfType(typeof(eImageTargetManager));

        root = transform.Find("root").gameObject;
        backgroundRender = root.GetComponent<Renderer>();
        vRoot = transform.Find("root/pos/rotation/videoRoot").transform;
        aRoot = transform.Find("root/pos/rotation/audioRoot").transform;
        uRoot = transform.Find("root/pos/rotation/uiRoot").transform;
        tRoot = transform.Find("root/pos/rotation/targetAniRoot").transform;

        gui = (GUISkin)Resources.Load("GUI/ImagerTargetGUI");
    }

	/// <summary>
	/// Takes the players for content delivered at run time and repeats the controller setup of
	/// InitLocalTargetObject, without the gesture wiring. The touch effect is set up only when a
	/// prefab is assigned, e.g. by eLoadData for a TOUCH item.
	/// </summary>
	public void InitCloudImageTarget (eVideoPlayer v, eAudioPlayer a, eButtonManager u, eTargetPlayer t) {
        video = v;
        eaudio = a;
        ui = u;
        targetPlayer = t;

        if (isTouchEffect && touchPrefab != null)
        {
            imageTargetManager.OnInitTouchEffectController(touchPrefab, isTouchMulti, isTouchSurface, isOnSurface);
        }

        if (isController)
        {
            imageTargetManager.OnTargetControllerEnabled(true);
            Transform tPosition = transform.Find("root/pos").transform;
            Transform tRotation = transform.Find("root/pos/rotation").transform;
            imageTargetManager.OnInitTargetController(tPosition, tRotation, (int)tarPose, (int)tar2DMode);
            imageTargetManager.OnImageTargetControllerUI(true);
        }
        // Playback starts once; mHasBeenFound stays true until DestroyTargetObject, so a second
        // call before closing does not restart it.
        if (!mHasBeenFound)
        {
            mHasBeenFound = true;
            StartCoroutine(PlayTargetObject());
        }
        // In favourite mode content is shown flat on screen, so the background (the root's
        // picture) is turned on and 3D mode dropped.
        if (mFavoriteTarget)
        {
            if (isShowBackground)
            {
                m3DMode = false;
                backgroundRender.enabled = true;
            }
            if (isController)
            {
                imageTargetManager.OnTargetControllerEnabledScreenMode(true);
            }
            imageTargetManager.OnImageTargetCloseButtonUI(true);
        }
	}

    /// <summary>
    /// The first part (current target, screenshot button, stopping tracking on every other target,
    /// hiding the menu) runs for any targetMode. Layout, content setup and playback only happen in
    /// IMAGE mode.
    /// </summary>
    public void OnTrackingFound(bool fav) {

        appManager.runtimeRendering = GetComponentInChildren<RuntimeRenderingOperat>();

        imageTargetManager.OnSetCurrentTarget(this);
        FindObjectOfType<UIManager>().ScreenShotBtn(true);
        // Passing this object's own handler keeps it out of the loop in OnSetOther, so only the
        // other targets stop tracking.
        imageTargetManager.OnSetOther(GetComponent<eTrackableEventHandler>(), false);
        UIManager um = FindObjectOfType<UIManager>();
        um.PlayAnim(um.menu, "Out");

        if (TARGETDATA.TargetMode.IMAGE == targetMode)
        {
            mFavoriteTarget = fav;

            // Content is attached once per found cycle; finding the target again before a close
            // reuses what is already under tRoot.
            if (!mTargetFound)
            {
                mTargetFound = true;
                InitLocalTargetObject();
            }
            // fav chooses the layout. Favourite places the root through the favourite screen
            // layout and shows the close button. Otherwise the controller leaves screen mode,
            // m3DMode is set and the root returns to the 3D scene.
            if (fav)
            {
                imageTargetManager.OnTargetPositionFormFavorite(root, (int)tar2DMode, tar2DPosition);
                if (isController)
                {
                    imageTargetManager.OnTargetControllerEnabledScreenMode(true);
                }
                imageTargetManager.OnImageTargetCloseButtonUI(true);
            }
            else
            {
                if (isController)
                {
                    imageTargetManager.OnTargetControllerEnabledScreenMode(false);
                }
                m3DMode = true;
                imageTargetManager.OnTargetPositionFormScenes(root, (int)tar2DMode, tar2DPosition);
                imageTargetManager.OnImageTargetCloseButtonUI(false);
            }

            FindObjectOfType<GestureDecorators>().movementOperation.fav = fav;

            // Colliders, including those on inactive children, are turned back on here because
            // DestroyTargetObject turns them all off on close.
            Collider[] c = GetComponentsInChildren<Collider>(true);
            foreach (Collider col in c) {
                col.enabled = true;
            }
            if (!mHasBeenFound)
            {
                StartCoroutine(PlayTargetObject());
            }
            mHasBeenFound = true;
            mLostTracking = false;
        }


    }


    /// <summary>
    /// Pauses every VideoPlaybackBehaviour in PLAYING state except currentVideo; passing null
    /// pauses every playing one.
    /// </summary>
    void PauseOtherVideos(VideoPlaybackBehaviour currentVideo)
    {
        VideoPlaybackBehaviour[] videos = (VideoPlaybackBehaviour[])
            VideoPlaybackBehaviour.FindObjectsOfType(typeof(VideoPlaybackBehaviour));

        foreach (VideoPlaybackBehaviour video in videos)
        {
            if (video != currentVideo)
            {
                if (video.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
                {
                    video.VideoPlayer.Pause();
                }
            }
        }
    }



    /// <summary>
    /// In exhibition mode the layout is left alone and only the loss flag and its timer are reset.
    /// Otherwise the root moves to the 2D screen layout, and the close button and background appear
    /// only if content was started this cycle. With no app manager neither branch runs.
    /// </summary>
    public void OnTrackingLost()
    {
        if (appManager != null && appManager.IsExhibition)
        {
            mLostTracking = true;
            mSecondsSinceLost = 0;
        }
        else if (appManager != null && !appManager.IsExhibition)
        {
            imageTargetManager.OnTargetPositionFormScreen(root, (int)tar2DMode, tar2DPosition);
            if (mHasBeenFound)
            {
                imageTargetManager.OnImageTargetCloseButtonUI(true);
                if (isShowBackground)
                {
                    m3DMode = false;
                    backgroundRender.enabled = true;
                }
            }

        }
        // Each lookup is null-checked because the gesture object or its movement operation may be
        // absent; this sets the same flag that OnTrackingFound sets from fav.
        if (FindObjectOfType<GestureDecorators>() != null)
            if (FindObjectOfType<GestureDecorators>().movementOperation != null)
                FindObjectOfType<GestureDecorators>().movementOperation.fav = true;

        if (isController && imageTargetManager)
        {
            imageTargetManager.OnTargetControllerEnabledScreenMode(true);
        }
    }


    /// <summary>
    /// A normal target is closed by turning tracking back on for every target. A favourite instead
    /// returns to the favourite list and leaves this target's own tracking off. Both paths destroy
    /// the content first, so the found flags are reset before tracking resumes.
    /// </summary>
    public void CloseTarget() {
        if (!mFavoriteTarget)
        {
            DestroyTargetObject();
            OnAllTracking();
        }
        else
        {
            DestroyTargetObject();
            imageTargetManager.OnFavoriteListUI();
            gameObject.GetComponent<eTrackableEventHandler>().OnTrackable(false);
            mFavoriteTarget = false;
        }

    }

    /// <summary>
    /// Hides the content and returns this target to its not-found state. Clearing the flags means
    /// the next OnTrackingFound runs InitLocalTargetObject and PlayTargetObject again.
    /// </summary>
    public void DestroyTargetObject()
    {
        if (backgroundRender)
        {
            backgroundRender.enabled = false;
        }
        CloseTargetUI();
        m3DMode = false;
        if (this.targetPlayer != null)
        {
            Renderer[] r = targetPlayer.gameObject.GetComponentsInChildren<Renderer>(true);
            // Renderers are taken from the player only, but colliders from this whole target, so
            // every collider stays off until OnTrackingFound re-enables them.
            Collider[] c = GetComponentsInChildren<Collider>(true);
            foreach (Renderer ren in r)
            {
                ren.enabled = false;
            }
            foreach (Collider col in c)
            {
                col.enabled = false;
            }
            // With the reference cleared, PlayTargetObject skips playback until
            // InitLocalTargetObject or InitCloudImageTarget sets a player again.
            this.targetPlayer = null;
        }
        if (imageTargetManager)
        {
            imageTargetManager.OnCloseTouchEffectController();
        }
        mLostTracking = false;
        mHasBeenFound = false;
        mTargetFound = false;

        // Lets Unity free assets that nothing refers to any more, now that the content is hidden
        // and the player released.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Faces the content for the current camera at once, then waits half a second before starting
    /// the clip at targetPlayerIndex. If the flag or the player is missing, only the direction is
    /// set.
    /// </summary>
    IEnumerator PlayTargetObject() {
        SetTargetDirection();
        yield return new WaitForSeconds(0.5f);
        if (playTargetPlayer && targetPlayer != null)
        {
            targetPlayer.Play(targetPlayerIndex);
        }
    }

    private void InitLocalTargetObject() {
        if (isController)
        {
            Transform tPosition = transform.Find("root/pos").transform;
            Transform tRotation = transform.Find("root/pos/rotation").transform;
            imageTargetManager.OnInitTargetController(tPosition, tRotation, (int)tarPose,(int)tar2DMode);
            imageTargetManager.OnImageTargetControllerUI(true);

            // The gesture handler rotates the rotation node, moves the pos node and zooms tRoot,
            // the same nodes the controller received.
            GestureDecorators.GetInstance().restP.rotateTarget = tRotation;
            GestureDecorators.GetInstance().restP.moveTarget = tPosition;
            GestureDecorators.GetInstance().restP.zoomTarget = tRoot;
            GestureDecorators.GetInstance().Initial();
        }
        // Setting parent keeps the world pose, so only the local position is reset afterwards.
        // targetPlayer becomes null if _t has no eTargetPlayer, and playback is then skipped.
        _t.transform.parent = tRoot;
        _t.transform.localPosition = Vector3.zero;
        targetPlayer = _t.GetComponent<eTargetPlayer>();
    }

    /// <summary>
    /// Turns tracking on for every active target handler. OneRecognition(true) then repeats this
    /// for all but the manager's current target.
    /// </summary>
    private void OnAllTracking() {

        eTrackableEventHandler[] handlers = (eTrackableEventHandler[])eTrackableEventHandler.FindObjectsOfType(typeof(eTrackableEventHandler));
        foreach (eTrackableEventHandler handler in handlers)
        {
            handler.OnTrackable(true);
        }
        imageTargetManager.OneRecognition(true);
    }

    /// <summary>
    /// Shows or hides r together with its colliders, inactive children included.
    /// </summary>
    private void RendererObject(GameObject r, bool e) {
        Renderer[] rArr = r.GetComponentsInChildren<Renderer>(true);
        Collider[] c = r.GetComponentsInChildren<Collider>(true);
        foreach (Renderer ren in rArr) {
            ren.enabled = e;
        }
        foreach (Collider col in c) {
            col.enabled = e;
        }
    }

    /// <summary>
    /// currentCamera is 1 or -1 as set by OnSetCurrentCamera. For example, -1 (front camera
    /// enabled) gives the rotation node a scale of (-1,1,1), mirroring the content on x, and 1
    /// restores it.
    /// </summary>
    private void SetTargetDirection() {
        int curCamera = imageTargetManager.OnGetCurrentCamera();
        transform.Find("root/pos/rotation").localScale =new Vector3(curCamera,1,1);
    }


    /// <summary>
    /// The controller is switched off only for controller targets. The found/lost UI is left alone
    /// in exhibition mode or when there is no app manager.
    /// </summary>
    private void CloseTargetUI() {
        if (isController && imageTargetManager)
        {
            imageTargetManager.OnTargetControllerEnabled(false);
        }

        if (appManager && !appManager.IsExhibition)
        {
            imageTargetManager.OnImageTargetUI(false);
        }
    }

    /// <summary>
    /// Counterpart of CloseTargetUI; it needs Awake to have found both managers.
    /// </summary>
    private void OpenTargetUI() {
        if (isController)
        {
            imageTargetManager.OnTargetControllerEnabled(true);
        }

        if (!appManager.IsExhibition)
        {
            imageTargetManager.OnImageTargetUI(true);
        }
    }
}
