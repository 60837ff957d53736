using System.Linq;
using AudienceNetwork;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// Ads, the rewarded card, the rate dialog, purchases, Facebook and sign-in.
public class AdsTests
{
    /// Preloaded by the splash's ad order (AdMob first for interstitials, Facebook first for banners).
    static AdsManager Started()
    {
        Play.Start(5);
        Play.Printed();
        return AdsManager.Instance;
    }

    [Fact]
    public void BannersFailOverAndAreAskedAgainAfterAClickOrAClose()
    {
        var ads = Started();
        AudienceNetworkAds.NoFill = true;
        ads.RequestBannerFacebook();
        Engine.Run(2);
        Assert.Contains("[AdMob] banner shown at the bottom", Play.Printed());

        AudienceNetworkAds.NoFill = false;
        MobileAds.NoFill = true;
        ads.RequestBanner(true);
        Engine.Run(2);
        Assert.Contains("[Audience Network] banner shown at the bottom", Play.Printed());
        var clicked = AdView.Showing;
        clicked.Click();
        Engine.Frame();
        Assert.NotNull(AdView.Showing);
        Assert.NotSame(clicked, AdView.Showing);

        MobileAds.NoFill = false;
        AdController.AdmobFirstBanner = true;
        ads.RequestBanner();
        Engine.Frame();
        var closed = BannerView.Showing;
        closed.Click();
        Engine.Run(2);
        Assert.NotNull(BannerView.Showing);
        Assert.NotSame(closed, BannerView.Showing);
    }

    [Fact]
    public void InterstitialsLoadByTheOrderFailOverShowAndAreAskedAgain()
    {
        var ads = Started();
        Assert.True(AdController.InterstitialLoaded);
        ads.ShowInterstitial();
        Engine.Run(2);
        Assert.Equal("[AdMob] interstitial shown\n[AdMob] interstitial closed\n", Play.Printed());
        Assert.True(AdController.InterstitialShown);
        ads.ShowInterstitial();
        Engine.Run(2);
        Assert.Equal("[AdMob] interstitial shown\n[AdMob] interstitial closed\n", Play.Printed());

        MobileAds.NoFill = true;
        AdController.InterstitialLoaded = false;
        ads.RequestInterstitial();
        Engine.Run(2);
        Assert.True(AdController.InterstitialLoaded);
        ads.ShowInterstitialFacebook();
        Assert.False(AdController.InterstitialLoaded);
        Assert.Contains("[Audience Network] interstitial shown", Play.Printed());

        MobileAds.NoFill = false;
        AudienceNetworkAds.NoFill = true;
        ads.RequestInterstitialFacebook();
        Engine.Run(2);
        ads.ShowInterstitialFacebook();
        Assert.Contains("[AdMob] interstitial shown", Play.Printed());
    }

    [Fact]
    public void RewardedVideoAddsTheCardOrShowsASpinnerUntilItLoads()
    {
        Started();
        Engine.Load("GameScene");
        var panel = GameObject.Find("RewardedPanel");
        int cards = ItemsController.GetCards(3);
        panel.SendMessage("ShowVideo");
        Assert.False(panel.activeSelf);
        Engine.Frame();
        Assert.Equal(cards + 1, ItemsController.GetCards(3));

        MobileAds.NoFill = true;
        Engine.Run(2);
        panel.SetActive(true);
        panel.SendMessage("ShowVideo");
        Assert.Contains("[Android] spinner: Loading video", Play.Printed());
        Assert.Equal(cards + 1, ItemsController.GetCards(3));
        MobileAds.NoFill = false;
        Engine.Run(2);
        Assert.Contains("[AdMob] rewarded video shown", Play.Printed());
        Assert.Equal(cards + 2, ItemsController.GetCards(3));

        panel.SetActive(true);
        panel.SendMessage("DontShow");
        Engine.Run(2);
        Assert.False(panel.activeSelf);
        Assert.Equal(cards + 2, ItemsController.GetCards(3));
    }

    [Fact]
    public void RateOpensTheStorePageOrShowsAnInterstitialAndCloses()
    {
        Started();
        Engine.Load("GameScene");
        var rate = GameObject.Find("RateDialog");
        rate.SendMessage("callURL");
        Assert.False(rate.activeSelf);
        Assert.Contains("[Application] open market://details?id=com.example.collection", Play.Printed());
        rate.SetActive(true);
        rate.SendMessage("no");
        Assert.False(rate.activeSelf);
        Assert.Contains("[AdMob] interstitial shown", Play.Printed());
    }

    [Fact]
    public void PurchasesArePricedFromTheCatalogAndOnlyAPaidOneGivesCoinsOrACard()
    {
        Play.Reset();
        Engine.Load("Preload");
        var iap = Play.Find<Iap>("Iap");
        iap.Purchase300();
        Assert.Contains("not initialized", Play.Printed());

        Play.Start(3);
        iap = Play.Find<Iap>("Iap");
        Assert.Equal(("0.99€", "14.99€", "0€"), (iap.coins300price, iap.coins9900price, iap.purpleBoxprice));
        Debug.unityLogger.logEnabled = true;
        Play.Printed();
        iap.Purchase300();
        Engine.Frame();
        var printed = Play.Printed();
        Assert.Contains("[Store] 300_coins: not paid", printed);
        Assert.Contains("FinalResultProblem", printed);
        iap.Purchase(IapBase.purpleBox);
        Assert.Contains("not available", Play.Printed());
        iap.Purchase("box_gold");
        Assert.Contains("not found", Play.Printed());
        Assert.Equal(0, PlayerPrefsData.GetCoins());

        UnityPurchasing.SetPaidForTests(true);
        iap.Purchase300();
        Engine.Frame();
        Assert.Contains("[Store] 300_coins: paid", Play.Printed());
        Assert.Equal(300, PlayerPrefsData.GetCoins());
        int found = Enumerable.Range(0, 17).Sum(ItemsController.GetCards);
        iap.PurchaseBlue();
        iap.PurchaseBlack();
        Engine.Frame();
        Assert.Equal(found + 2, Enumerable.Range(0, 17).Sum(ItemsController.GetCards));
    }

    [Fact]
    public void FacebookInitialisesAndPausesTheGameWhileItsUiHidesIt()
    {
        Play.Start(2);
        Assert.True(FB.IsInitialized);
        Assert.Contains("[Facebook] initialised\n[Facebook] app activated", Play.Printed());
        FB.ShowDialog();
        Assert.Equal(0, Time.timeScale);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        new GameObject("FacebookManager").AddComponent<FacebookManager>();
        Assert.Contains("[Facebook] app activated", Play.Printed());
    }

    [Fact]
    public void PlayGamesSignInIsAsked()
    {
        Play.Reset();
        GooglePlayGamesScript.StartGPGS();
        Assert.Equal("[Play Games] sign-in: no account\n", Play.Printed());
    }
}
