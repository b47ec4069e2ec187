// Stand-in for the IMobileSdkAdsUnityPlugin ad plug-in: it registers spots and remembers which banners are visible; it fetches no ad.
using System.Collections.Generic;

public static class IMobileSdkAdsUnityPlugin
{
	static readonly HashSet<string> spots = new HashSet<string>();
	static readonly List<bool> visible = new List<bool>();

	public static void registerAndroid(string publisherId, string mediaId, string spotId) => spots.Add(spotId);

	/// <summary>Shows a registered spot's banner and returns its id; -1 for a spot never registered.</summary>
	public static int show(string spotId)
	{
		if (!spots.Contains(spotId)) return -1;
		visible.Add(true);
		return visible.Count - 1;
	}

	public static void setVisibility(int adViewId, bool isVisible)
	{
		if (adViewId >= 0 && adViewId < visible.Count) visible[adViewId] = isVisible;
	}

	public static bool IsVisible(int adViewId) => adViewId >= 0 && adViewId < visible.Count && visible[adViewId];
}
