// Stand-in of the ad service: no network and no ads; it prints what would be shown.
public static class AdsManager
{
    public static void DisplayBanner() => System.Console.WriteLine("ad: banner shown");

    public static void DisplayInt() => System.Console.WriteLine("ad: interstitial shown");
}
