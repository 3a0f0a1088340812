/*
 * Keeps one persistent object that loads and shows interstitial ads and passes leaderboard calls
 * to Google Play Games through Social. Each MainGame load counts a replay and sets canShowAd once
 * the configured count is reached. ShowAd shows a loaded ad only on mobile, and every path that
 * skips the ad, as well as the ad's close event, ends in AdClosed, which unmutes and reloads the
 * scene. LoadAd picks the ad unit from Sync.adMode, with turn alternating units in mode 1, and
 * audio is muted while a mobile app is unfocused or paused.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine.SceneManagement;

/// <summary>
/// Google admob bridge. Wrapper class to manage all Google mobile Ads
/// </summary>
public class GoogleAdmobBridge_My : MonoBehaviour
{

    public InterstitialAd interstitial;

    public bool turn;
    /// <summary>
    /// Set in Awake, so the last instance to wake overwrites it; GetInstance returns whatever is
    /// stored.
    /// </summary>
    static GoogleAdmobBridge_My instance = null;
    public int replayCounter;
    public bool canShowAd;
    System.TimeSpan t;
    float StartTime;
    public bool adShowed;


    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;    //make this instance static so that access will be easier for all other scripts      
    }

    public static GoogleAdmobBridge_My GetInstance()
    {
        return instance;    // returning the instance
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

 

    private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
      
        // Each MainGame load with showAdAfterReplay starts loading an ad and counts one replay.
        // With showingAfterThisReplays 3, the third load sets canShowAd and resets the counter.
        if (scene.name == "MainGame" && Configuration.showAdAfterReplay)
        {
            LoadAd();
            replayCounter++;
         
            if (replayCounter >= Configuration.showingAfterThisReplays)
            {
                // Time to show Ad
                replayCounter = 0;
                canShowAd = true;
            }
        }

    }


    /// <summary>
    /// Throws away the current interstitial and loads a fresh one. When both showAdAfterReplay and
    /// adReplayLimit are false it also calls StartDelayedAds, which only logs.
    /// </summary>
    public void Rewind()
    {
      if (StaticManager.printsEnabled)
        print("---------------------- Rewind ----------------------");
        StopAllCoroutines();
      if(interstitial != null) interstitial.Destroy();
      interstitial = null;
      LoadAd();
      if (!Configuration.showAdAfterReplay && !Configuration.adReplayLimit)
        StartDelayedAds();
    }

    public void StartDelayedAds()
    {
      if (StaticManager.printsEnabled)
        print("---------------------- AD Cycle Started ----------------------");
    }

    public void StopDelayedAds()
    {
      if (StaticManager.printsEnabled)
        print("---------------------- AD Cycle Stopped ----------------------");
    }
    


    private void AdLoadedEvent(object sender, System.EventArgs e)
    {
      if (StaticManager.printsEnabled)
        print("---------------------- AD Loaded ---------------------- Turn " + turn);
      
    }

    /// <summary>
    /// Removes the ad handlers and the sceneLoaded handler added in OnEnable, so a disabled object
    /// receives no scene callbacks.
    /// </summary>
    void OnDisable()
    {
        UnSubscribeAdEvents();
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    /// <summary>
    /// subscribing do all relevent events of admob
    /// </summary>
    void SubscribeAdEvents()
    {
      // Guards against the null interstitial that exists before the first LoadAd.
      if (interstitial == null) return;
      interstitial.OnAdClosed += AdClosedEvent;
      interstitial.OnAdOpening += AdStartEvent;
      interstitial.OnAdLoaded += AdLoadedEvent;
      interstitial.OnAdFailedToLoad += AdFailedToLoad;
    }

    private void AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
      if (StaticManager.printsEnabled)
        print(string.Format("=> Ad FAILED: {0}", e.Message));
    }

    /// <summary>
    /// un subscribing from all events of admob
    /// </summary>
    void UnSubscribeAdEvents()
    {
      if (interstitial == null) return;
      interstitial.OnAdClosed -= AdClosedEvent;
      interstitial.OnAdOpening -= AdStartEvent;
      interstitial.OnAdLoaded -= AdLoadedEvent;
      interstitial.OnAdFailedToLoad -= AdFailedToLoad;
    }

    public void ShowRanks()
    {

        // A signed-in user sees the leaderboard at once. Otherwise Play Games is activated and
        // sign-in is attempted, and the leaderboard opens only if sign-in succeeds.
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {


            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }


            });
        }

    }

    public void Submit(int Score, float TimeMe)
    {
        // TimeMe is in seconds, so 75.5 becomes 75500 milliseconds for the time leaderboard.
        t = System.TimeSpan.FromSeconds(TimeMe);

        // Scores are reported only for a signed-in user, and the report results are ignored.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(Score, Configuration.highestCrystals_leaderboardID, (bool success) => { });
            Social.ReportScore((long)t.TotalMilliseconds, Configuration.highestTime_leaderboardID, (bool success) => { });

        }

    }
      
    public void ShowAd()
    {
        
        // If the shop is open, its items are disabled before any ad or reload.
        if (StaticManager.globalEndscreenScript.ShopIsShowing)
        {
            StaticManager.globalEndscreenScript.DisableItems();
        }


        if (StaticManager.printsEnabled)
            print(string.Format("=> Trying to show Ad => Loaded: {0} CanShowAd:{1}", interstitial.IsLoaded(), canShowAd));
            if (canShowAd)
      {
        if (StaticManager.printsEnabled)
            print("Showing AD! Turn " + turn);
          
      }

      // Only a loaded ad on a mobile platform is shown. In the editor, or with no loaded ad,
      // AdClosed reloads the scene straight away.
      if (interstitial.IsLoaded() && Application.isMobilePlatform)
      {        
        if (!canShowAd)
        {
          AdClosed();
          return;
        }

        // The loading screen stays up until the ad closes; AdClosedEvent then unmutes and reloads
        // the scene.
        StaticManager.ShowLoading();

        interstitial.Show();

      }
      else
      {
        AdClosed();
      }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Losing focus mutes and regaining it unmutes. OnApplicationPause does the same for pause,
        // and both act only on mobile.
        if (Application.isMobilePlatform)
            MuteAudio(!focusStatus);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (Application.isMobilePlatform)
            MuteAudio(pauseStatus);
    }

    void MuteAudio(bool mute)
    {
        // Muting works by disabling the end screen's AudioListener, not by changing volume.
        StaticManager.globalEndscreenScript.CamListener.enabled = !mute;
      if (StaticManager.printsEnabled)
        print(string.Format("Sound Muted {0}", mute));
    }

    

    public void AdStartEvent(object sender, System.EventArgs args)
    {
      if (StaticManager.printsEnabled)
        print("---------------------- AD Opening ---------------------- " + turn);   
      // Opening an ad uses up the permission, so canShowAd stays false until enough further
      // replays are counted. turn also flips, so mode 1 picks the other ad unit next time.
      canShowAd = false;
      turn = !turn;
    }
    
    public void AdClosedEvent(object sender, System.EventArgs args)
    {
      MuteAudio(false);
      
      AdClosed();
    }

    void AdClosed()
    {

      if (StaticManager.printsEnabled)
        print("---------------------- AD Closing ----------------------");
      MuteAudio(false);
      StaticManager.ReloadScene();
      
    }

    private void LoadAd()
    {
      // An ad that is already loaded is kept, so repeated scene loads do not request new ones.
      if (interstitial != null && interstitial.IsLoaded())
      {        
        return;
      }      

      if (StaticManager.printsEnabled)
        print("---------------------- AD Loading ----------------------");      
      // Handlers come off the old ad before it is destroyed and go onto the new one once it is
      // built, so only the current ad reports events.
      UnSubscribeAdEvents();
      if(interstitial != null) interstitial.Destroy();     
        
            // Modes 0 and any unknown value use the official Android unit, and mode 2 always uses
            // Sync.adModeAd. Mode 1 alternates on turn: false picks the official unit and true
            // picks Sync.adModeAd.
            switch (Sync.adMode)
            {
                //NormalModus
                case 0:
                    if (StaticManager.printsEnabled)
                        print("Normal mode =>");
                    interstitial = new InterstitialAd(Configuration.official_androidInterstitialId);
                    break;
                
                case 1:
                    if (!turn)
                    {
                        if (StaticManager.printsEnabled)
                            print("Ad their =>");
                        interstitial = new InterstitialAd(Configuration.official_androidInterstitialId);
                    }
                    else
                    {
                        if (StaticManager.printsEnabled)
                            print("Ad our =>");
                        interstitial = new InterstitialAd(Sync.adModeAd);
                    }
                    break;

                case 2:
                    if (StaticManager.printsEnabled)
                        print("Win win =>");
                    interstitial = new InterstitialAd(Sync.adModeAd);
                    break;

                //NormalModus_Fallback
                default:
                    if (StaticManager.printsEnabled)
                        print("Normal mode =>");
                    interstitial = new InterstitialAd(Configuration.official_androidInterstitialId);
                    break;
            }
              
      

      // Handlers are attached before LoadAd so this request's loaded or failed event is caught.
      AdRequest interstitialRequest = new AdRequest.Builder().Build();
      SubscribeAdEvents();
      interstitial.LoadAd(interstitialRequest);
    }

}
