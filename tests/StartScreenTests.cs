/*
 * Drives the start screen, the localization component, the downloaded banner and interstitial ads
 * with their parental gate, and the analytics test buttons through the test host. Canvas builds
 * the ad canvas while it is inactive, points its downloader at a list file under the stubs folder,
 * and wires the banners, gate and interstitial before switching it on. StartScene adds the start
 * script around that canvas and records every scene load in loads. Until spins zero-length frames
 * so a download can finish, and NextBanner and Answer build on it and on the gate question.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartScreenTests : SceneTest
{
    const string First = "https://example.com/apps/first?id=1", Second = "https://example.com/apps/second?id=2",
        Third = "https://example.com/apps/third?id=3";
    /// <summary>
    /// Fallback banner sprite. The missing-list test checks by reference that the banner shows
    /// exactly this instance.
    /// </summary>
    readonly Sprite defaultImg = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
    GameObject canvas;
    GoogleAnalyticsV4 ga;
    BannerAdsScript ads;
    ButtonIconScript icon;
    Image bottom, top;
    /// <summary>
    /// Scene indices handed to Host.BuildScene. StartScene hooks the list's Add in, and the start
    /// tests expect exactly one load, of index 0.
    /// </summary>
    readonly List<int> loads = new List<int>();

    /// <summary>
    /// Puts each component on a child object: banners sit beneath their bars and the gate's fields
    /// beneath the gate. The banner test reads a bar through bottom.transform.parent.
    /// </summary>
    static T Child<T>(string name, GameObject parent) where T : Component
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent.transform);
        return o.AddComponent<T>();
    }

    /// <summary>
    /// Creates an object that is already inactive, so the start tests can see the panels that the
    /// start script switches on.
    /// </summary>
    static GameObject Off(string name)
    {
        var o = Obj(name);
        o.SetActive(false);
        return o;
    }

    // Zero-length frames while a download runs on its task, so no timed invoke comes between.
    static void Until(Func<bool> done)
    {
        // Runs at most 200 rounds of 5 ms, about one second plus frame time. When done never turns
        // true the loop just ends, and the hidden-banner check relies on that to see an unchanged
        // sprite.
        for (int i = 0; i < 200 && !done(); i++)
        {
            Thread.Sleep(5);
            Host.Frame(0);
        }
    }

    /// <summary>
    /// Wires the ad canvas while it is inactive and activates it only at the end, so its
    /// components' Awake and OnEnable run once every field is set. The list argument names the file
    /// under stubs/ads; the missing one drives the default-image path.
    /// </summary>
    void Canvas(string list = "ads.xml")
    {
        ga = Add<GoogleAnalyticsV4>("GAv4");
        canvas = Off("XmlCanvas");
        var xml = canvas.AddComponent<XmlDownloaderUnityScript>();
        icon = canvas.AddComponent<ButtonIconScript>();
        ads = canvas.AddComponent<BannerAdsScript>();
        // Climbs from the test output directory through its parents to the first one that holds a
        // stubs folder.
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(root.FullName, "stubs")))
            root = root.Parent;
        Host.Set(xml, "xmlUrl", "file://" + Path.Combine(root.FullName, "stubs", "ads", list));
        // The banners are children of bars because the tests check each bar's active state and its
        // alpha of 0.6.
        Host.Set(ads, "bottomBanner", bottom = Child<Image>("BottomBanner", Child<Image>("BottomBar", canvas).gameObject));
        Host.Set(ads, "topBanner", top = Child<Image>("TopBanner", Child<Image>("TopBar", canvas).gameObject));
        Host.Set(ads, "defaultBannerImg", defaultImg);
        ads.Analytics_appname = "App";
        // With the bottom type, the banner test expects the bottom bar to be shown and the top bar
        // hidden.
        ads.bannerType = BannerAdsScript.BannerType.Bottom;
        ads.ParentalGate = Child<Image>("ParentalGate", canvas).gameObject;
        ads.parental_inputtext = Child<InputField>("InputField", ads.ParentalGate);
        ads.parental_questtext = Child<Text>("Question", ads.ParentalGate);
        // The gate and the interstitial start hidden, so a click or a finished download is what
        // shows them.
        ads.ParentalGate.SetActive(false);
        icon.InterstitialPanel = Child<Image>("Interstitial", canvas).gameObject;
        icon.InterstitialImage = Child<Image>("Image", icon.InterstitialPanel);
        icon.InterstitialPanel.SetActive(false);
        canvas.SetActive(true);
    }

    /// <summary>
    /// Builds the start scene on top of Canvas. Music and the space animation are started here so
    /// the first test can see that starting the script stops them. The panels begin inactive for
    /// Playbtn_Clicked to reveal.
    /// </summary>
    StartScript StartScene()
    {
        Canvas();
        var s = Add<StartScript>("StartScript");
        Host.BuildScene = loads.Add;
        s.camerafollow = MainCamera().gameObject.AddComponent<MouseRotating>();
        // Disabled so the test can see the play sequence enable the orbit camera at its end.
        s.camerafollow.enabled = false;
        s.Audio = Add<AudioSource>("Music").gameObject;
        Music(s).Play();
        s.SpaceAnim = Add<Animation>("Space");
        s.SpaceAnim.Play();
        s.HornSound = Add<AudioSource>("Horn");
        s.startAsteroid = Obj("Asteroid");
        s.Logo = Obj("Logo");
        s.LocalLogo = Obj("LocalLogo");
        s.playbtn = Obj("PlayBtn");
        s.XmlCanvas = canvas;
        s.MainPanel = Off("MainPanel");
        s.LeverGUI = Off("LeverGUI");
        s.exitPanel = Off("ExitPanel");
        s.backbtn = Off("BackBtn");
        return s;
    }

    static AudioSource Music(StartScript s) => s.Audio.GetComponent<AudioSource>();

    [Fact]
    public void StartScriptTurnsTheCameraIntoTheSceneOnPlay()
    {
        var s = StartScene();
        // One frame runs the script's start, which the next assert shows stops the space animation
        // and the music.
        Host.Frame();
        Assert.False(s.SpaceAnim.isPlaying || Music(s).isPlaying);
        // Before play, Back opens the exit panel instead of loading a scene; after play the same
        // call loads index 0.
        s.Back();
        Assert.True(s.exitPanel.activeSelf);
        s.CancelExit();
        Assert.False(s.exitPanel.activeSelf);
        s.Exit();
        Assert.True(Host.QuitAsked);
        // PausePlayTemp toggles the time scale between 0 and 1.
        s.PausePlayTemp();
        Assert.Equal(0, Time.timeScale);
        s.PausePlayTemp();
        Assert.Equal(1, Time.timeScale);
        s.Horn();
        Assert.True(s.HornSound.isPlaying);

        // With rotspeeed 90 the camera is 90 degrees from its start after one second. After 2.1
        // seconds in all it has settled at Euler(-70, 180, 0), and only then do the panels, lever
        // GUI, orbit camera, animation and music come on.
        s.rotspeeed = 90;
        s.Playbtn_Clicked();
        Assert.False(canvas.activeSelf || s.playbtn.activeSelf || s.LocalLogo.activeSelf);
        Assert.True(s.backbtn.activeSelf);
        Assert.Equal(200, Camera.main.farClipPlane);
        Host.Run(1);
        Near(90, Quaternion.Angle(Quaternion.identity, Camera.main.transform.rotation), 0.5f);
        Assert.False(s.MainPanel.activeSelf);
        Host.Run(1.1f);
        Near(0, Quaternion.Angle(Quaternion.Euler(-70, 180, 0), Camera.main.transform.rotation), 0.1f);
        Assert.True(s.MainPanel.activeSelf && s.LeverGUI.activeSelf && s.camerafollow.enabled && s.SpaceAnim.isPlaying && Music(s).isPlaying);
        Assert.False(s.startAsteroid.activeSelf || s.Logo.activeSelf);
        s.Back();
        Host.Frame();
        Assert.Equal(new[] { 0 }, loads);
    }

    [Fact]
    public void EscapeClosesAShowingInterstitialOpensTheExitPanelAndAfterPlayLoadsLevelZero()
    {
        var s = StartScene();
        // Waits for the downloaded list to show the interstitial. The first Escape only closes it
        // and clears the static showing flag, the second opens the exit panel, and after play
        // Escape loads scene 0.
        Until(() => icon.InterstitialPanel.activeSelf);
        Host.Key(KeyCode.Escape);
        Assert.False(icon.InterstitialPanel.activeSelf || ButtonIconScript.interstitialAdsShowing || s.exitPanel.activeSelf);
        Host.Key(KeyCode.Escape);
        Assert.True(s.exitPanel.activeSelf);
        s.CancelExit();
        s.Playbtn_Clicked();
        Host.Key(KeyCode.Escape);
        Assert.Equal(new[] { 0 }, loads);
    }

    [Fact]
    public void LangLocalizationLocalizesOnlyALanguageWithAnArray()
    {
        var texts = new[] { "Train spatial", "Quitter ?", "Oui", "Non" };
        // Builds a localization object whose logos, play button and texts start inactive or
        // disabled, with only the French array filled. The local argument picks which logo starts
        // active.
        LangLocalization Lang(bool local)
        {
            var l = Add<LangLocalization>("Lang");
            l.MainLogo = Obj("MainLogo");
            l.LocalLogo = Add<Text>("LocalLogo").gameObject;
            l.PlayBtn = Add<Animator>("PlayBtn").gameObject;
            l.Exittxt = Add<Text>("ExitText").gameObject;
            l.yesbtntxt = Add<Text>("YesText").gameObject;
            l.nobtntxt = Add<Text>("NoText").gameObject;
            l.French = texts;
            l.MainLogo.SetActive(!local);
            l.LocalLogo.SetActive(local);
            l.PlayBtn.GetComponent<Animator>().enabled = false;
            l.PlayBtn.SetActive(false);
            return l;
        }
        string Text(GameObject o) => o.GetComponent<Text>().text;

        Host.Language = SystemLanguage.French;
        var fr = Lang(false);
        Host.Frame();
        Assert.True(fr.LocalLogo.activeSelf && !fr.MainLogo.activeSelf && fr.PlayBtn.activeSelf && fr.PlayBtn.GetComponent<Animator>().enabled);
        Assert.Equal(texts, new[] { fr.LocalLogo, fr.Exittxt, fr.yesbtntxt, fr.nobtntxt }.Select(Text));

        Host.Language = SystemLanguage.ChineseSimplified;
        var zh = Lang(false);
        // The Chinese array is assigned after creation but before the frame and is still used, so
        // the component reads its arrays no earlier than that frame.
        zh.Chinese = texts;
        Host.Frame();
        Assert.Equal(texts, new[] { zh.LocalLogo, zh.Exittxt, zh.yesbtntxt, zh.nobtntxt }.Select(Text));

        // English has no array, so the main logo stays, the local logo and play button are hidden,
        // and the exit text keeps its null.
        Host.Language = SystemLanguage.English;
        var en = Lang(true);
        Host.Frame();
        Assert.True(en.MainLogo.activeSelf);
        Assert.False(en.LocalLogo.activeSelf || en.PlayBtn.activeSelf);
        Assert.Null(Text(en.Exittxt));
    }

    /// <summary>
    /// Checks one Android click on the banner being shown. The link gets a referrer with app name
    /// App and with the entry name, spaces removed, as content and campaign; for example, First App
    /// becomes FirstApp. The last Flurry event and the last two analytics hits name the entry.
    /// </summary>
    void ClickOnAndroid(string link, string name)
    {
        ads.BannerAdsClicked();
        string text = name.Replace(" ", "");
        Assert.Equal(link + "&referrer=utm_source%3DApp%26utm_medium%3DSmallBannerAds%26utm_content%3D" + text + "%26utm_campaign%3D" + text, Host.LastOpenedUrl);
        Assert.Equal("event More Apps Small Banner Clicked - " + name, FlurryAnalytics.Instance().Events.Last());
        Assert.EndsWith("campaignName=" + name, ga.Hits[ga.Hits.Count - 2]);
        Assert.EndsWith("Clicked - " + name, ga.Hits.Last());
    }

    /// <summary>
    /// Waits for the bottom sprite to differ from shown and returns whatever it holds then, which
    /// is still shown if Until gives up.
    /// </summary>
    Sprite NextBanner(Sprite shown)
    {
        Until(() => bottom.sprite != shown);
        return bottom.sprite;
    }

    [Fact]
    public void BannerShowsTheNextListBannerEveryTenSecondsUntilHidden()
    {
        // On Android a banner click opens the link straight away; the parental gate test, without
        // Android, gets the gate first.
        Host.Platform = RuntimePlatform.Android;
        Canvas();
        var shown = NextBanner(null);
        Assert.True(bottom.transform.parent.gameObject.activeSelf && !top.transform.parent.gameObject.activeSelf);
        Assert.Equal(0.6f, bottom.transform.parent.GetComponent<Image>().color.a);
        ClickOnAndroid(First, "First App");
        // 0.2 seconds after the first banner the second list entry is up, and 10 seconds later the
        // list has wrapped back to the first. After HideBannerAds, another 10 seconds bring no
        // change.
        Host.Run(0.2f);
        shown = NextBanner(shown);
        ClickOnAndroid(Second, "Second App");
        Host.Run(10);
        shown = NextBanner(shown);
        ClickOnAndroid(First, "First App");
        ads.HideBannerAds();
        Host.Run(10);
        Assert.Same(shown, NextBanner(shown));
    }

    [Fact]
    public void WithoutTheListTheBannerShowsTheDefaultImage()
    {
        Host.Platform = RuntimePlatform.Android;
        Canvas("missing.xml");
        // With no list file, the default sprite is shown and a click falls back to a fixed store
        // link with a referrer.
        Assert.Same(defaultImg, NextBanner(null));
        Assert.Equal(0.6f, bottom.transform.parent.GetComponent<Image>().color.a);
        ads.BannerAdsClicked();
        Assert.StartsWith("https://play.google.com/store/apps/details?id=com.example.sampleapp&hl=en&referrer=", Host.LastOpenedUrl);
        Assert.False(icon.InterstitialPanel.activeSelf);
    }

    /// <summary>
    /// Reads the gate question's first and third space-separated words as numbers to add. Offset 0
    /// types their sum and offset 1 a wrong one; for example, a question 3 + 4 gives 7 or 8. typed
    /// replaces the computed answer.
    /// </summary>
    void Answer(int offset, string typed = null)
    {
        string[] q = ads.parental_questtext.text.Split(' ');
        ads.parental_inputtext.text = typed ?? (int.Parse(q[0]) + int.Parse(q[2]) + offset).ToString();
        ads.parental_Submit();
    }

    [Fact]
    public void ParentalGateOpensTheClickedAdOnlyForTheRightAnswer()
    {
        Canvas();
        // Waits for both the banner and the interstitial, so both clicks below have an ad to open.
        Until(() => bottom.sprite != null && icon.InterstitialPanel.activeSelf);
        ads.BannerAdsClicked();
        Assert.True(ads.ParentalGate.activeSelf);
        // A typed 5 is left in the field as it is. A wrong sum clears the field and keeps the gate
        // open with nothing opened.
        Answer(0, "5");
        Assert.Equal("5", ads.parental_inputtext.text);
        Answer(1);
        Assert.Equal("", ads.parental_inputtext.text);
        Assert.True(ads.ParentalGate.activeSelf && Host.LastOpenedUrl == null);
        // The right sum opens the first entry with the ct and mt parameters and hides the gate.
        Answer(0);
        Assert.Equal(First + "&ct=SmallBannerAds-App&mt=8", Host.LastOpenedUrl);
        Assert.False(ads.ParentalGate.activeSelf);

        // Off Android, clicking the interstitial also goes through the gate, and the right answer
        // then opens the third entry.
        icon.InterstialAdClickedOrClosed(true);
        Assert.False(icon.InterstitialPanel.activeSelf);
        Answer(0);
        Assert.Equal(Third, Host.LastOpenedUrl);
        Assert.False(ads.ParentalGate.activeSelf);

        ads.BannerAdsClicked();
        ads.parental_goback();
        Assert.False(ads.ParentalGate.activeSelf);
    }

    [Fact]
    public void InterstitialShowsWithTheListAndOnAndroidAClickOpensItsLink()
    {
        Host.Platform = RuntimePlatform.Android;
        Canvas();
        Until(() => icon.InterstitialPanel.activeSelf);
        // The interstitial texture that arrives from the stub list is 480 pixels wide.
        Assert.Equal(480, icon.InterstitialImage.sprite.texture.width);
        // On Android the click opens the third entry directly and clears the static showing flag.
        icon.InterstialAdClickedOrClosed(true);
        Assert.Equal(Third, Host.LastOpenedUrl);
        Assert.False(icon.InterstitialPanel.activeSelf || ButtonIconScript.interstitialAdsShowing);
    }

    [Fact]
    public void FlurryAnalyticsTestButtonsMakeTheirCallsAndEscapeQuits()
    {
        // Events are counted from here, so entries already in the shared Flurry instance are
        // skipped.
        Add<FlurryAnalyticsTest>("FlurryTest");
        var events = FlurryAnalytics.Instance().Events;
        int before = events.Count;
        // Button centres; GUI y runs down from the top.
        foreach (var (x, y) in new[] { (183, 130), (540, 130), (897, 130), (183, 230), (540, 230), (897, 230) })
        {
            // Screen y is 1920 minus the GUI y; for example, (183, 130) is pressed at (183, 1790).
            Host.Press(x, 1920 - y);
            Host.Release();
        }
        // The six buttons log a plain event, one with three params, a timed start, a timed start
        // with params, its end, and an end with params for an event never opened. Each name
        // carries the platform suffix.
        const string p = " {key0=val0, key1=val1, key2=val2}";
        Assert.Equal(new[]
        {
            "event TEST_EVENT_NO_PARAMS_LinuxPlayer", "event TEST_EVENT_WITH_PARAMS_LinuxPlayer" + p,
            "timed TEST_EVENT_TIMED_LinuxPlayer", "timed TEST_EVENT_TIMED_LinuxPlayer" + p, "end TEST_EVENT_TIMED_LinuxPlayer",
            "end (not open) TEST_EVENT_TIMED_WITH_PARAMS_LinuxPlayer {end_key0=end_val0, end_key1=end_val1, end_key2=end_val2}"
        }, events.Skip(before));
        // Escape on its own asks the host to quit.
        Host.Key(KeyCode.Escape);
        Assert.True(Host.QuitAsked);
    }
}
