/*
 * Xunit tests that drive the example's scenes frame by frame through Engine and Play, checking the
 * active scene, the text on screen, saved PlayerPrefs values and whether "interstitial shown" was
 * printed. Most tests start through After, which runs Preload and the splash before loading the
 * scene under test. Each check follows a fixed number of Engine frames, so the asserted outcome
 * depends on how many frames each wait lasts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The start and scene navigation, through the example's scenes.
public class SceneTests
{
    static string Active => SceneManager.GetActiveScene().name;

    /// Preload and the splash have run, so that an interstitial is loaded; then the scene, faded in.
    static void After(string scene)
    {
        // Five Preload frames let the splash load an interstitial, and twenty frames after the
        // load cover the fade-in; Printed then discards earlier output so later asserts see only
        // what the test itself triggers.
        Play.Start(5);
        Engine.Load(scene);
        Engine.Run(20);
        Play.Printed();
    }

    [Fact]
    public void PreloadTurnsLoggingOffLoadsTheSplashAndKeepsTheServices()
    {
        Play.Start();
        Assert.False(Debug.unityLogger.logEnabled);
        Assert.Equal("SplashScene", Active);
        Assert.All(new[] { "GSD", "AdsManager", "FacebookManager", "Iap" }, name => Assert.True(GameObject.Find(name)));
        Assert.False(GameObject.Find("Preload"));
        // Adding a second GlobalStateData must leave the component destroyed, which Unity objects
        // report as false, and keep the first as the instance.
        var first = GlobalStateData.Instance;
        var second = new GameObject("GSD").AddComponent<GlobalStateData>();
        Assert.False(second);
        Assert.Same(first, GlobalStateData.Instance);
    }

    [Fact]
    public void LoadingShowsItsProgressBehindTheFadeThenLoads()
    {
        After("GameScene");
        var fade = GameObject.Find("Fade");
        Assert.False(fade);
        Play.Find<SceneLoader>("SceneLoader").LoadSlotScene();
        // One frame after the call the load text reads "loading"; two more show 20%, and eight
        // more finish the switch and save GameScene as the previous scene.
        Engine.Frame();
        var text = GameObject.Find("LoadText").GetComponent<UnityEngine.UI.Text>();
        Assert.Equal("loading", text.text);
        Engine.Run(2);
        Assert.Equal("20%", text.text);
        Engine.Run(8);
        Assert.Equal("SlotScene", Active);
        Assert.Equal("GameScene", PlayerPrefsData.GetPreviousScene());
    }

    [Fact]
    public void SplashWaitsForTheInterstitialOrSixSeconds()
    {
        After("SplashScene");
        Play.Find<SceneLoader>("SceneLoader").LoadGameScene();
        Engine.Run(20);
        Assert.Contains("interstitial shown", Play.Printed());
        Assert.Equal("GameScene", Active);

        After("SplashScene");
        // With no interstitial loaded, the splash is still up after 295 frames with its long-wait
        // text, then goes on without an ad after 10 more.
        AdController.InterstitialLoaded = false;
        Play.Find<SceneLoader>("SceneLoader").LoadGameScene();
        Engine.Run(295);
        Assert.Equal("SplashScene", Active);
        Assert.Contains("If it takes too long", GameObject.Find("LoadText").GetComponent<UnityEngine.UI.Text>().text);
        Engine.Run(10);
        Assert.Equal("GameScene", Active);
        Assert.DoesNotContain("interstitial shown", Play.Printed());
    }

    [Fact]
    public void InterstitialBeforeInventoryOrStoreAfterThirtyThrows()
    {
        After("GameScene");
        // Twenty-nine throws stay below the threshold, so no interstitial is shown; thirty show
        // one and reset the saved count to zero.
        for (int i = 0; i < 29; i++) PlayerPrefsData.SaveThrows(1);
        Play.Find<SceneLoader>("SceneLoader").LoadStoreScene();
        Assert.DoesNotContain("interstitial shown", Play.Printed());

        After("GameScene");
        for (int i = 0; i < 30; i++) PlayerPrefsData.SaveThrows(1);
        Play.Find<SceneLoader>("SceneLoader").LoadInventoryScene();
        Assert.Contains("interstitial shown", Play.Printed());
        Assert.Equal(0, PlayerPrefsData.GetThrows());
        Engine.Run(20);
        Assert.Equal("InventoryScene", Active);
    }

    [Fact]
    public void EscapeGoesBackWithAnInterstitialEveryOtherTimeFromTheGame()
    {
        After("GameScene");
        Engine.Press(KeyCode.Escape);
        Engine.Run(12);
        Assert.Equal("SplashScene", Active);
        Assert.Contains("interstitial shown", Play.Printed());
        Engine.Run(5);
        // The second Escape from the game shows no interstitial, since ads alternate.
        Engine.Load("GameScene");
        Engine.Press(KeyCode.Escape);
        Engine.Run(12);
        Assert.Equal("SplashScene", Active);
        Assert.DoesNotContain("interstitial shown", Play.Printed());
    }

    [Fact]
    public void EscapeWaitsForTheSelectionPanelAndForRating()
    {
        After("InventoryScene");
        // Objects.Find also reaches inactive objects; while the panel is open, Escape keeps the
        // scene.
        Engine.Objects.Find("SelectionPanel").SetActive(true);
        Engine.Press(KeyCode.Escape);
        Engine.Run(12);
        Assert.Equal("InventoryScene", Active);
        Engine.Objects.Find("SelectionPanel").SetActive(false);
        Engine.Press(KeyCode.Escape);
        Engine.Run(12);
        Assert.Equal("GameScene", Active);

        Engine.Load("SlotScene");
        Engine.Press(KeyCode.Escape);
        Engine.Run(12);
        Assert.Equal("SlotScene", Active);
        // Once the rating window counts as shown, Escape leaves SlotScene.
        PlayerPrefsData.SaveRatingWindowShowed();
        Engine.Press(KeyCode.Escape);
        Engine.Run(12);
        Assert.Equal("GameScene", Active);
    }
}
