/*
 * Sets up Google Mobile Ads for the scene through one shared instance. Start picks the ad unit IDs
 * from the testing flag, initializes the SDK, optionally shows a bottom banner, and attaches
 * handlers to the shared rewarded video before loading it. The rewarded video runs in a loop: it
 * is shown only when loaded, a reward grants a continue through CannonScript, and closing it
 * requests the next video. Interstitials are built on demand and show themselves as soon as they
 * load. OnDestroy undoes the handler wiring from Start.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class AdmobManager : MonoBehaviour {
   private BannerView bannerView;
    private RewardBasedVideoAd rewardedAd;

    [SerializeField] private string appID = "";
    [SerializeField] private string bannerID = "";
    [SerializeField] private string regularAD = "";
    [SerializeField] private string rewardedADID = "";

    [SerializeField] private bool isHomeScreen;
    [SerializeField] private bool isForTesting;

    /// <summary>
    /// Set by the first manager to wake. Any later copy removes its own component in Awake, so
    /// every lookup reaches the first one.
    /// </summary>
    public static AdmobManager Instance;


    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            // This destroys only this component; the GameObject it sits on stays in the scene.
            Destroy(this);
        }
    }

    void Start()
    {
       // Both branches overwrite the Inspector values of appID, bannerID and rewardedADID, so the
       // serialized values of those three never reach the SDK. regularAD is not touched here.
       if(isForTesting)
        {
            appID = "ca-app-pub-3940256099942544~3347511713";
            bannerID = "ca-app-pub-3940256099942544/6300978111";
            rewardedADID = "ca-app-pub-3940256099942544/5224354917";
        }
        else
        {
        appID = "YOUR_ADMOB_APP_ID";
        bannerID = "YOUR_ADMOB_BANNER_UNIT_ID";
        rewardedADID = "YOUR_ADMOB_REWARDED_UNIT_ID";
        }
        

        // Initialization comes before every ad request made below and in the click handlers.
        MobileAds.Initialize(appID);
        if(isHomeScreen==true)
       {
           onClickShowBanner();
       }

      
       // The SDK hands out one shared rewarded video object rather than one per manager.
       rewardedAd = RewardBasedVideoAd.Instance;

       RequestRewardedAd();

       rewardedAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardedAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardedAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardedAd.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    public void onClickShowBanner()
    {
        RequestBanner();

    }

    public void OnClickShowAdd()
    {
        RequestRegAD();
    }
    
    private void RequestRegAD()
    {
        InterstitialAd regAD = new InterstitialAd(regularAD);
        AdRequest request = new AdRequest.Builder().Build();
        // The lambda captures the local variable, so the interstitial shows itself once loaded
        // without any field holding it. Each call creates a new InterstitialAd.
        regAD.OnAdLoaded += (sender, args) => regAD.Show();
        regAD.LoadAd(request);
    }
    private void RequestBanner()
    {

        // Each call replaces the field with a new BannerView, so HideBanner and OnDisable act only
        // on the most recent one.
        bannerView = new BannerView(bannerID,AdSize.SmartBanner,AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
        bannerView.Show();
    }

    public void HideBanner()
    {
        // A banner must have been requested first, because bannerView is null until RequestBanner
        // runs.
        bannerView.Hide();
        
        bannerView.Destroy();

        if(bannerView == null)
        {
            Debug.LogWarning("Delete");
        }
    }

    public void OnDisable()
    {
        print("Destroy Banner");
        // This covers screens where no banner was ever requested, such as isHomeScreen being false
        // with no button press.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    // The rewarded ad outlives the scene; a destroyed manager's handlers must not answer it.
    void OnDestroy()
    {
        if (rewardedAd != null)
        {
            rewardedAd.OnAdLoaded -= HandleRewardBasedVideoLoaded;
            rewardedAd.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
            rewardedAd.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardedAd.OnAdClosed -= HandleRewardBasedVideoClosed;
        }
    }


    public void RequestRewardedAd()
    {

        AdRequest request = new AdRequest.Builder().Build();

        // Start must have run first, since it sets both rewardedAd and rewardedADID.
        rewardedAd.LoadAd(request,rewardedADID); 

    }

    public void ShowRewardedAd()
    {
        // When no video is ready this only logs; it does not start a new load.
        if(rewardedAd.IsLoaded())
        {
            rewardedAd.Show();

        }
        else
        {
            Debug.Log("Rewarded ad not loaded");
        }
    }

    public void HandleRewardBasedVideoLoaded(System.Object sender, System.EventArgs args)
    {
    }


    /// <summary>
    /// If a rewarded ad cannot load while the game is over, the game stays over; a running game
    /// and a screen without a cannon are left as they are.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(System.Object sender, AdFailedToLoadEventArgs args)
    {
        if (CannonScript.Instance != null && CannonScript.Instance.gameOver)
            CannonScript.Instance.GameOver();
    }

    /// <summary>
    /// Reward type and amount are not used; any reward grants one continue.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(System.Object sender, Reward args)
    {
        // CannonScript.Instance must exist here. ContinueGame itself enforces the continue limit.
        CannonScript.Instance.ContinueGame();
        
    }

    public void HandleRewardBasedVideoClosed(System.Object sender, System.EventArgs args)
    {
        // Closing, rewarded or not, loads the next video so a later ShowRewardedAd can find one
        // ready.
        RequestRewardedAd();
    }


}
