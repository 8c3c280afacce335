using CalnoTec;
using Heyzap;
using UnityEngine;

/// <summary>
/// The Heyzap ad network, on the Advertisement_Manager's GameObject and named in its AdManagers.
/// </summary>
public class HeyZapManager : MonoBehaviour, IAdManager
{
	public delegate void OnVideoHide();

	private static HeyZapManager instance;
	public static HeyZapManager Instance
	{
		get { return instance; }
	}

	[SerializeField] private string publisherId;

	// Invoked when a rewarded video was watched to the end.
	public OnVideoHide onVideoHide;

	// Awake runs even when the Advertisement_Manager disables this network, and rewarded videos
	// are shown through Heyzap whatever its share.
	void Awake()
	{
		instance = this;
		HeyzapAds.Start(publisherId, 0);
		HZIncentivizedAd.SetDisplayListener(OnIncentivizedAdState);
		HZInterstitialAd.SetDisplayListener(OnInterstitialAdState);
		HZIncentivizedAd.Fetch();
		HZInterstitialAd.Fetch();
	}

	public bool InterstitialIsReady()
	{
		return HZInterstitialAd.IsAvailable();
	}

	public void ShowInterstitial()
	{
		HZInterstitialAd.Show();
	}

	public void ShowRewardedAds()
	{
		HZIncentivizedAd.Show();
	}

	void OnIncentivizedAdState(string state, string tag)
	{
		if (state == "incentivized_result_complete" && onVideoHide != null)
		{
			onVideoHide();
		}
		else if (state == "hide")
		{
			HZIncentivizedAd.Fetch();
		}
	}

	void OnInterstitialAdState(string state, string tag)
	{
		if (state == "show" && Analytics_Manager.Instance != null)
		{
			Analytics_Manager.Instance.TrackInterstitial();
		}
		else if (state == "click" && Analytics_Manager.Instance != null)
		{
			Analytics_Manager.Instance.TrackClickInterstitial();
		}
		else if (state == "hide")
		{
			HZInterstitialAd.Fetch();
		}
	}
}
