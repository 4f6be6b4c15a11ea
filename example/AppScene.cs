// The app's scene, built in code as the Unity scene holds it: each object with the components and
// field values its scripts look up. The tests build their scenes with it too.
using System.Collections.Generic;
using ACTIONDATA;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class AppScene
{
    public const string ServiceUrl = "http://127.0.0.1:8000/service.json";

    /// <summary>
    /// serviceUrl must contain a '/'. Without one, LastIndexOf gives -1 and Substring(0, -1) throws
    /// ArgumentOutOfRangeException after most objects are already made.
    /// </summary>
    public static void Build(string serviceUrl)
    {
        // The AR camera gets the MainCamera tag so tag lookups find it. Its Camera becomes camB;
        // the separate plain Camera becomes camA.
        GameObject arCamera = Make("ARCamera", null);
        arCamera.tag = "MainCamera";
        arCamera.transform.position = new Vector3(0, 0, -10);
        Camera camB = arCamera.AddComponent<Camera>();
        Camera camA = Make("Camera", null).AddComponent<Camera>();

        GameObject ui = Make("UIManager", null);
        GameObject canvas = Make("Canvas", ui.transform);
        UIManager uiManager = ui.AddComponent<UIManager>();
        // Objects made with active false start hidden. Children of an inactive object are inactive
        // in hierarchy too.
        uiManager.close_favoriteItem = Make("CloseFavoriteItem", canvas.transform, false);
        uiManager.favoriteTarget = Make("FavoriteTarget", canvas.transform, false);
        uiManager.close_Scanner = Make("CloseScanner", canvas.transform, false);
        uiManager.screenShot = Make("ScreenShotButton", canvas.transform, false);
        uiManager.menu = Make("Menu", canvas.transform).AddComponent<Animator>();
        uiManager.qrcode = Make("QRCode", canvas.transform).AddComponent<Animator>();
        Make("QRCodePanel", uiManager.qrcode.transform);
        // Two marks in each set and four element sprites.
        uiManager.spriteMarks = new[] { Mark("Mark1", canvas), Mark("Mark2", canvas) };
        uiManager.spriteMarks2 = new[] { Mark("Mark2_1", canvas), Mark("Mark2_2", canvas) };
        uiManager.spriteElements = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        GameObject favoriteList = Make("FavoriteList", canvas.transform, false);

        GameObject app = Make("AppManager", null);
        eAppManager appManager = app.AddComponent<eAppManager>();
        appManager._serverAddress = serviceUrl;
        appManager.IsCloudData = true;
        appManager.camA = camA;
        appManager.camB = camB;
        eUiManager uiTips = app.AddComponent<eUiManager>();
        uiTips.screenshot = uiManager.screenShot;
        // The link tip starts inactive, and its Text is a child of it.
        uiTips.linkTip = Make("LinkTip", app.transform, false);
        uiTips.linkTipText = Make("LinkTipText", uiTips.linkTip.transform).AddComponent<Text>();
        uiTips.netErrorTip = Make("NetErrorTip", app.transform, false);
        uiTips.canUseTip = Make("CanUseTip", app.transform, false);
        uiTips.updateTip = Make("UpdateTip", app.transform, false);
        uiTips.updateTipText = Make("UpdateTipText", uiTips.updateTip.transform).AddComponent<Text>();
        uiTips.updateCancelButton = Make("UpdateCancel", uiTips.updateTip.transform);
        uiTips.controllerPanel = Make("ControllerPanel", canvas.transform, false);
        // The controller modes go into controllerModes in this order: move, rotate, scale.
        foreach (string mode in new[] { "MoveMode", "RotateMode", "ScaleMode" })
        {
            uiTips.controllerModes.Add(Make(mode, uiTips.controllerPanel.transform));
        }
        app.AddComponent<eVersionUpdate>();
        eDataSetManager dataSets = app.AddComponent<eDataSetManager>();
        app.AddComponent<eTouchController>();
        // On an object of its own: the Android plugin answers ReturePath to every script on the named object.
        GameObject shot = Make("ScreenShot", null);
        AppScreenShot screenShot = shot.AddComponent<AppScreenShot>();
        screenShot.uiroot = canvas;
        screenShot.uiTip = Make("ScreenShotTip", shot.transform, false);
        screenShot.ri = Make("ScreenShotPreview", shot.transform, false).AddComponent<RawImage>();

        // The targets come before their manager, so their handlers are ready when it turns tracking off.
        string server = serviceUrl.Substring(0, serviceUrl.LastIndexOf('/'));
        // An IMAGE target whose picture is fetched from the server folder worked out above.
        eImageTarget image = Target("ImageTarget", TARGETDATA.TargetMode.IMAGE);
        image.targetTexture = server + "/ImageTarget.png";
        image.isController = true;
        // This path must match the names Target creates. If it does not, Transform.Find gives null
        // and the model is made at the top level.
        image._t = Make("Model", image.transform.Find("root/pos/rotation/targetAniRoot"));
        image._t.AddComponent<MeshRenderer>();
        image._t.AddComponent<BoxCollider>();
        // The MeshRenderer added above must exist before this line, because the renderer's
        // material is read from it.
        RuntimeRenderingOperat rendering = image._t.AddComponent<RuntimeRenderingOperat>();
        rendering.ui = Make("ModelUI", image._t.transform);
        rendering.m = image._t.GetComponent<MeshRenderer>().material;
        image.playTargetPlayer = true;
        // A single action list for the model. Its one action, at the default time 0, turns the
        // model's renderer on. The list lasts 1 second and keeps the default play mode, Once.
        eTargetPlayer player = image._t.AddComponent<eTargetPlayer>();
        ObjectEnabled show = new ObjectEnabled { enabledMode = EnabledMod.Renderer_ON, objects = image._t };
        ACTIONDATA.Action start = new ACTIONDATA.Action();
        start.objectEnabled.Add(show);
        ActionList startAnimation = new ActionList { length = 1 };
        startAnimation.action.Add(start);
        player.actionList.Add(startAnimation);

        // Moved 5 units on x so it does not overlap the image target. As the first entry of
        // cloudTargets it is index 0, the index eDataSetManager.SetDataJson uses for the first
        // .json descriptor.
        eImageTarget cloud = Target("CloudTarget", TARGETDATA.TargetMode.CLOUD);
        cloud.transform.position = new Vector3(5, 0, 0);
        cloud.isTouchEffect = true;
        cloud.playTargetPlayer = true;
        dataSets.cloudTargets.Add(cloud);

        GameObject overlay = Make("Overlay", null);
        overlay.AddComponent<Change2DOverlay>();
        GameObject manager = Make("ImageTargetManager", null);
        manager.AddComponent<eImageTargetManager>();
        manager.AddComponent<eRecognitionUI>();
        eTargetPositionManager positions = manager.AddComponent<eTargetPositionManager>();
        // One anchor per overlay list, each 4 units toward the camera on z. The vertical anchor is
        // also 3 below, and the horizontal one 3 to the left.
        positions.OverlayVertical = new List<GameObject> { Anchor("VerticalAnchor", overlay, new Vector3(0, -3, -4)) };
        positions.OverlayHorizontal = new List<GameObject> { Anchor("HorizontalAnchor", overlay, new Vector3(-3, 0, -4)) };
        positions.OverlayFront = new List<GameObject> { Anchor("FrontAnchor", overlay, new Vector3(0, 0, -4)) };
        manager.AddComponent<eTargetController>();
        // The favourite list panel was made inactive above, so it starts hidden.
        manager.AddComponent<eFavoriteManager>().uiRoot = favoriteList;
        GestureDecorators gestures = manager.AddComponent<GestureDecorators>();
        gestures.rp.rotateUnit = 100;
        gestures.mp.moveUnit = 1;
        // Zoom is limited to scales from 0.5 to 3.
        gestures.zoomp.minScale = 0.5f;
        gestures.zoomp.maxScale = 3;
    }

    // An image target with its fixed root/pos/rotation hierarchy; root holds the target's picture.
    static eImageTarget Target(string name, TARGETDATA.TargetMode mode)
    {
        GameObject target = Make(name, null);
        target.AddComponent<ImageTargetBehaviour>();
        target.AddComponent<eTrackableEventHandler>();
        eImageTarget image = target.AddComponent<eImageTarget>();
        image.targetMode = mode;
        image.targetName = name;
        GameObject root = Make("root", target.transform);
        root.AddComponent<MeshRenderer>().enabled = false;
        GameObject rotation = Make("rotation", Make("pos", root.transform).transform);
        foreach (string holder in new[] { "videoRoot", "audioRoot", "uiRoot", "targetAniRoot" })
        {
            Make(holder, rotation.transform);
        }
        return image;
    }

    /// <summary>
    /// The position is local, so it is relative to the overlay object.
    /// </summary>
    static GameObject Anchor(string name, GameObject overlay, Vector3 position)
    {
        GameObject anchor = Make(name, overlay.transform);
        anchor.transform.localPosition = position;
        return anchor;
    }

    static SpriteRenderer Mark(string name, GameObject canvas)
    {
        return Make(name, canvas.transform).AddComponent<SpriteRenderer>();
    }

    /// <summary>
    /// The parent is set before activation. An object made with active false stays hidden until
    /// something activates it.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }
}
