/*
 * Keeps a persistent hub that loads and shows AdMob and Audience Network banners and
 * interstitials, plus AdMob rewarded videos. AdController's flags set which network goes first.
 * When an interstitial fails to load, the code requests it from the other network. A failed or
 * closed banner is requested again in priority order, and each closed ad starts the next request
 * so one stays ready. showingAdmob records which network's interstitial is pending. banner_showing
 * and up are shared by both banner paths so only one banner is on screen at one edge.
 */
using System;
using DeadMosquito.AndroidGoodies;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{

    /// <summary>
    /// Each Awake sets this. Other scripts reach the ads through it, and DontDestroyOnLoad keeps
    /// the object across scene loads.
    /// </summary>
    public static AdsManager Instance { get; set; }

    BannerView bannerView;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;
    AudienceNetwork.AdView bannerViewFacebook; 
    AudienceNetwork.InterstitialAd interstitialFacebook;

    /// <summary>
    /// True when the pending interstitial is AdMob's. ShowInterstitialFacebook reads it to choose
    /// which network to show.
    /// </summary>
    bool showingAdmob = false;

    string bannerId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    string interstitialId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    string videoId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

    string bannerFBId = "YOUR_FB_BANNER_PLACEMENT_ID";
    string interstitialFBId = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";

    /// <summary>
    /// These are the network order lists that loadCrossadSystemData copies from GlobalStateData.
    /// </summary>
    public int banners = 0;
    public int inters = 0;
    public string[] banners_str;
    public string[] inters_str;

    GameObject GSD;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // The rewarded video object is a shared singleton, so these handlers are attached once and
        // serve every later load.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    public void loadCrossadSystemData()
    {
        // Finds the object named GSD on each call. The loops read the first banners and inters
        // entries, so GlobalStateData's arrays must be at least that long.
        GSD = GameObject.Find("GSD");
        GlobalStateData g = GSD.GetComponent<GlobalStateData>();
        banners = g.banners;
        banners_str = new string[banners];
        for (int i = 0; i < banners; i++)
        {
            banners_str[i] = g.banners_str[i];
        }
        inters = g.inters;
        inters_str = new string[inters];
        for (int i = 0; i < inters; i++)
        {
            inters_str[i] = g.inters_str[i];
        }
    }

    /// <summary>
    /// Shared by both banner paths. It turns true when an AdMob banner is requested or an Audience
    /// Network banner is shown, and later loads or shows are skipped while it holds.
    /// </summary>
    private bool banner_showing = false;
    private bool store;

    public void RequestBannerFacebook(bool up = false)
    {
        // Stored so the click handler can request the next banner at the same screen edge.
        this.up = up;
        // Disposing the old view first leaves a single Audience Network banner. Clearing the flag
        // lets the new one show.
        if (bannerViewFacebook)
        {
            bannerViewFacebook.Dispose();
            banner_showing = false;
        }
        bannerViewFacebook = new AudienceNetwork.AdView(bannerFBId, AudienceNetwork.AdSize.BANNER_HEIGHT_50);
        bannerViewFacebook.Register(this.gameObject);
        // On failure the code falls back to an AdMob banner, which goes at the bottom because
        // false is passed.
        bannerViewFacebook.AdViewDidFailWithError = delegate (string error) {
            banner_showing = false;
            Debug.Log("Error cargando banner de FB");
            RequestBanner(false);
        };
        // A click disposes the banner and loads a fresh one from the first-ranked network, at the
        // stored edge.
        bannerViewFacebook.AdViewDidClick = delegate () {
            bannerViewFacebook.Dispose();
            banner_showing = false;
            if (AdController.AdmobFirstBanner)
                RequestBanner(this.up);
            else
                RequestBannerFacebook(this.up);
        };
        bannerViewFacebook.AdViewDidLoad = delegate () {
            // Stops a second show if another banner already holds the flag.
            if (banner_showing)
            {
                return;
            }
            banner_showing = true;
            Debug.Log("FACEBOOK BANNER SHOWING");
            bannerViewFacebook.Show(up == true ? AudienceNetwork.AdPosition.TOP : AudienceNetwork.AdPosition.BOTTOM);
        };
        bannerViewFacebook.LoadAd();
    }

    private bool rewarded = false;
    private bool up = false;
    private int imageId;
    private AGProgressDialog spinner;

    public void RequestInterstitialFacebook()
    {
        Debug.Log("CARGANDO FACEBOOK");
        interstitialFacebook = new AudienceNetwork.InterstitialAd(interstitialFBId);
        interstitialFacebook.Register(this.gameObject);
        // Marks the pending interstitial as Audience Network's. The failure handler flips it to
        // AdMob and requests there, so repeated failures alternate between the networks.
        showingAdmob = false;
        interstitialFacebook.InterstitialAdDidFailWithError = delegate (string error) {
            Debug.Log("Error cargando interstitial de FB");
            showingAdmob = true;
            RequestInterstitial();
        };
        // After a close, AdController is told an interstitial was shown, and the next one is
        // preloaded from the first-ranked network.
        interstitialFacebook.InterstitialAdDidClose = delegate () {
            AdController.InterstitialShown = true;
            if (AdController.AdmobFirstInsterstitial)
                RequestInterstitial();
            else
                RequestInterstitialFacebook();
        };
        interstitialFacebook.InterstitialAdDidLoad = delegate () {
            AdController.InterstitialLoaded = true;
        };
        interstitialFacebook.LoadAd();
    }

    public void ShowInterstitialFacebook()
    {
        Debug.Log("INTENTANDO MOSTRAR AD ;;; ADMOB = "+showingAdmob);
        // Clears the ready flag, so it turns true again only when the next load handler runs.
        AdController.InterstitialLoaded = false;
        if (!showingAdmob)
        {
            Debug.Log("MOSTRANDO FACEBOOK");
            interstitialFacebook.Show();
        }
        else
        {
           
            ShowInterstitial();
        }
    }

    public void RequestBanner(bool up = false)
    {
        this.up = up;
        // Clean up banner ad before creating a new one
        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
            banner_showing = false;
        }
        if (banner_showing)
        {
            return;
        }
        banner_showing = true;
        // SmartBanner spans the screen width. up selects the top edge, otherwise the bottom.
        this.bannerView = new BannerView(bannerId, AdSize.SmartBanner, up ? AdPosition.Top : AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        // Called when an ad request failed to load.
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        // Load a banner ad
        this.bannerView.LoadAd(this.createAdRequest());
    }

    public void RequestInterstitial()
    {
        Debug.Log("CARGANDO ADMOB");
        // Marks AdMob as the pending interstitial source for ShowInterstitialFacebook.
        showingAdmob = true;
        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(interstitialId);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Load an interstitial ad
        this.interstitial.LoadAd(this.createAdRequest());
    }

    public AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();              
    }

    public void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(this.createAdRequest(), videoId); 
    }

    public void ShowInterstitial()
    {
        Debug.Log("MOSTRANDO ADMOB");
        // If the AdMob ad hasn't loaded, nothing is shown and showingAdmob stays true.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            showingAdmob = false;
        }
    }
    
    public void ShowRewardBasedVideo(int id, bool store = false)
    {
        // The id is kept for HandleRewardBasedVideoRewarded, which grants the card after the
        // video.
        imageId = id;
        this.store = store;
        rewarded = false;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            // If the video isn't ready, a spinner shows. HandleRewardBasedVideoLoaded shows the
            // video and dismisses the spinner once loading finishes.
            spinner = AGProgressDialog.CreateSpinnerDialog("Loading video", "Please wait", AGDialogTheme.Dark);
            spinner.Show();
        }
    }


    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// A banner load failure clears the flag and requests again by priority. With AdmobFirstBanner
    /// set, this retries AdMob directly instead of switching network.
    /// </summary>
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        banner_showing = false;
        if (AdController.AdmobFirstBanner)
            RequestBanner();
        else
            RequestBannerFacebook();
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }

    private void HandleAdClosing(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Runs when the user returns after a banner click, and requests a fresh bottom banner in
    /// priority order.
    /// </summary>
    public void HandleAdClosed(object sender, EventArgs args)
    {
        banner_showing = false;
        if (AdController.AdmobFirstBanner)
            RequestBanner();
        else
            RequestBannerFacebook();
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        AdController.InterstitialLoaded = true;
    }

    /// <summary>
    /// An AdMob interstitial failure switches to Audience Network, whose own failure handler
    /// switches back.
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestInterstitialFacebook();
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    private void HandleInterstitialClosing(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        AdController.InterstitialShown = true;
        if (AdController.AdmobFirstInsterstitial)
            RequestInterstitial();
        else
            RequestInterstitialFacebook();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        // The video shows only while the spinner from ShowRewardBasedVideo is visible, so
        // background preloads stay hidden until asked for.
        if(spinner!=null && spinner.showing)
        {
            rewardBasedVideo.Show();
            spinner.Dismiss();
        }
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("failed to load: " + args.Message);
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Preloads the next video for the following ShowRewardBasedVideo call.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        ItemsController.AddCards(imageId, 1);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }
}
