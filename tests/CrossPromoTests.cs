using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The cross-promotion on the splash, the exit dialog, the cross-promotion interstitial,
/// the promoted apps' links and the start button, with the server stand-in's promotion2.txt.
public class CrossPromoTests
{
    static string Active => SceneManager.GetActiveScene().name;

    /// The splash a second time, after the cross-promotion interstitial: its icons have their images.
    static void BackOnTheSplash()
    {
        Play.Start(5);
        Engine.Press(KeyCode.Escape);
        Engine.Run(5);
        Play.Printed();
    }

    /// Serves another promotion2.txt for the run.
    static void Serving(string promotion, Action run)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "files", "promotion2.txt"), served = File.ReadAllText(file);
        File.WriteAllText(file, promotion);
        try { run(); }
        finally { File.WriteAllText(file, served); }
    }

    [Fact]
    public void SplashTakesThePackagesOwnBlockAndHandsOnTheAdLists()
    {
        Play.Start(2);
        Assert.Equal("InterstitialScene", Active);
        Assert.True(GlobalStateData.Instance.interstitialShown);
        Assert.Equal((true, false, true), (AdController.AdmobFirstInsterstitial, AdController.AdmobFirstBanner, AdController.AdsPreloaded));
        string[] inters = { "admob", "facebook" }, banners = { "facebook", "admob" };
        Assert.Equal(inters, GlobalStateData.Instance.inters_str);
        Assert.Equal(banners, GlobalStateData.Instance.banners_str);
        Assert.Equal(inters, AdsManager.Instance.inters_str);
        Assert.Equal(banners, AdsManager.Instance.banners_str);
        Assert.Equal((2, "facebook", 2, "admob"), (PlayerPrefs.GetInt("interstitial_Length"), PlayerPrefs.GetString("interstitial_1"), PlayerPrefs.GetInt("banner_Length"), PlayerPrefs.GetString("banner_1")));
        Engine.Frame();
        Assert.True(AdController.InterstitialLoaded);
        Assert.DoesNotContain("banner shown", Play.Printed());
    }

    [Fact]
    public void SplashAgainShowsTheIconsAsksForABannerAndSignsIn()
    {
        BackOnTheSplash();
        Engine.Load("SplashScene");
        Engine.Run(3);
        Assert.Equal("SplashScene", Active);
        Assert.Contains("[Audience Network] banner shown at the bottom", Play.Output.ToString());
        Assert.Contains("[Play Games] sign-in", Play.Printed());
        foreach (var (icon, app) in new[] { ("Icon1", "puzzle"), ("Icon3", "quiz"), ("ExitIcon2", "racing") })
        {
            var o = Engine.Objects.Find(icon);
            Assert.Equal(app + "_icon.png", (o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<UnityEngine.UI.Image>().sprite).name);
            Assert.Equal("market://details?id=com.example." + app, o.GetComponent<WebLauncher>().URL);
        }
    }

    [Fact]
    public void TappingAPromotedIconOpensItsMarketPage()
    {
        BackOnTheSplash();
        GameObject.Find("Icon2").SendMessage("OnMouseDown");
        Assert.Equal("[Application] open market://details?id=com.example.racing\n", Play.Printed());
    }

    [Fact]
    public void EscapeOnTheSplashOpensTheExitDialogNoClosesItYesQuits()
    {
        BackOnTheSplash();
        var cross = Play.Find<LoadCrossadSystem>("CrossPromo");
        Engine.Press(KeyCode.Escape);
        Engine.Run(2);
        Assert.Equal((true, false), ((bool)GameObject.Find("ExitDialogWithIcons"), (bool)GameObject.Find("StartButton")));
        Assert.Equal("SplashScene", Active);
        cross.exitButtonClickedNo();
        Assert.Equal((false, true), ((bool)GameObject.Find("ExitDialogWithIcons"), (bool)GameObject.Find("StartButton")));
        Assert.False(Engine.quit);
        cross.exitButtonClickedYes();
        Assert.True(Engine.quit);
        Assert.Contains("[Application] quit", Play.Printed());
    }

    [Fact]
    public void CrossPromoInterstitialLinksThePackagesAppAndEscapeGoesOn()
    {
        Play.Start(5);
        var ad = GameObject.Find("CrossPromoInterstitial");
        Assert.Equal("collection_inter.jpg", ad.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("market://details?id=com.example.puzzle", ad.GetComponent<WebLauncher>().URL);
        Play.Printed();
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("SplashScene", Active);
        Engine.Run(2);
        Assert.Contains("[Play Games] sign-in", Play.Output.ToString());
        Assert.Contains("[Audience Network] banner shown at the bottom", Play.Printed());
    }

    [Fact]
    public void StartButtonAsksForABannerByTheAdOrderSignsInAndLoadsItsScene()
    {
        BackOnTheSplash();
        GameObject.Find("StartButton").SendMessage("OnMouseDown");
        Engine.Frame();
        Assert.Equal("GameScene", Active);
        Assert.Contains("[Play Games] sign-in", Play.Output.ToString());
        Assert.Contains("[Audience Network] banner shown at the bottom", Play.Printed());

        Serving("splashhinter_false-splashicons_false-exiticons_false\na.b-c.d-e.f\npromo_inter-puzzle_icon-racing_icon-quiz_icon\nfacebook/admob\n", () =>
        {
            Play.Start(3);
            var start = Play.Find<LoadSceneButton>("StartButton");
            start.bannerUpInSplash = true;
            start.gameObject.SendMessage("OnMouseDown");
            Engine.Frame();
            Assert.Contains("[AdMob] banner shown at the top", Play.Printed());
        });
    }

    [Fact]
    public void ParsersFallBackOnAFileWithTooFewLinesOrFields()
    {
        Serving("splashhinter_true-splashicons_true\ncom.example.puzzle\npromo_inter-puzzle_icon\nadmob\n", () =>
        {
            Play.Start(3);
            Assert.Equal("SplashScene", Active);
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("interstitial_Length", -1), PlayerPrefs.GetInt("banner_Length", -1)));
            Assert.Equal((false, false), (AdController.AdmobFirstInsterstitial, AdController.AdmobFirstBanner));
            Assert.Null(GameObject.Find("Icon1").GetComponent<SpriteRenderer>().sprite);
            Engine.Load("InterstitialScene");
            Engine.Run(3);
            Assert.Equal("market://details?id=", GameObject.Find("CrossPromoInterstitial").GetComponent<WebLauncher>().URL);
        });
        Serving("splashhinter_false-splashicons_false-exiticons_true\n", () =>
        {
            Play.Start(3);
            Assert.Equal((-1, 0), (PlayerPrefs.GetInt("interstitial_Length", -1), AdsManager.Instance.banners));
            Assert.Contains("banner shown", Play.Printed());
        });
        Serving("splashhinter_false-splashicons_false-exiticons_true\na.b-c.d-e.f\npromo_inter-puzzle_icon-racing_icon-quiz_icon\nadmob/admob\n", () =>
        {
            Play.Start(3);
            Assert.False(GameObject.Find("Icon1"));
            Assert.Equal("market://details?id=a.b", Engine.Objects.Find("ExitIcon1").GetComponent<WebLauncher>().URL);
        });
    }
}
