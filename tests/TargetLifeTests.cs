/*
 * Drives the life of a tracked target through Track, Player frames and commands sent to
 * ImageTargetManager and AppManager: losing a found target, closing it, switching camera,
 * favorites, exhibition mode, hiding targets, and where the data folders go on each platform.
 * Folders checks the five DATA subfolders and the favorite folder. Other<T> and Shows build
 * targets outside the app scene to check the tracking handler components on their own.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

public class TargetLifeTests : AppTest
{
    static void Do(string line)
    {
        // Words split on single spaces, so no argument can hold a space.
        Program.Command(line.Split(' '));
    }

    static Vector3 Pos(string name)
    {
        return Find(name).transform.position;
    }

    static bool Tracking(string target)
    {
        return Find<ImageTargetBehaviour>(target).enabled;
    }

    static bool Folders(string project, string favorite)
    {
        // True only when all five subfolders under project/DATA and the favorite folder exist.
        return new[] { "Target", "Video", "Audio", "Image", "Model" }.All(d => Directory.Exists(project + "/DATA/" + d)) && Directory.Exists(favorite);
    }

    [Fact]
    public void LostTargetEasesToTheOverlayWithTheCloseButton()
    {
        Start();
        Track("ImageTarget", true);
        Player.Run(1);
        Track("ImageTarget", false);
        // One frame after the loss root is partway down (y between 0 and -3), easing rather than
        // jumping; after 2 s it sits on VerticalAnchor with the close button up and the model
        // still shown.
        Player.Frame();
        Assert.True(Pos("root").y < 0 && Pos("root").y > -3);
        Player.Run(2);
        Assert.True(Pos("root") == Pos("VerticalAnchor"));
        Assert.True(Find("CloseScanner").activeSelf);
        Assert.True(Shown("Model"));
    }

    [Fact]
    public void CloseHidesContentResetsGesturesAndTracksAgain()
    {
        Start();
        Track("ImageTarget", true);
        Player.Run(1);
        // Turned 90° before closing so the test can see the close reset it to identity.
        Find("rotation").transform.Rotate(0, 90, 0);
        Track("ImageTarget", false);
        Do("send ImageTargetManager OnClick_CloseCurrentTarget");
        Assert.False(Shown("Model"));
        Assert.False(Find("ScreenShotButton").activeSelf);
        Assert.True(Find("rotation").transform.localRotation == Quaternion.identity);
        // The gesture handler lets go of rotation, and both targets track again.
        Assert.Null(Find<GestureDecorators>("ImageTargetManager").restP.rotateTarget);
        Assert.True(Tracking("CloudTarget") && Tracking("ImageTarget"));
    }

    [Fact]
    public void SwitchCameraFlipsOverlayMirrorsContentAndResetsTracking()
    {
        Start();
        Track("ImageTarget", true);
        Player.Run(1);
        Do("send AppManager ChangeCameraDirection");
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_DIRECTION_FRONT, CameraDevice.Instance.GetCameraDirection());
        Assert.True(CameraDevice.Instance.running);
        // The overlay turns 180° about z for the front camera and shown content is hidden.
        Assert.True(Find("Overlay").transform.localRotation == Quaternion.Euler(0, 0, 180));
        Assert.False(Shown("Model"));
        Assert.True(Tracking("CloudTarget"));
        Track("ImageTarget", true);
        // Found again on the front camera, the content is mirrored by an x scale of -1.
        Assert.Equal(-1, Find("rotation").transform.localScale.x);
    }

    [Fact]
    public void CameraUpkeepCopiesFovFocusesOnTapAndQuitsOnEscape()
    {
        Start();
        Find<Camera>("ARCamera").fieldOfView = 40;
        Player.Frame();
        // One frame copies the AR camera's field of view and projection onto Camera.
        Assert.Equal(40, Find<Camera>("Camera").fieldOfView);
        Assert.Equal(Find<Camera>("ARCamera").projectionMatrix, Find<Camera>("Camera").projectionMatrix);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_NORMAL, CameraDevice.Instance.focusMode);
        // A tap switches focus from normal to continuous auto; Escape quits.
        Do("tap 540 960");
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode);
        Do("key Escape");
        Assert.True(Player.quit);
    }

    [Fact]
    public void AndroidFoldersGoOnThePathFromThePlugin()
    {
        Start();
        // The plugin's path puts project folders under sdcard/IxvaLin, not under DCIM.
        Assert.True(Folders(Player.device + "/sdcard/IxvaLin", Application.persistentDataPath + "/Favorite"));
        Assert.False(Directory.Exists(Player.device + "/sdcard/DCIM/IxvaLin/DATA"));
    }

    // A target of its own with handler T and a child with a renderer, a collider and a wireframe.
    static MeshRenderer Other<T>(string name) where T : Component
    {
        GameObject target = new GameObject(name);
        target.AddComponent<ImageTargetBehaviour>();
        target.AddComponent<T>();
        GameObject child = new GameObject(name + "Model");
        child.transform.parent = target.transform;
        child.AddComponent<BoxCollider>();
        child.AddComponent<WireframeBehaviour>();
        // Returns the renderer so Shows can reach both the parent target and the sibling collider.
        return child.AddComponent<MeshRenderer>();
    }

    // Sets the target's status and tells whether the child's renderer and collider then show.
    static bool Shows(MeshRenderer r, TrackableBehaviour.Status status)
    {
        // Both parts are read right after SetStatus, so the handler has to react within the call.
        r.transform.parent.GetComponent<ImageTargetBehaviour>().SetStatus(status);
        return r.enabled && r.GetComponent<BoxCollider>().enabled;
    }

    [Fact]
    public void OtherHandlersFollowTracking()
    {
        Start();
        MeshRenderer def = Other<DefaultTrackableEventHandler>("Default");
        MeshRenderer wire = Other<WireframeTrackableEventHandler>("Wire");
        MeshRenderer plain = Other<TrackableEventHandler>("Plain");
        Player.Frame();

        // The extra targets don't switch off the app's own tracking.
        Assert.True(Shows(def, TrackableBehaviour.Status.TRACKED));
        Assert.True(Tracking("ImageTarget") && Tracking("CloudTarget"));
        Assert.False(Shows(def, TrackableBehaviour.Status.NOT_FOUND));
        Track("ImageTarget", true);
        Player.Run(1);
        Assert.True(Shown("Model"));
        // Wire shows its wireframe on TRACKED; on EXTENDED_TRACKED the renderer and wireframe
        // hide.
        Assert.True(Shows(wire, TrackableBehaviour.Status.TRACKED) && wire.GetComponent<WireframeBehaviour>().enabled);
        Assert.False(Shows(wire, TrackableBehaviour.Status.EXTENDED_TRACKED) || wire.GetComponent<WireframeBehaviour>().enabled);
        // Plain starts hidden, shows on EXTENDED_TRACKED and hides on NOT_FOUND.
        Assert.False(plain.enabled);
        Assert.True(Shows(plain, TrackableBehaviour.Status.EXTENDED_TRACKED));
        Assert.False(Shows(plain, TrackableBehaviour.Status.NOT_FOUND));
    }

    [Fact]
    public void FavouriteFliesAnd3DEasesBackToLocalZero()
    {
        Start();
        // Opening a favorite flies root to VerticalAnchor; finding the target then eases it back
        // partway in one frame and to local zero within 2 s.
        Do("send ImageTargetManager OnOpenFavoriteItem ImageTarget");
        Player.Run(2);
        Assert.True(Pos("root") == Pos("VerticalAnchor"));
        Track("ImageTarget", true);
        Player.Frame();
        Assert.True(Pos("root").y < 0 && Pos("root").y > -3);
        Player.Run(2);
        Assert.True(Find("root").transform.localPosition == Vector3.zero);
    }

    [Fact]
    public void ExhibitionModeKeepsContentWhenLost()
    {
        Start();
        Find<eAppManager>("AppManager").IsExhibition = true;
        Track("ImageTarget", true);
        // In exhibition mode finding ImageTarget switches CloudTarget off, and a loss leaves root
        // at zero with no close button and the model still shown.
        Assert.True(Tracking("ImageTarget") && !Tracking("CloudTarget"));
        Player.Run(1);
        Track("ImageTarget", false);
        Player.Run(2);
        Assert.True(Pos("root") == Vector3.zero);
        Assert.False(Find("CloseScanner").activeSelf);
        Assert.True(Shown("Model"));
    }

    [Fact]
    public void LossBeforeAnyFindStoresTheTargetWithoutFlying()
    {
        Start();
        Track("ImageTarget", false);
        Player.Run(2);
        // Lost before ever being found, root neither flies nor shows the close button.
        Assert.True(Pos("root") == Vector3.zero);
        Assert.False(Find("CloseScanner").activeSelf);
        Track("ImageTarget", true);
        Assert.True(Pos("root") == Vector3.zero);
    }

    [Fact]
    public void SecondCloseDoesNothing()
    {
        Start();
        Track("ImageTarget", true);
        Player.Run(1);
        Do("send ImageTargetManager OnClick_CloseCurrentTarget");
        Find("rotation").transform.Rotate(0, 90, 0);
        // After the first close, a second close keeps the new rotation.
        Do("send ImageTargetManager OnClick_CloseCurrentTarget");
        Assert.False(Find("rotation").transform.localRotation == Quaternion.identity);
        Assert.True(Tracking("CloudTarget") && Tracking("ImageTarget"));
    }

    [Fact]
    public void HiddenImageTargetsComeBackWhenShownAgain()
    {
        Start();
        Do("send ImageTargetManager OnOpenAllImageTarget false");
        // false deactivates both target objects; true brings both back.
        Assert.False(Find("ImageTarget").activeSelf || Find("CloudTarget").activeSelf);
        Do("send ImageTargetManager OnOpenAllImageTarget true");
        Assert.True(Find("ImageTarget").activeSelf && Find("CloudTarget").activeSelf);
    }

    [Fact]
    public void FrontCameraThatCannotStartFallsBackToTheBackOne()
    {
        Start();
        // Without a front camera the switch falls back to the back one, running, with no overlay
        // turn and no mirroring.
        CameraDevice.Instance.hasFront = false;
        Do("send AppManager ChangeCameraDirection");
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_DIRECTION_BACK, CameraDevice.Instance.GetCameraDirection());
        Assert.True(CameraDevice.Instance.running);
        Assert.True(Find("Overlay").transform.localRotation == Quaternion.identity);
        Track("ImageTarget", true);
        Assert.Equal(1, Find("rotation").transform.localScale.x);
    }

    [Fact]
    public void FoldersOnIosAndWindows()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start();
        Assert.True(Folders(Application.persistentDataPath, Application.persistentDataPath + "/Favorite"));
        Player.Reset();
        // A fresh device folder before the Windows start keeps the iOS run's folders out.
        Player.device = Directory.CreateTempSubdirectory("device").FullName;
        Application.platform = RuntimePlatform.WindowsPlayer;
        Start();
        // On Windows the project sits at dataPath and the favorite folder under its DATA.
        Assert.True(Folders(Application.dataPath, Application.dataPath + "/DATA/Favorite"));
    }

    [Fact]
    public void EmptyPathFromThePluginFallsBackToPersistentDataPath()
    {
        Start();
        // An empty path from the plugin makes the project path fall back to persistentDataPath,
        // where the folders are made.
        Player.Send(Find("AppManager"), "ReturePath", new object[] { "" });
        Assert.Equal(Application.persistentDataPath, Find<eAppManager>("AppManager").GetProbjectPath());
        Assert.True(Folders(Application.persistentDataPath, Application.persistentDataPath + "/Favorite"));
    }

    [Fact]
    public void TargetWithBackgroundShowsItWhenLostAndHidesItOnClose()
    {
        Start();
        Find<eImageTarget>("ImageTarget").isShowBackground = true;
        Track("ImageTarget", true);
        Player.Run(1);
        Track("ImageTarget", false);
        // With isShowBackground, root's renderer shows once the target is lost and hides on close.
        Assert.True(Find<MeshRenderer>("root").enabled);
        Do("send ImageTargetManager OnClick_CloseCurrentTarget");
        Assert.False(Find<MeshRenderer>("root").enabled);
    }
}
