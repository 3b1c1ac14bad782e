// Stand-in for the ad network plug-in (global namespace): there is no ad network here, so each ad
// asked for (interstitial, rewarded, banner, offers) is logged and none is shown.
using UnityEngine;

public static class AdNetwork
{
	public static void Show(string kind)
	{
		Debug.Log("AdNetwork.Show " + kind);
	}
}
