/*
 * Checks the app's standalone behaviours: a baseball's scripted throw and return, particle and
 * effect timers, the help pager, the saved first-launch help choice, a sliding carousel, and XML
 * save and load. Static helpers build each fixture on fresh GameObjects after Start. Drag calls
 * the pager's drag handlers directly, as the EventSystem would. Each test then advances time with
 * Player.Run and checks status, positions, active state, or whether the object still exists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Start, Restart and Find come from the AppTest base.
/// </summary>
public class MiscTests : AppTest
{
    // A ball at A thrown at B 20 units ahead, entry set as in its scene.
    static Baseball Ball()
    {
        Baseball ball = new GameObject("Ball").AddComponent<Baseball>();
        ball.entry = true;
        // Gravity is off so the flight follows only the scripted path. The first test expects the
        // ball to switch it on later.
        ball.GetComponent<Rigidbody>().useGravity = false;
        ball.pointA = new GameObject("A").transform;
        ball.pointB = new GameObject("B").transform;
        // A stays at the origin and B is 20 units ahead along z.
        ball.pointB.position = new Vector3(0, 0, 20);
        return ball;
    }

    static RectTransform Rect(string name, Transform parent)
    {
        RectTransform r = new GameObject(name).AddComponent<RectTransform>();
        r.SetParent(parent);
        return r;
    }

    static UIHelpHandler Pager()
    {
        UIHelpHandler help = new GameObject("Help").AddComponent<UIHelpHandler>();
        // Pages is the root that the pager slides, and it holds two pages.
        help.root = Rect("Pages", help.transform);
        Rect("Page0", help.root);
        Rect("Page1", help.root);
        Player.Frame();
        return help;
    }

    // As the EventSystem sends a horizontal drag, then a second for the page to settle.
    static void Drag(UIHelpHandler help, float from, float to)
    {
        help.OnBeginDrag(new PointerEventData { position = new Vector2(from, 960) });
        help.OnDrag(new PointerEventData { position = new Vector2(to, 960) });
        help.OnEndDrag(new PointerEventData { position = new Vector2(to, 960) });
        Player.Run(1);
    }

    // Awake reads the saved choice, so the panel and toggle are set before the object wakes.
    static SteupShowHelp ShowHelp()
    {
        GameObject g = new GameObject("ShowHelp");
        g.SetActive(false);
        SteupShowHelp s = g.AddComponent<SteupShowHelp>();
        s.HelpPanel = new GameObject("HelpPanel");
        s.toggle = new GameObject("Toggle").AddComponent<Toggle>();
        // Activating the object wakes it with HelpPanel and toggle already set.
        g.SetActive(true);
        return s;
    }

    static UISideSliding Carousel(bool loop, UISideSliding.DirectType direct = UISideSliding.DirectType.Left)
    {
        UISideSliding slider = new GameObject("Slider").AddComponent<UISideSliding>();
        // A one-second interval, which the carousel tests step through item by item.
        slider.timeInterval = 1;
        slider.loop = loop;
        slider.ToEndDirect = direct;
        for (int i = 0; i < 3; i++)
        {
            slider.ufList.Add(Rect("Item" + i, slider.transform).gameObject.AddComponent<UIFade>());
        }
        return slider;
    }

    static float X(Component c)
    {
        // The horizontal anchored position, the value the carousel moves.
        return ((RectTransform)c.transform).anchoredPosition.x;
    }

    [Fact]
    public void BaseballFliesToBBackToAThenDrops()
    {
        Start();
        Baseball ball = Ball();
        // At the default speed the ball is still out past z 18 after two seconds, with status
        // HittingBall.
        Player.Run(2);
        Assert.Equal(BaseBallStatus.HittingBall, ball.baseballStatus);
        Assert.True(ball.transform.position.z > 18);
        // By 4.1 s it is back within one unit of A, with status Destroy.
        Player.Run(2.1f);
        Assert.Equal(BaseBallStatus.Destroy, ball.baseballStatus);
        Assert.True(ball.transform.position.magnitude <= 1);
        // Two seconds later it falls under gravity but still exists. Two more and it has been
        // destroyed.
        Player.Run(2);
        Assert.True(ball.GetComponent<Rigidbody>().useGravity);
        Assert.True(ball);
        Player.Run(2);
        Assert.False(ball);
    }

    [Fact]
    public void BaseballFlightTimeIsDistanceOverSpeedAndTheReturnArcIsMirrored()
    {
        Start();
        Baseball ball = Ball();
        // A speed of 20 over the 20 units to B makes each leg one second.
        ball.movementSpeed = 20;
        Player.Run(0.5f);
        // Halfway out, the arc bends to x between 1 and 1.5.
        Assert.InRange(ball.transform.position.x, 1, 1.5f);
        Player.Run(0.4f);
        // At 0.9 s the ball is still outbound (VotedOut). At 1.0 s it has turned back
        // (HittingBall).
        Assert.Equal(BaseBallStatus.VotedOut, ball.baseballStatus);
        Player.Run(0.1f);
        Assert.Equal(BaseBallStatus.HittingBall, ball.baseballStatus);
        // Halfway back, at 1.5 s, the arc is mirrored to x between -1.5 and -1, with z near 10,
        // midway between the points.
        Player.Run(0.5f);
        Assert.InRange(ball.transform.position.x, -1.5f, -1);
        Assert.InRange(ball.transform.position.z, 9, 11);
    }

    [Fact]
    public void ParticlesPlayStopAndPauseOnTimeAndTimersEnd()
    {
        Start();
        ParticleSystem ps = new GameObject("Fx").AddComponent<ParticleSystem>();
        ParticleCtrl ctrl = ps.gameObject.AddComponent<ParticleCtrl>();
        // One system with three timed commands: pause at 1 s, play at 2 s, stop at 3 s.
        ctrl.ppData.Add(new ParticleParameter { ps = ps, atCurrentTimeStop = 1, curStatus = ParticleParameter.CurStatus.Pasue });
        ctrl.ppData.Add(new ParticleParameter { ps = ps, atCurrentTimeStop = 2, curStatus = ParticleParameter.CurStatus.Play });
        ctrl.ppData.Add(new ParticleParameter { ps = ps, atCurrentTimeStop = 3, curStatus = ParticleParameter.CurStatus.Stop });
        WFX_AutoDestructShuriken shuriken = new GameObject("Shuriken").AddComponent<WFX_AutoDestructShuriken>();
        // The shuriken's system lasts 2 s. It is expected to be alive at 1.1 s and gone by 2.6 s.
        shuriken.GetComponent<ParticleSystem>().duration = 2;
        GameObject timed = new GameObject("Timed");
        timed.AddComponent<SM_destroyThisTimed>();
        SkinnedMeshRenderer mesh = new GameObject("Skin").AddComponent<SkinnedMeshRenderer>();
        // ObjectFade1 starting at 1 s must have disabled the skinned mesh by 1.1 s.
        mesh.gameObject.AddComponent<ObjectFade1>().startTiime = 1;

        // Times add up, so the checks fall at 1.1, 2.6, 4.9 and 5.1 s.
        Player.Run(1.1f);
        Assert.True(ps.paused);
        Assert.False(mesh.enabled);
        Assert.True(shuriken);
        Player.Run(1.5f);
        Assert.True(ps.playing && !ps.paused);
        Assert.False(shuriken);
        Player.Run(2.3f);
        Assert.False(ps.playing);
        // The timed object still stands at 4.9 s and is destroyed by 5.1 s.
        Assert.True(timed);
        Player.Run(0.2f);
        Assert.False(timed);
    }

    [Fact]
    public void OnlyDeactivateDeactivatesADeadEffectInsteadOfDestroyingIt()
    {
        Start();
        WFX_AutoDestructShuriken shuriken = new GameObject("Shuriken").AddComponent<WFX_AutoDestructShuriken>();
        // With OnlyDeactivate the effect is switched off between 4.9 and 5.6 s, and the component
        // still exists afterwards.
        shuriken.OnlyDeactivate = true;
        Player.Run(4.9f);
        Assert.True(shuriken.gameObject.activeSelf);
        Player.Run(0.7f);
        Assert.False(shuriken.gameObject.activeSelf);
        Assert.True(shuriken);
    }

    [Fact]
    public void PagesSnapHelpShowsOnFirstLaunchItemsSlideInTurn()
    {
        Start();
        UIHelpHandler help = Pager();
        // A 600 px drag to the left moves to the second page, with root x at -1440.
        Drag(help, 900, 300);
        Assert.Equal(-1440, help.root.anchoredPosition.x);

        // With no choice saved in this run, the help panel shows and the toggle is on.
        SteupShowHelp show = ShowHelp();
        Assert.True(show.HelpPanel.activeSelf);
        Assert.True(show.toggle.isOn);

        UISideSliding slider = Carousel(false);
        UISideSliding top = Carousel(false, UISideSliding.DirectType.Top);
        // Items wait at x 512 and slide in one at a time. At 1.1 s item 1 is on its way; at 2.0 s
        // it has reached about 0 while item 2 still waits.
        Player.Run(1.1f);
        Assert.Equal(512, X(slider.ufList[0]));
        Assert.InRange(X(slider.ufList[1]), 1, 500);
        Player.Run(0.9f);
        Assert.InRange(X(slider.ufList[1]), 0, 5);
        Assert.Equal(512, X(slider.ufList[2]));
        // The Top carousel moves its item along y instead, ending just below 0.
        Assert.InRange(((RectTransform)top.ufList[1].transform).anchoredPosition.y, -5, 0);
    }

    [Fact]
    public void AShortDragSpringsBackAndOnePastTheLastPageClosesThePager()
    {
        Start();
        UIHelpHandler help = Pager();
        // A 140 px drag springs back to the first page.
        Drag(help, 540, 400);
        Assert.Equal(0, help.root.anchoredPosition.x);
        Drag(help, 900, 300);
        // On the last page a short drag stays put. A long drag past it deactivates the pager
        // instead of moving on.
        Drag(help, 540, 400);
        Assert.Equal(-1440, help.root.anchoredPosition.x);
        Assert.True(help.gameObject.activeSelf);
        Drag(help, 900, 300);
        Assert.False(help.gameObject.activeSelf);
    }

    [Fact]
    public void TheHelpChoiceIsKeptOverARestart()
    {
        Start();
        ShowHelp();
        // SetToggle with "False" stores the choice. After Restart, the new object reads it when it
        // wakes, so the panel stays hidden and the toggle is off.
        Program.Command(new[] { "send", "ShowHelp", "SetToggle", "False" });
        Restart();
        SteupShowHelp show = ShowHelp();
        Assert.False(show.HelpPanel.activeSelf);
        Assert.False(show.toggle.isOn);
        // Turning the choice back on shows the panel after the next restart.
        Program.Command(new[] { "send", "ShowHelp", "SetToggle", "True" });
        Restart();
        Assert.True(ShowHelp().HelpPanel.activeSelf);
    }

    [Fact]
    public void TheCarouselWithoutLoopDrainsAndStopsWithLoopGoesOn()
    {
        Start();
        UISideSliding once = Carousel(false);
        UISideSliding loop = Carousel(true);
        // After 3.5 s the non-looping carousel has emptied its queue and parked all three items at
        // 512. The looping one still holds three and is sliding item 0 in.
        Player.Run(3.5f);
        Assert.Empty(once.uiQueue);
        Assert.All(once.ufList, f => Assert.Equal(512, X(f)));
        Assert.Equal(3, loop.uiQueue.Count);
        Assert.InRange(X(loop.ufList[0]), 0, 500);
        // A second later the non-looping one is still parked, while the looping one has moved on
        // to item 1.
        Player.Run(1);
        Assert.All(once.ufList, f => Assert.Equal(512, X(f)));
        Assert.InRange(X(loop.ufList[1]), 0, 500);
    }

    [Fact]
    public void XmlSavesAnObjectAndReadsItBack()
    {
        Start();
        xml x = Find<xml>("ImageTargetManager");
        string path = Path.Combine(Application.persistentDataPath, "t.xml");
        List<string> names = new List<string> { "ImageTarget", "CloudTarget" };
        // After a save, both readers, from the path and from the file text, must give back an
        // equal list.
        x.Save(path, names, typeof(List<string>));
        Assert.Equal(names, x.Load(path, typeof(List<string>)));
        Assert.Equal(names, x.LoadAsset(File.ReadAllText(path), typeof(List<string>)));
    }

    [Fact]
    public void EmptyXmlTextGivesNull()
    {
        Start();
        xml x = Find<xml>("ImageTargetManager");
        string path = Path.Combine(Application.persistentDataPath, "empty.xml");
        // An empty file and an empty string both give null rather than an exception.
        File.WriteAllText(path, "");
        Assert.Null(x.Load(path, typeof(List<string>)));
        Assert.Null(x.LoadAsset("", typeof(List<string>)));
    }
}
