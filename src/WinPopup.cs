/*
 * Prepares the win screen. On enable it destroys every active Ladybird. From the ad manager's
 * start level onward, it also disables the next button, waits a delay set by the star tier of the
 * level's saved score, shows an interstitial and re-enables the button.
 */
using UnityEngine;
using System.Collections;
using CalnoTec;
using UnityEngine.UI;

public class WinPopup : MonoBehaviour {
	public GameObject shareButton;
	public Button nextButton;

	private const int minLevelToShowInterstitial = 10;

	private void OnEnable() {
		// Remove all Ladybirds that are active
		Ladybird[] ladybirds = FindObjectsOfType<Ladybird> ();
		for (int a = 0; a < ladybirds.Length; a++) {
			Destroy (ladybirds [a].gameObject);
		}

		if (LevelProfile.main.level >= Advertisement_Manager.Instance.startShowAdsAtLevel) {
			StartCoroutine (ShowInsterstitial ());
		}
	}

	public void Share() {
		FacebookManager.Instance.ShareScore (SessionAssistant.main.score, LevelProfile.main.level);
	}

	private void ShareCallback() {
		shareButton.SetActive (false);
	}

	IEnumerator ShowInsterstitial() {
		nextButton.interactable = false;
		int score = ProfileAssistant.main.local_profile.GetScore (LevelProfile.main.level);
		float timeToInterstitial = 0;
		// Delays are in 24ths of a second: 0.5 s below one star, then 46/24 ≈ 1.92 s, 54/24 = 2.25
		// s, and 62/24 ≈ 2.58 s at three stars.
		if (score < LevelProfile.main.firstStarScore) {
			timeToInterstitial = 0.5f;
		} else if (score < LevelProfile.main.secondStarScore) {
			timeToInterstitial = 46f / 24f;
		} else if (score < LevelProfile.main.thirdStarScore) {
			timeToInterstitial = 54f / 24f;
		} else {
			timeToInterstitial = 62f / 24f;
		}
		yield return new WaitForSeconds (timeToInterstitial);
		Advertisement_Manager.Instance.ShowInterstitial(LevelProfile.main.level);
		nextButton.interactable = true;
	}
}
