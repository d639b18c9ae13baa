// Stand-in for the AdMob Android ads plug-in: keeps the banner's state and logs it; no ad
// service is reached.
using UnityEngine;

public enum AdMobAndroidAd
{
	phone_320x50 = 0,
}

public enum AdMobAdPlacement
{
	TopCenter = 0,
}

public static class AdMobAndroid
{
	public static string unitId { get; private set; }
	public static bool isBannerShown { get; private set; }

	public static void init(string publisherId)
	{
		unitId = publisherId;
		Debug.Log("AdMob init " + publisherId);
	}

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		isBannerShown = true;
		Debug.Log("AdMob banner " + type + " at " + placement);
	}

	public static void hideBanner(bool shouldHide)
	{
		isBannerShown = !shouldHide;
		Debug.Log("AdMob banner " + (shouldHide ? "hidden" : "shown"));
	}
}
