// Stand-in for the ConsoliAds mediation SDK and the publisher's wrapper over it: the mediator runs
// the project's own adapter, CAAdColony, and the wrapper keeps the remove-ads choice.
using UnityEngine;

public abstract class AdNetwork
{
	public string appKey;
	public string type;

	public abstract void initialize(string gameObjectName, string uniqueDeviceID);
	public abstract bool showAd(int sceneID);
	public abstract bool IsAdAvailable(int sceneID);
}

public class ConsoliAds : MonoBehaviour
{
	public string appNextKey, rateUsURL, moreFunURL;
	public static event System.Action onRewardedVideoAdShownEvent;
	static ConsoliAds instance;
	internal AdNetwork adapter;
	bool rewardedRequested;

	public static ConsoliAds Instance
	{
		get
		{
			if (instance == null)
				new GameObject("ConsoliAds").AddComponent<ConsoliAds>();
			return instance;
		}
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		adapter = new CAAdColony { appKey = appNextKey, type = "AppNext" };
		adapter.initialize(gameObject.name, "device");
	}

	internal bool ShowInterstitial(int sceneID)
	{
		Debug.Log("ConsoliAds: ad requested for scene " + sceneID + ", available: " + adapter.IsAdAvailable(sceneID));
		return adapter.showAd(sceneID);
	}

	internal void ShowRewardedVideo(int sceneID)
	{
		rewardedRequested = true;
		ShowInterstitial(sceneID);
		rewardedRequested = false;
	}

	public void onAdRequested(string type)
	{
		Debug.Log("ConsoliAds: " + type + " ad loaded");
	}

	public void onAdRequestFailed(string type)
	{
		Debug.Log("ConsoliAds: " + type + " ad failed to load");
	}

	public void onVideoAdShown(string type)
	{
		Debug.Log("ConsoliAds: " + type + " ad shown");
		if (rewardedRequested && onRewardedVideoAdShownEvent != null)
			onRewardedVideoAdShownEvent();
	}

	public void LogScreen(string screenName)
	{
		Debug.Log("ConsoliAds: screen " + screenName);
	}

	public string RateUsURL()
	{
		return rateUsURL;
	}

	public string MoreFunURL()
	{
		return moreFunURL;
	}
}

/// <summary>
/// The publisher's wrapper: once ads are removed, interstitials and banners are not shown; rewarded
/// videos still are.
/// </summary>
public class ConsoliPELDERIXUtills
{
	static bool adsRemoved { get { return PlayerPrefs.GetInt("RemoveAds") == 1; } }

	public static void showAd(int sceneID)
	{
		if (!adsRemoved)
			ConsoliAds.Instance.ShowInterstitial(sceneID);
	}

	public static void showExitAd()
	{
		Debug.Log("ConsoliAds: exit ad");
		showAd(0);
	}

	public static void showRewardedVideo()
	{
		ConsoliAds.Instance.ShowRewardedVideo(0);
	}

	public static void showBanner()
	{
		if (!adsRemoved)
			Debug.Log("ConsoliAds: banner shown");
	}

	public static void hideBanner()
	{
		Debug.Log("ConsoliAds: banner hidden");
	}

	public static void logScreen(string screenName)
	{
		ConsoliAds.Instance.LogScreen(screenName);
	}

	public static void removeAds()
	{
		PlayerPrefs.SetInt("RemoveAds", 1);
	}
}

/// <summary>
/// The same wrapper under the name the gameplay scripts use.
/// </summary>
public class ConsoliGSSUtills : ConsoliPELDERIXUtills
{
}
