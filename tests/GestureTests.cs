/*
 * Drives the AR app's touch, tracking and highlight behaviour through a scripted player. Most
 * tests build the scene with Start, then feed tracking, touches, axis input or console-style
 * commands through Program.Command, advance time with Player.Frame or Player.Run, and assert
 * positions, scales, rotations, material values and active states. The static helpers at the end
 * build the fixtures: a touch prefab handed to the cloud target, a highlightable label over the
 * Model, billboards, and canned one- or two-finger touches. Helpers that change the scene are
 * called after Start, so they act on the built scene.
 */
using System.Linq;
using ACTIONDATA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Start, Track, Find and Shown are used unqualified, so they come from the AppTest base.
/// </summary>
public class GestureTests : AppTest
{
    [Fact]
    public void TapSpawnsTheTouchEffectAndADragKeepsItAlive()
    {
        Start();
        Track("ImageTarget", true);
        // Single-effect mode. The Fire object gets a Spark prefab so that the tap's second spawn
        // can be checked as well.
        TouchEffect(false);
        new GameObject("Fire").AddComponent<FireParticles4>().ParticleA = Prefab("Spark");
        // A finger lands on the screen centre. With the target tracked ahead, both clones are
        // expected at (0,0,-0.5).
        Finger(540, 960, TouchPhase.Began);
        Player.Frame();
        GameObject effect = Find("Sparkle(Clone)");
        Assert.Equal(new Vector3(0, 0, -0.5f), effect.transform.position);
        Assert.Equal(new Vector3(0, 0, -0.5f), Find("Spark(Clone)").transform.position);
        // The finger moves 20 px right and stays down. This must keep the effect alive and drag it
        // to positive x over the next four seconds.
        Finger(560, 960, TouchPhase.Moved);
        Player.Run(4);
        Assert.True(effect != null && effect.transform.position.x > 0);
        // After lift-off the effect may last no more than 3.1 s. The Spark clone must be gone
        // within five more seconds.
        Finger(560, 960, TouchPhase.Ended);
        Player.Run(3.1f);
        Assert.True(effect == null);
        Player.Run(5);
        Assert.DoesNotContain(Player.scene, g => g.name == "Spark(Clone)");
    }

    [Fact]
    public void TouchEffect_TapThatMissesSpawns400AlongTheRay()
    {
        Start();
        // Surface mode is on and the tap is near the bottom of the screen. The expected spawn
        // point is 400 units from (0,0,-10) along the ray, to two decimal places.
        Find<eImageTarget>("CloudTarget").isOnSurface = true;
        TouchEffect(false);
        // The tap must not log any exception text.
        Assert.DoesNotContain("Exception", Logged(() => Program.Command(new[] { "tap", "540", "1900" })));
        Assert.Equal(400f, Vector3.Distance(new Vector3(0, 0, -10), Find("Sparkle(Clone)").transform.position), 2);
    }

    [Fact]
    public void TouchEffect_MultiSpawnsOnePerTapSingleMovesTheOne()
    {
        Start();
        TouchEffect(false);
        Program.Command(new[] { "tap", "540", "960" });
        Vector3 first = Find("Sparkle(Clone)").transform.position;
        // In single mode the second tap moves the one effect instead of adding another.
        Program.Command(new[] { "tap", "540", "1900" });
        Assert.Equal(1, Effects());
        Assert.NotEqual(first, Find("Sparkle(Clone)").transform.position);
        // Multi mode keeps the earlier effect and adds one per tap: 1 + 2 = 3.
        TouchEffect(true);
        Program.Command(new[] { "tap", "540", "960" });
        Program.Command(new[] { "tap", "540", "1900" });
        Assert.Equal(3, Effects());
    }

    [Fact]
    public void OneFingerTurnsTheContentAndRestRestoresIt()
    {
        Start();
        Track("ImageTarget", true);
        Transform rotation = Find("rotation").transform;
        // Mouse X at 1 with a moving finger turns the content about y. One second of this is
        // expected to give 260 degrees.
        Input.SetAxis("Mouse X", 1);
        Finger(540, 960, TouchPhase.Moved);
        Player.Run(1);
        Assert.Equal(260f, rotation.localRotation.eulerAngles.y, 0.5f);
        // Rest snaps the turn back to identity at once.
        Program.Command(new[] { "send", "ImageTargetManager", "Rest" });
        Assert.Equal(Quaternion.identity, rotation.localRotation);
        // The input stays set, so the content may turn again. Closing the target must reset it and
        // hold it at identity while the same input continues.
        Player.Run(1);
        Program.Command(new[] { "send", "ImageTargetManager", "OnClick_CloseCurrentTarget" });
        Assert.Equal(Quaternion.identity, rotation.localRotation);
        Player.Run(1);
        Assert.Equal(Quaternion.identity, rotation.localRotation);
    }

    [Fact]
    public void Gestures_CloseFingersMoveFarFingersZoomWithinMinAndMax()
    {
        Start();
        Track("ImageTarget", true);
        Transform pos = Find("pos").transform, zoom = Find("targetAniRoot").transform;
        // Mouse X feeds the move gesture. Fingers 200 px apart count as close.
        Input.SetAxis("Mouse X", 1);
        // Close fingers shift pos by about 1 in x and leave the zoom scale at one.
        Pinch(200, 0);
        Assert.Equal(1f, pos.localPosition.x, 0.05f);
        Assert.Equal(Vector3.one, zoom.localScale);
        // Fingers 700 px apart make a zoom. A tenth of a second of outward spread already grows
        // the scale.
        Pinch(700, 1, 0.1f);
        Assert.True(zoom.localScale.x > 1);
        // A full second at 10 px a frame clamps at the maximum of 3 and leaves pos where it was.
        Pinch(700, 10);
        Assert.Equal(3f, zoom.localScale.x, 0.01f);
        Assert.Equal(1f, pos.localPosition.x, 0.05f);
        // Two seconds of inward spread clamp at the minimum of 0.5.
        Pinch(700, -10);
        Pinch(700, -10);
        Assert.Equal(0.5f, zoom.localScale.x, 0.01f);
    }

    [Fact]
    public void FoundTargetResetsTheControllerTransforms()
    {
        Start();
        Transform pos = Find("pos").transform, rotation = Find("rotation").transform;
        // Disturb the controller transforms before the target is found.
        pos.localScale = Vector3.one * 2;
        rotation.localRotation = Quaternion.Euler(0, 90, 0);
        // Finding the target must undo them and open the controller panel in rotate mode only.
        Track("ImageTarget", true);
        Assert.Equal(Vector3.one, pos.localScale);
        Assert.Equal(Quaternion.identity, rotation.localRotation);
        Assert.True(Find("ControllerPanel").activeSelf && Find("RotateMode").activeSelf);
        Assert.False(Find("MoveMode").activeSelf || Find("ScaleMode").activeSelf);
        // Switching to position mode, then refreshing the panel through AppManager, swaps which
        // mode object is shown.
        Send("OnSetPositionState");
        Program.Command(new[] { "send", "AppManager", "OnUpdateTargetControllerState" });
        Assert.True(Find("MoveMode").activeSelf);
        Assert.False(Find("RotateMode").activeSelf);
    }

    [Fact]
    public void Controller_StateForEachModeAndForNone()
    {
        // Loaded but not yet started: no mode is set, which reads as move.
        Player.Load(() => AppScene.Build(Offline));
        // GetControllerState codes as these checks expect them: position 0, the first-frame
        // default 1, scale 2.
        eTargetController controller = Find<eTargetController>("ImageTargetManager");
        Assert.Equal(0, controller.GetControllerState());
        // The first frame sets the default mode.
        Player.Frame();
        Assert.Equal(1, controller.GetControllerState());
        Send("OnSetScaleState");
        Assert.Equal(2, controller.GetControllerState());
        Send("OnSetPositionState");
        Assert.Equal(0, controller.GetControllerState());
    }

    [Fact]
    public void Controller_ResetTouchesOnlyTheSelectedMode()
    {
        Start();
        Track("ImageTarget", true);
        Transform pos = Find("pos").transform, rotation = Find("rotation").transform;
        // Offset position, scale and rotation together, so each rest can be seen to touch only its
        // own mode's value.
        pos.localPosition = Vector3.one;
        pos.localScale = Vector3.one * 2;
        Quaternion turned = rotation.localRotation = Quaternion.Euler(0, 90, 0);
        // In position mode, rest zeroes localPosition and leaves the turn alone.
        Send("OnSetPositionState");
        Send("OnSetRestState");
        Assert.Equal(Vector3.zero, pos.localPosition);
        Assert.Equal(turned, rotation.localRotation);
        // In scale mode, rest brings the scale back to one and the rotation is still untouched.
        Send("OnSetScaleState");
        Send("OnSetRestState");
        Assert.Equal(Vector3.one, pos.localScale);
        Assert.Equal(turned, rotation.localRotation);
        // Only rotation mode's rest resets the turn.
        Send("OnSetRotationState");
        Send("OnSetRestState");
        Assert.Equal(Quaternion.identity, rotation.localRotation);
    }

    [Fact]
    public void MenuGrowsTheButtonsInATapSendsTheirMessageAndTheyShrinkOut()
    {
        Start();
        // The button sits under the tracked target's UI root, one unit toward the camera. It has a
        // renderer for showing and a collider for hit testing.
        Transform uiRoot = Find("ImageTarget").transform.Find("root/pos/rotation/uiRoot");
        GameObject button = new GameObject("MenuButton");
        button.transform.parent = uiRoot;
        button.transform.localPosition = new Vector3(0, 0, -1);
        button.AddComponent<MeshRenderer>();
        button.AddComponent<BoxCollider>();
        button.AddComponent<eButtonAnimation>();
        UIManager ui = Find<UIManager>("UIManager");
        // The button's message calls OnOpenFavorite on the UIManager with the boolean true.
        MonoScript message = new MonoScript { gameobject = ui.gameObject, monos = new MonoBehaviour[] { ui }, method = new[] { "OnOpenFavorite" }, monoMod = MonoMsgMod.Boolean, boolParameters = true };
        button.AddComponent<eButton>().monoScript.Add(message);
        uiRoot.gameObject.AddComponent<eButtonManager>();
        Player.Frame();
        // The button is hidden before the menu opens.
        Assert.False(Shown("MenuButton"));
        // OnMenu starts the buttons at scale zero and grows them to one within a second.
        Program.Command(new[] { "send", "AppManager", "OnMenu" });
        Assert.Equal(Vector3.zero, button.transform.localScale);
        Player.Run(1);
        Assert.Equal(Vector3.one, button.transform.localScale);
        // A centre tap hits the button and delivers its message, which opens favoriteTarget.
        Program.Command(new[] { "tap", "540", "960" });
        Assert.True(ui.favoriteTarget.activeSelf);
        // OffMenu leaves the button visible while it shrinks. After a second it is at zero scale
        // and hidden.
        Program.Command(new[] { "send", "AppManager", "OffMenu" });
        Assert.True(Shown("MenuButton"));
        Player.Run(1);
        Assert.Equal(Vector3.zero, button.transform.localScale);
        Assert.False(Shown("MenuButton"));
    }

    [Fact]
    public void TappedLabelSwapsTheMarksAndRestUndoesTheFade()
    {
        Start();
        // Highlight adds the tagged Part and the label, then tracks the target.
        RuntimeRenderingOperat rendering = Highlight();
        UIManager ui = Find<UIManager>("UIManager");
        // A tap on the label shifts the mark sprites one along: mark 0 shows element 1 and mark 1
        // shows element 2. The label's animator receives In.
        Program.Command(new[] { "tap", "540", "960" });
        Assert.Same(ui.spriteElements[1], ui.spriteMarks[0].sprite);
        Assert.Same(ui.spriteElements[2], ui.spriteMarks[1].sprite);
        Assert.Equal(new[] { "In" }, Find<Animator>("Label").triggers);
        // Six seconds later the label fires Out.
        Player.Run(6);
        Assert.Equal(new[] { "In", "Out" }, Find<Animator>("Label").triggers);
        Material model = Find<MeshRenderer>("Model").material;
        // Rest restores the Model to full alpha with _Mode 0.
        Program.Command(new[] { "send", "AppManager", "Rest" });
        Assert.Equal(1f, model.color.a);
        Assert.Equal(0f, model.GetFloat("_Mode"));
        // RestMarks puts mark 0 back to element 0.
        Program.Command(new[] { "send", "UIManager", "RestMarks" });
        Assert.Same(ui.spriteElements[0], ui.spriteMarks[0].sprite);
        // HeightLightOperat eases the colour toward hightLightAbledo within three seconds. Red
        // goes to 0.5 with grey, then back to 1 with white.
        rendering.hightLightAbledo = new Color(0.5f, 0.5f, 0.5f);
        Program.Command(new[] { "send", "Model", "HeightLightOperat" });
        Player.Run(3);
        Assert.Equal(0.5f, model.color.r, 0.02f);
        rendering.hightLightAbledo = Color.white;
        Program.Command(new[] { "send", "Model", "HeightLightOperat" });
        Player.Run(3);
        Assert.Equal(1f, model.color.r, 0.02f);
        // A Test component on Part, with its slider at 0.4, must set the Model's alpha to 0.4 and
        // Part's _Mode to 3 after one frame.
        Test test = Find("Part").AddComponent<Test>();
        test.mrd = Find<MeshRenderer>("Model");
        test.mrd2 = Find<MeshRenderer>("Part");
        test.slider = test.gameObject.AddComponent<Slider>();
        test.slider.value = 0.4f;
        Player.Frame();
        Assert.Equal(0.4f, model.color.a);
        Assert.Equal(3f, Find<MeshRenderer>("Part").material.GetFloat("_Mode"));
    }

    [Fact]
    public void Highlight_TaggedRendererGoesOpaqueWhileTheOthersFade()
    {
        Start();
        // Other joins the renderer list without the tag, so it must fade like the Model.
        Highlight().rd.Add(new GameObject("Other").AddComponent<MeshRenderer>());
        Material model = Find<MeshRenderer>("Model").material, part = Find<MeshRenderer>("Part").material, other = Find<MeshRenderer>("Other").material;
        // The Model starts at alpha 0.35, so the check shows it is driven to 0.3 and not left as
        // it was.
        model.color = new Color(1, 1, 1, 0.35f);
        // A press held past the label's six seconds fires it once.
        Input.SetTouches(new Touch { position = new Vector2(540, 960), phase = TouchPhase.Began });
        Player.Run(6.5f);
        Assert.Equal(new[] { "In", "Out" }, Find<Animator>("Label").triggers);
        // Every untagged renderer takes fadeInColor's alpha of 0.3, set in Highlight, with _Mode
        // 3. Part carries tag "1", matching the label's mGameObject, and stays opaque.
        Assert.Equal(0.3f, model.color.a, 0.02f);
        Assert.Equal(0.3f, other.color.a, 0.02f);
        Assert.Equal(3f, model.GetFloat("_Mode"));
        Assert.Equal(1f, part.color.a);
        Assert.Equal(0f, part.GetFloat("_Mode"));
    }

    [Fact]
    public void Fade_CutoutIsOpaqueBlendAndAFadeInComesBackToOpaque()
    {
        Start();
        RuntimeRenderingOperat rendering = Find<RuntimeRenderingOperat>("Model");
        Material model = Find<MeshRenderer>("Model").material;
        rendering.fadeOutColor = new Color(1, 1, 1, 0.2f);
        // A cutout fade-out sets the blend factors One and Zero (1 and 0), which means no
        // blending. Over three seconds it lowers alpha to fadeOutColor's 0.2.
        rendering.AlphaOperat(RuntimeRenderingOperat.Renderingtype.CUTOUT, RuntimeRenderingOperat.FadeType.OUT, "1");
        Assert.Equal(1, model.GetInt("_SrcBlend"));
        Assert.Equal(0, model.GetInt("_DstBlend"));
        Player.Run(3);
        Assert.Equal(0.2f, model.color.a, 0.02f);
        // A fade-in ends at full alpha with _Mode back to 0.
        rendering.AlphaOperat(RuntimeRenderingOperat.Renderingtype.FADE, RuntimeRenderingOperat.FadeType.IN, "1");
        Player.Run(3);
        Assert.Equal(1f, model.color.a);
        Assert.Equal(0f, model.GetFloat("_Mode"));
    }

    [Fact]
    public void BillboardFacesTheCameraEasesBackAndSnaps()
    {
        Start();
        // The board is at (3,2,0) and the label at (-3,-2,0). After a second each forward points
        // toward (0,0,-10); for the board that is (0,0,-10) - (3,2,0) = (-3,-2,-10).
        eBillborad board = Board(eBillborad.BillboradType.XYZ);
        GameObject label = new GameObject("Label");
        label.transform.position = new Vector3(-3, -2, 0);
        label.AddComponent<UILookatMainCamera>().target = Find("ARCamera").transform;
        Player.Run(1);
        Near(new Vector3(-3, -2, -10).normalized, board.transform.forward);
        Near(new Vector3(3, 2, -10).normalized, label.transform.forward);
        // Turning billboarding off eases the board back to facing -z within two seconds.
        Program.Command(new[] { "send", "Board", "OnBillborad", "false" });
        Player.Run(2);
        Near(-Vector3.forward, board.transform.forward);
        // Turning it back on runs for one frame. ReSet then snaps the board to -z at once, and it
        // still faces -z on the following frame.
        Program.Command(new[] { "send", "Board", "OnBillborad", "true" });
        Player.Frame();
        Program.Command(new[] { "send", "Board", "ReSet" });
        Near(-Vector3.forward, board.transform.forward);
        Player.Frame();
        Near(-Vector3.forward, board.transform.forward);
    }

    [Fact]
    public void Billboard_OnYKeepsOnlyItsYTurn()
    {
        Start();
        eBillborad board = Board(eBillborad.BillboradType.Y);
        Player.Run(1);
        Vector3 angles = board.transform.rotation.eulerAngles;
        Assert.Equal(0f, angles.x, 0.01f);
        Assert.Equal(0f, angles.z, 0.01f);
        // Only the y turn is kept. The horizontal part of (-3,-2,-10) is (-3,0,-10), whose heading
        // atan2(-3,-10) is 180 + 16.7 = 196.7 degrees.
        Assert.Equal(196.7f, angles.y, 0.1f);
    }

    /// <summary>
    /// Places a billboard of the given type at (3,2,0), up and to the right of the origin.
    /// </summary>
    static eBillborad Board(eBillborad.BillboradType type)
    {
        GameObject board = new GameObject("Board");
        board.transform.position = new Vector3(3, 2, 0);
        eBillborad b = board.AddComponent<eBillborad>();
        b._type = type;
        return b;
    }

    // A label on the screen centre that RayEventClick highlights, over the Model with its renderers.
    static RuntimeRenderingOperat Highlight()
    {
        RuntimeRenderingOperat rendering = Find<RuntimeRenderingOperat>("Model");
        // The fade target alpha of 0.3 is what the highlight tests expect untagged renderers to
        // reach.
        rendering.fadeInColor = new Color(1, 1, 1, 0.3f);
        GameObject part = new GameObject("Part");
        // Tag "1" matches the label's mGameObject set below. The tests expect this to keep Part
        // opaque while the rest fade.
        part.tag = "1";
        part.transform.parent = rendering.transform;
        rendering.rd.Add(part.AddComponent<MeshRenderer>());
        GameObject label = new GameObject("Label");
        // The label is two units toward the camera on the screen centre. It has a collider for tap
        // rays and an Animator whose triggers the tests read.
        label.transform.position = new Vector3(0, 0, -2);
        label.AddComponent<BoxCollider>();
        label.AddComponent<Animator>();
        UILookatMainCamera look = label.AddComponent<UILookatMainCamera>();
        look.target = Find("ARCamera").transform;
        look.mGameObject = "1";
        Find("ARCamera").AddComponent<RayEventClick>();
        Track("ImageTarget", true);
        return rendering;
    }

    // The cloud target gets its touch prefab (kept under an inactive holder) and hands it on.
    static void TouchEffect(bool multi)
    {
        eImageTarget cloud = Find<eImageTarget>("CloudTarget");
        cloud.touchPrefab = Prefab("Sparkle");
        // ObjectDestroy on the prefab lets each spawned effect be removed after the finger lifts,
        // as the first test checks.
        cloud.touchPrefab.AddComponent<ObjectDestroy>();
        cloud.isTouchMulti = multi;
        // Hands the prefab and mode to the cloud target, with nulls for the other inputs.
        cloud.InitCloudImageTarget(null, null, null, null);
    }

    static GameObject Prefab(string name)
    {
        // The holder is inactive, so the prefab is inactive in the hierarchy and does nothing
        // itself. A clone made without that parent comes out active.
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        GameObject prefab = new GameObject(name);
        prefab.transform.parent = holder.transform;
        return prefab;
    }

    static int Effects()
    {
        // Unity names each Instantiate copy with a "(Clone)" suffix, so this counts the spawned
        // effects.
        return Player.scene.Count(g => g.name == "Sparkle(Clone)");
    }

    static void Finger(float x, float y, TouchPhase phase)
    {
        Input.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
    }

    // Two moving fingers `apart` pixels apart, each moving `spread` pixels outward a frame, for a second.
    static void Pinch(float apart, float spread, float seconds = 1)
    {
        // Both fingers sit on the line y 960, mirrored about x 540. Opposite deltas spread them
        // apart, or bring them together for a negative spread.
        Touch a = new Touch { position = new Vector2(540 - apart / 2, 960), deltaPosition = new Vector2(-spread, 0), phase = TouchPhase.Moved };
        Touch b = new Touch { position = new Vector2(540 + apart / 2, 960), deltaPosition = new Vector2(spread, 0), phase = TouchPhase.Moved };
        Input.SetTouches(a, b);
        Player.Run(seconds);
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // The tolerance is a distance of 0.01. On failure the message shows both vectors.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    static void Send(string method)
    {
        // Controller mode messages go to ImageTargetManager.
        Program.Command(new[] { "send", "ImageTargetManager", method });
    }
}
