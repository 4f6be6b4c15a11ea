/*
 * Finding ImageTarget moves Model under targetAniRoot, switches CloudTarget off, shows the
 * screenshot button, fires the Menu's Out trigger, resets pos and hands rotation to the gesture
 * handler.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class TargetTests : AppTest
{
    [Fact]
    public void FoundTargetShowsItsContentIn3D()
    {
        Start();
        Find("pos").transform.localPosition = Vector3.one;
        Track("ImageTarget", true);

        Assert.Equal("targetAniRoot", Find("Model").transform.parent.name);
        Assert.False(Find<ImageTargetBehaviour>("CloudTarget").enabled);
        Assert.True(Find<ImageTargetBehaviour>("ImageTarget").enabled);
        Assert.True(Find("ScreenShotButton").activeSelf);
        Assert.Contains("Out", Find<Animator>("Menu").triggers);
        Assert.Equal(Vector3.zero, Find("pos").transform.localPosition);
        Assert.Same(Find("rotation").transform, Find<GestureDecorators>("ImageTargetManager").restP.rotateTarget);
        // The model is still hidden at 0.4 s and shown by 0.6 s.
        Player.Run(0.4f);
        Assert.False(Shown("Model"));
        Player.Run(0.2f);
        Assert.True(Shown("Model"));
    }
}
