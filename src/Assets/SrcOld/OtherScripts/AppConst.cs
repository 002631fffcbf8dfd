/// <summary>
/// Fixed settings: the AdMob and Unity Ads ids and placement, the store link that Window_CW opens
/// when the player agrees to rate, and the result title time.
/// </summary>
public static class AppConst
{
    public const string AdMobID = "ca-app-pub-3940256099942544~3347511713";
    public const string BannerMedID = "ca-app-pub-3940256099942544/6300978111";
    public const string BannerDownID = "ca-app-pub-3940256099942544/6300978111";
    public const string MobRewardID = "ca-app-pub-3940256099942544/5224354917";
    public const string UnityAdId = "1234567";
    public const string UnityRewardPlaceId = "rewardedVideo";
    public const string LikeUrl = "market://details?id=com.exampuzzle.game";
    public const float ResultTitleTime = 1f;
}
