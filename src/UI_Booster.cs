/*
 * Runs a popup that sells one booster for 5 of the profile's "seed" balance or grants it for a
 * rewarded video. Start fills the price label and starts a coroutine that polls each frame until a
 * rewarded ad is ready, then enables the video button. The paid path and the video path both
 * record the booster through BerryStoreAssistant, with price 0 for the video. Each then either
 * marks matching SUBoosterButtons as equipped or opens a booster page, logs analytics and closes
 * the popup. Closing fires the animator's Close trigger and destroys the object after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;
using CalnoTec;
using UnityEngine.UI;

public class UI_Booster : MonoBehaviour {
	/// <summary>
	/// Sets the price, the item id passed to the store and the action taken after buying. Its
	/// ToString must equal a SUBoosterButton's boosterItemId for EquipBooster to mark anything.
	/// </summary>
	public BoosterType booster;
	public Text cost1;
	public Button videoButton;
	public Animator popupAnimator;

	/// <summary>
	/// Holds the delegate, wrapping AddReward, that is handed to ShowRewardedAds.
	/// </summary>
	private Advertisement_Manager.RewardedAdsCallbackListener currentRewardEventHandler;

	private void Start() {
		switch (booster) {
		case BoosterType.rainbow:
		case BoosterType.ladybird:
		case BoosterType.finger:
		case BoosterType.hand:
		case BoosterType.shaker:
		case BoosterType.bombs:
		case BoosterType.spoon:
			// The label and the charge in BuyButtonClick are set separately, so both must use the
			// same number.
			cost1.text = "" + 5;
			break;
		}
		StartCoroutine (EnableButtonWhenReady ());
	}

	IEnumerator EnableButtonWhenReady() {
		// Polls once per frame until the ad manager reports a ready ad, so the button is enabled
		// only after that.
		while (!Advertisement_Manager.Instance.IsRewardedAdReady ()) {
			yield return null;
		}
		videoButton.interactable = true;
	}

	public void BuyButtonClick() {
		// Nothing is bought while the session's outOfLimit flag is set.
		if (SessionAssistant.main.outOfLimit) {
			return;
		}

		int price = 0;
		switch (booster) {
		case BoosterType.rainbow:
		case BoosterType.ladybird:
		case BoosterType.finger:
		case BoosterType.hand:
		case BoosterType.shaker:
		case BoosterType.bombs:
		case BoosterType.spoon:
			price = 5;
			break;
		}

		// Buttons are gathered before the purchase so EquipBooster can flag the ones whose id
		// matches this booster.
		SUBoosterButton[] boosterButtons = FindObjectsOfType<SUBoosterButton> ();
		// With 5 seeds, a price of 5 passes and buys. With 4 it falls through to the shop popup
		// branch.
		if (price <= ProfileAssistant.main.local_profile ["seed"]) {
			switch (booster) {
			case BoosterType.rainbow:
				BerryStoreAssistant.main.Purchase (price, "rainbow", 1);
				// Rainbow, ladybird and bombs are equipped on the matching in-game buttons.
				// Finger, hand and spoon open their own page instead, and shaker opens a page and
				// activates BoosterShake at once.
				EquipBooster (boosterButtons);
				TrackPurchase (price);
				break;
			case BoosterType.ladybird:
				BerryStoreAssistant.main.Purchase (price, "ladybird", 1);
				EquipBooster (boosterButtons);
				TrackPurchase (price);
				break;
			case BoosterType.finger:
				BerryStoreAssistant.main.Purchase (price, "finger", 1);
				UIAssistant.main.ShowPage ("BoosterFinger");
				TrackPurchase (price);
				break;
			case BoosterType.hand:
				BerryStoreAssistant.main.Purchase (price, "hand", 1);
				UIAssistant.main.ShowPage ("BoosterHand");
				TrackPurchase (price);
				break;
			case BoosterType.shaker:
				BerryStoreAssistant.main.Purchase (price, "shaker", 1);
				UIAssistant.main.ShowPage ("BoosterActivate");
				FindObjectOfType<BoosterShake> ().BoosterActivate ();
				TrackPurchase (price);
				break;
			case BoosterType.bombs:
				BerryStoreAssistant.main.Purchase (price, "bombs", 1);
				EquipBooster (boosterButtons);
				TrackPurchase (price);
				break;
			case BoosterType.spoon:
				BerryStoreAssistant.main.Purchase (price, "spoon", 1);
				UIAssistant.main.ShowPage ("BoosterSpoon");
				TrackPurchase (price);
				break;
			}
			ClosePopup ();
		} else if (GameObject.Find ("UIManager")) {
			GameObject.Find ("UIManager").GetComponent<UIManager> ().ShowShopPopup ();
		}
	}

	public void ShowVideoReward() {
		currentRewardEventHandler = new Advertisement_Manager.RewardedAdsCallbackListener (AddReward);
		Advertisement_Manager.Instance.ShowRewardedAds (currentRewardEventHandler);
	}

	public void AddReward() {
		SUBoosterButton[] boosterButtons = FindObjectsOfType<SUBoosterButton> ();
		switch (booster) {
		case BoosterType.rainbow:
			// This is the same grant as the paid path, but with price 0, and the popup is closed
			// inside each case.
			BerryStoreAssistant.main.Purchase (0, "rainbow", 1);
			EquipBooster (boosterButtons);
			TrackReward ();
			ClosePopup ();
			break;
		case BoosterType.ladybird:
			BerryStoreAssistant.main.Purchase (0, "ladybird", 1);
			EquipBooster (boosterButtons);
			TrackReward ();
			ClosePopup ();
			break;
		case BoosterType.finger:
			BerryStoreAssistant.main.Purchase (0, "finger", 1);
			UIAssistant.main.ShowPage ("BoosterFinger");
			TrackReward ();
			ClosePopup ();
			break;
		case BoosterType.hand:
			BerryStoreAssistant.main.Purchase (0, "hand", 1);
			UIAssistant.main.ShowPage ("BoosterHand");
			TrackReward ();
			ClosePopup ();
			break;
		case BoosterType.shaker:
			BerryStoreAssistant.main.Purchase (0, "shaker", 1);
			UIAssistant.main.ShowPage ("BoosterShaker");
			FindObjectOfType<BoosterShake> ().BoosterActivate ();
			TrackReward ();
			ClosePopup ();
			break;
		case BoosterType.bombs:
			BerryStoreAssistant.main.Purchase (0, "bombs", 1);
			EquipBooster (boosterButtons);
			TrackReward ();
			ClosePopup ();
			break;
		case BoosterType.spoon:
			BerryStoreAssistant.main.Purchase (0, "spoon", 1);
			UIAssistant.main.ShowPage ("BoosterSpoon");
			TrackReward ();
			ClosePopup ();
			break;
		}
	}

	private void EquipBooster(SUBoosterButton[] boosterButtons) {
		for (int i = 0; i < boosterButtons.Length; i++) {
			// Matches by enum name: BoosterType.bombs matches a boosterItemId of "bombs".
			if (boosterButtons [i].boosterItemId == booster.ToString ()) {
				boosterButtons [i].equiped = true;
			}
		}
	}

	private void TrackPurchase(int price) {
		if (Analytics_Manager.Instance != null) {
			// Logs the spend under the currency label "Gems", with the booster name prefixed by
			// "Booster ".
			Analytics_Manager.Instance.TrackSpendedCoins ("Booster " + booster.ToString (), "Gems", price);
			Analytics_Manager.Instance.TrackBoosterPack ("Booster " + booster.ToString (), 1);
		}
	}

	private void TrackReward() {
		if (Analytics_Manager.Instance != null) {
			Analytics_Manager.Instance.TrackBoosterPack ("Booster " + booster.ToString (), 1);
			// The video path records the pack and a successful video reward, but no coin spend.
			Analytics_Manager.Instance.TrackVideoReward ("Booster", true);
		}
	}

	public void ClosePopup() {
		if (popupAnimator) {
			popupAnimator.SetTrigger ("Close");
		}
		// Destruction waits 0.3 seconds through CoroutineUtil.WaitForRealSeconds, so the Close
		// trigger can play before the object is removed.
		StartCoroutine (DestroyRoutine (0.3f));
	}

	IEnumerator DestroyRoutine(float waitTime) {
		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (waitTime));
		Destroy (gameObject);
	}

	public void SessionUnpause() {
		SessionAssistant.main.wait = false;
	}

	private enum BoosterButtonType {
		Page = 0,
		Message = 1
	}
}
