/*
 * Drives the example app end to end for favourites, screenshots and the UI buttons. Each test
 * starts the scene on a fresh device folder, then issues commands through Send, changes tracking
 * and advances time with Player.Run or Player.Frame. It then checks scene objects, files in the
 * device folder and what was logged. Send hands its words to Program.Command after "send"; the
 * tests pass an object name, a method name and sometimes one argument.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class FavoriteTests : AppTest
{
    static void Send(params string[] words)
    {
        Program.Command(new[] { "send" }.Concat(words).ToArray());
    }

    // A thumbnail as a PNG file the target's targetTexture points at.
    static string Thumbnail()
    {
        // The PNG goes in the server folder, outside the device folder, and the file URL becomes
        // the target's thumbnail source; its 2x2 content does not matter.
        string file = Path.Combine(Player.Folder("server"), "ImageTarget.png");
        File.WriteAllBytes(file, new Texture2D(2, 2, TextureFormat.RGB24, false).EncodeToPNG());
        Find<eImageTarget>("ImageTarget").targetTexture = "file://" + file;
        return file;
    }

    static Texture ItemImage()
    {
        return Find("FavoriteList").transform.GetChild(0).GetComponent<RawImage>().texture;
    }

    static string Favorites()
    {
        return File.ReadAllText(Path.Combine(Application.persistentDataPath, "Favorite/Favorite.xml"));
    }

    [Fact]
    public void FavouriteIsSavedListedOpenedAndClosedBackToTheList()
    {
        Start();
        Thumbnail();
        Track("ImageTarget", true);
        Send("ImageTargetManager", "OnClick_AddFavoriteItem");
        Send("ImageTargetManager", "OnClick_CloseCurrentTarget");
        Send("AppManager", "OnFavoriteList");
        Player.Run(0.1f);

        Assert.Contains("ImageTarget", Favorites());
        Assert.Equal(1, Find<eFavoriteManager>("ImageTargetManager").GetFavoriteNum());
        Assert.True(Find("FavoriteList").activeSelf);
        Assert.NotNull(ItemImage());
        Send("ImageTargetManager", "OnOpenFavoriteItem", "ImageTarget");
        Assert.False(Find("FavoriteList").activeSelf);
        Player.Run(2);
        Assert.Equal(Find("VerticalAnchor").transform.position, Find("root").transform.position);
        Assert.True(Find("CloseScanner").activeSelf);
        Assert.True(Shown("Model"));
        Send("ImageTargetManager", "OnClick_CloseCurrentTarget");
        Assert.True(Find("FavoriteList").activeSelf);
        Assert.False(Shown("Model"));
    }

    [Fact]
    public void FavouritesSurviveARestartWithTheirThumbnailFromTheCache()
    {
        Start();
        string source = Thumbnail();
        Track("ImageTarget", true);
        Send("ImageTargetManager", "OnClick_AddFavoriteItem");
        Player.Run(0.1f);
        // With the source PNG gone, a thumbnail shown after the restart can only come from a copy
        // the app kept itself.
        File.Delete(source);
        Restart();

        Assert.Equal(1, Find<eFavoriteManager>("ImageTargetManager").GetFavoriteNum());
        Assert.Equal("ImageTarget", Find("FavoriteList").transform.GetChild(0).name);
        Assert.NotNull(ItemImage());
    }

    [Fact]
    public void AddingTheSameTargetTwiceKeepsOne()
    {
        Start();
        Track("ImageTarget", true);
        Send("ImageTargetManager", "OnClick_AddFavoriteItem");
        Send("ImageTargetManager", "OnClick_AddFavoriteItem");

        Assert.Equal(1, Find<eFavoriteManager>("ImageTargetManager").GetFavoriteNum());
        Assert.Equal(1, Find("FavoriteList").transform.childCount);
        // Counts occurrences of the name: text holding it once splits into two pieces, Skip(1)
        // leaves one and Single passes, while a second entry would leave two.
        Assert.Single(Favorites().Split("ImageTarget").Skip(1));
    }

    static string[] Shots()
    {
        // Screenshots land here on the default platform; the iOS test looks in persistentDataPath
        // instead.
        return Directory.GetFiles(Path.Combine(Player.device, "sdcard/DCIM/IxvaLin"));
    }

    [Fact]
    public void ScreenshotHidesTheUiForTwoFramesAndSavesAPngInDcim()
    {
        Start();
        Send("ScreenShot", "OnScreenShot");
        // After the first frame the Canvas is hidden and no file exists yet; the second frame,
        // whose output is captured, writes the PNG and shows the Canvas again.
        Player.Frame();
        Assert.False(Find("Canvas").activeSelf);
        Assert.Empty(Shots());
        string log = Logged(Player.Frame);

        Assert.True(Find("Canvas").activeSelf);
        string shot = Assert.Single(Shots());
        // 137, 80, 78, 71 are the first four bytes of the PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot).Take(4));
        Assert.Contains("RefreshAlbum " + shot, log);
        Assert.True(Find("ScreenShotTip").activeSelf);
    }

    [Fact]
    public void OnIosTheShotGoesToPersistentDataPathThenIntoThePhotoAlbum()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start();
        Send("ScreenShot", "OnScreenShot");
        Player.Run(0.1f);

        string shot = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png"));
        Assert.True(File.Exists(Path.Combine(Player.device, "PhotosAlbum", Path.GetFileName(shot))));
        Assert.False(File.Exists(Path.Combine(Application.dataPath, "test.png")));
    }

    [Fact]
    public void ShareModeSavesNothingUntilSaveImageOnDisk()
    {
        Start();
        // In share mode the shot is only previewed; SaveImageOnDisk then writes it and shows the
        // tip.
        Find<AppScreenShot>("ScreenShot").bCanShare = true;
        Send("ScreenShot", "OnScreenShot");
        Player.Run(0.1f);

        Assert.True(Find("ScreenShotPreview").activeSelf);
        Assert.NotNull(Find<RawImage>("ScreenShotPreview").texture);
        Assert.Empty(Shots());
        Assert.False(Find("ScreenShotTip").activeSelf);
        Send("ScreenShot", "SaveImageOnDisk");
        Assert.Single(Shots());
        Assert.True(Find("ScreenShotTip").activeSelf);
    }

    [Fact]
    public void TheShotIsNamedWithoutSlashOrColonAndItsTipHidesAfterTwoSeconds()
    {
        // Invariant culture formats times with ':' and dates with '/', so the name check shows
        // those characters are not kept.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Start();
        Send("ScreenShot", "OnScreenShot");
        // Running 1.9 and then 0.2 more seconds brackets the tip's two-second lifetime.
        Player.Run(1.9f);

        string name = Path.GetFileName(Assert.Single(Shots()));
        Assert.StartsWith("IxvaLin_ScreenShot_", name);
        Assert.DoesNotContain(":", name);
        Assert.True(Find("ScreenShotTip").activeSelf);
        Player.Run(0.2f);
        Assert.False(Find("ScreenShotTip").activeSelf);
    }

    [Fact]
    public void UiButtonsShowHideAndPlay()
    {
        Start();
        UIManager ui = Find<UIManager>("UIManager");
        // The scene lacks these, so the test adds a TestUI pointed at the screenshot button, an
        // Animator to record its state, and a button with a MeshRenderer under uiRoot for
        // eButtonManager; one frame runs before any command.
        TestUI test = Find("UIManager").AddComponent<TestUI>();
        test.screenShotButton = Find("ScreenShotButton");
        Animator shotAnim = test.screenShotButton.AddComponent<Animator>();
        RuntimeRenderingOperat look = Find<RuntimeRenderingOperat>("Model");
        GameObject button = new GameObject("Button");
        button.transform.parent = Find("uiRoot").transform;
        button.AddComponent<eButtonAnimation>();
        MeshRenderer face = button.AddComponent<MeshRenderer>();
        Find("uiRoot").AddComponent<eButtonManager>();
        Player.Frame();
        Track("ImageTarget", true);

        Send("UIManager", "OnOpenFavorite", "true");
        Assert.True(Find("FavoriteTarget").activeSelf);
        Send("UIManager", "ScreenShotBtn", "false");
        Assert.False(Find("ScreenShotButton").activeSelf);
        ui.PlayAnim(ui.menu, "In");
        Assert.Contains("In", ui.menu.triggers);
        Send("UIManager", "QRCodeView");
        Assert.Contains("Out", ui.qrcode.triggers);
        Send("UIManager", "OpenScreenShotButton");
        Assert.True(Find("ScreenShotButton").activeSelf);
        Assert.Equal("ScreenShot_IN", shotAnim.state);
        Send("UIManager", "CloseScreenShotButton");
        Assert.Equal("ScreenShot_OUT", shotAnim.state);

        Send("AppManager", "HideUI");
        Assert.False(look.ui.activeSelf);
        Send("AppManager", "ShowUI");
        Assert.True(look.ui.activeSelf);
        Assert.Contains("OpenURL http://example.com", Logged(() => Send("AppManager", "OpenURL", "http://example.com")));
        Send("AppManager", "SetFocus");
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode);
        // A second after OnMenu the added button's renderer is on; a second after OnRestart it is
        // off.
        Send("AppManager", "OnMenu");
        Player.Run(1);
        Assert.True(face.enabled);
        Send("AppManager", "OnRestart");
        Player.Run(1);
        Assert.False(face.enabled);
    }
}
