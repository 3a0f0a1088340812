/// <summary>
/// Static game settings for store, ads, sharing and leaderboards
/// </summary>
public class Configuration
{
	/// <summary>
	/// public key
	/// </summary>
	public static string androidBase64Key = "YOUR_ANDROID_BASE64_PUBLIC_KEY";

	/// <summary>
	/// Google play available skus
	/// (has to match ids from android market billing)
	/// </summary>
	public static readonly string[] androidSkus = new string[] {"10000_crystals", "25000_crystals", "50000_crystals", "100000_crystals", "android.test.purchased"};
	
	/// <summary>
	/// Backscreen Scene tag
	/// </summary>
	public static string backscreenTag = "Backscreen";
	
	/// <summary>
	/// Game Scene tag
	/// </summary>
	public static string regularGameTag = "Game";
	
	/// <summary>
	/// Shop Scene tag
	/// </summary>
	public static string shopTag = "Shop";

    /// <summary>
	/// Google Play URL
	/// used for sharing
    /// </summary>
    public static string googlePlayUrl = "https://play.google.com/store/apps/details?id=com.example.boxrunner";
	 
    /// <summary>
	/// Developer page URL
	/// used for sharing
    /// </summary>
    public static string moreUrl = "https://play.google.com/store/apps/developer?id=Example+Studio";
	
	//ANDROID	
    public static string official_androidBannerId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    /// <summary>
    /// These ad unit ids are placeholders and must be replaced with real ids for each platform
    /// before release.
    /// </summary>
    public static string official_androidInterstitialId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";

    //IOS
    public static string official_iosBannerId = "YOUR_IOS_BANNER_AD_UNIT_ID";    
    public static string official_iosInterstitialId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
	
	//Google Play Game Services

	/// <summary>
	/// GooglePlayService Leaderboard ID of "Highscore Crystals"
	/// IMPORTANT: vaild for only one(this) game!
	/// </summary>
	public static string highestCrystals_leaderboardID = "YOUR_CRYSTALS_LEADERBOARD_ID";
			
	/// <summary>
	/// GooglePlayService Leaderboard ID of "Highscore Time"
	/// IMPORTANT: vaild for only one(this) game!
	/// </summary>
	public static string highestTime_leaderboardID = "YOUR_TIME_LEADERBOARD_ID";

    /// <summary>
    /// When showAdAfterReplay and adReplayLimit are both on, an interstitial is meant to show only
    /// after every showingAfterThisReplays replays, for example every third replay.
    /// </summary>
    public static bool showAdAfterReplay = true;
    public static bool adReplayLimit = true;
    public static int showingAfterThisReplays = 3;
}
