// Stand-in for the AppNext ad SDK: an interstitial that loads when it has an app key and reports
// through its delegates.
namespace appnext
{
	public class Ad
	{
		public string appKey;
	}

	public class Interstitial : Ad
	{
		public System.Action<Ad> onAdLoadedDelegate, onAdClosedDelegate;
		public System.Action<Ad, string> onAdErrorDelegate;

		public Interstitial(string appKey)
		{
			this.appKey = appKey;
		}

		public void loadAd()
		{
			if (string.IsNullOrEmpty(appKey))
				onAdErrorDelegate?.Invoke(this, "no app key");
			else
				onAdLoadedDelegate?.Invoke(this);
		}

		public void showAd()
		{
			UnityEngine.Debug.Log("AppNext: interstitial shown");
			onAdClosedDelegate?.Invoke(this);
		}
	}
}
