// Stand-ins for the ad network, the native rating bridge and the store page: each logs what it
// would ask.
using UnityEngine;

public class ADManager
{
	public static ADManager instance = new ADManager();
	public void Showbanner() { Debug.Log("ad: banner"); }
	public void ShowInterstitialVideoAd(string place) { Debug.Log("ad: interstitial " + place); }
}

public class PluginManager
{
	public static PluginManager Instance = new PluginManager();
	public void ShowNativeIconAd() { Debug.Log("ad: native icon"); }
}

public class AnalyAdapter
{
	static AnalyAdapter instance = new AnalyAdapter();
	public static AnalyAdapter getInstance() { return instance; }
	public void rateus() { Debug.Log("rating: rate us asked"); }
}

public class OpenWebPage
{
	public static OpenWebPage instance = new OpenWebPage();
	public void OpenEvaluationAppstore() { Debug.Log("store: evaluation page"); }
}
