/*
 * Offers a way to gain lives when the popup opens. If rating rewards are on and the game is not
 * yet rated, it shows a rate button; otherwise it shows a video button that stays non-interactable
 * until a rewarded ad is ready. Watching the ad or rating for the first time calls
 * BerryStoreAssistant Purchase for "live", returns to the previous page and reports the event to
 * analytics. The shop button opens the shop popup through the object named UIManager.
 */
using CalnoTec;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LifePopup : MonoBehaviour
{
	public GameObject videoButton;

	public GameObject rateButton;

	private Advertisement_Manager.RewardedAdsCallbackListener currentRewardEventHandler;

	private void OnEnable()
	{
		if (GamePlatformManager.Instance.enableRateReward && !GamePlatformManager.Instance.GameRated)
		{
			videoButton.SetActive(false);
			rateButton.SetActive(true);
			return;
		}
		if (rateButton.activeInHierarchy)
		{
			rateButton.SetActive(false);
		}
		videoButton.SetActive(true);
		StartCoroutine(EnableVideoButtonWhenReady());
	}

	private IEnumerator EnableVideoButtonWhenReady()
	{
		// Polls once per frame; a coroutine stops when its object is deactivated, and OnEnable
		// starts it again.
		while (!Advertisement_Manager.Instance.IsRewardedAdReady())
		{
			videoButton.GetComponent<Button>().interactable = false;
			yield return null;
		}
		videoButton.GetComponent<Button>().interactable = true;
	}

	public void ShowVideoReward()
	{
		currentRewardEventHandler = AddVideoReward;
		Advertisement_Manager.Instance.ShowRewardedAds(currentRewardEventHandler);
	}

	private void AddVideoReward()
	{
		BerryStoreAssistant.main.Purchase(0, "live", 5);
		UIAssistant.main.ShowPreviousPage();
		if (Analytics_Manager.Instance)
		{
			Analytics_Manager.Instance.TrackVideoReward("Lives", true);
		}
	}

	public void ShowShop()
	{
		if (GameObject.Find("UIManager"))
		{
			GameObject.Find("UIManager").GetComponent<UIManager>().ShowShopPopup();
		}
	}

	public void RateGame()
	{
		rateButton.GetComponent<Button>().interactable = false;
		string gameRateURL = GamePlatformManager.Instance.rateAndroidURL;
		// The PlayerPrefs key limits the reward to the first rating, while the store page opens on
		// every call.
		if (!PlayerPrefs.HasKey("GameRated"))
		{
			PlayerPrefs.SetInt("GameRated", 1);
			PlayerPrefs.Save();
			AddRateReward();
		}
		Application.OpenURL(gameRateURL);
		rateButton.GetComponent<Button>().interactable = false;
	}

	private IEnumerator AddRateRewardIOS()
	{
		yield return new WaitForSeconds(10f);
		BerryStoreAssistant.main.Purchase(0, "live", 5);
		UIAssistant.main.ShowPreviousPage();
		if (Analytics_Manager.Instance)
		{
			Analytics_Manager.Instance.TrackNewRate();
		}
	}

	public void AddRateReward()
	{
		BerryStoreAssistant.main.Purchase(0, "live", 5);
		UIAssistant.main.ShowPreviousPage();
		if (Analytics_Manager.Instance)
		{
			Analytics_Manager.Instance.TrackNewRate();
		}
	}
}
