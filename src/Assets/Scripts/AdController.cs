/// <summary>
/// Holds six static flags, each false until set, which keep their values across scene loads.
/// </summary>
public static class AdController
{
    public static bool AdsPreloaded;
    public static bool AdmobFirstInsterstitial;
    public static bool AdmobFirstBanner;
    public static bool InterstitialLoaded;
    public static bool InterstitialShown;
    public static bool ShowAdTime;
}
