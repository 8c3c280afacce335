/*
 * Drives the popup shown when a level runs out of moves or time, letting the player spend "seed"
 * inventory to continue. The price comes from GHSettings.KeepPlayingValues, indexed by the
 * session's keepPlayingCount; Start and Check compare it with the inventory to switch between an
 * active pay button and the shop buttons. KeepButtonClick charges the price, grants extra moves or
 * time according to the level's limitation, and closes the popup, which plays a Close animation
 * and then destroys itself.
 */
using UnityEngine;
using System.Collections;
using CalnoTec;
using UnityEngine.UI;

public class OutOfMovesPopup2 : MonoBehaviour
{
	public Image backgroundImage;
	public Sprite outOfTimeSprite;
	public Sprite outOfMovesSprite;
	public Button payButton;
	public Text costText;
	public GameObject noCoinsText;
	public GameObject shopButtonsPanel;
	public GameObject freeShopButton;
	public GameObject classicShopButton;
	public Animator popupAnimator;
	public Color noCoinsColor;

	private void Start ()
	{
		if (LevelProfile.main.limitation == Limitation.Movements) {
			backgroundImage.sprite = outOfMovesSprite;
		} else if (LevelProfile.main.limitation == Limitation.Time) {
			backgroundImage.sprite = outOfTimeSprite;
		}
		// keepPlayingCount - 1 is clamped to the list: with values [5,10,20], a count of 1 costs
		// 5, a count of 5 clamps index 4 to 2 and costs 20, and a count of 0 clamps -1 to 0.
		int price = GHSettings.Instance.KeepPlayingValues [Mathf.Clamp (SessionAssistant.main.keepPlayingCount - 1, 0, GHSettings.Instance.KeepPlayingValues.Count - 1)];
		costText.text = price.ToString ();
		if (price <= ProfileAssistant.main.local_profile.inventory ["seed"]) {
			noCoinsText.GetComponent<Text> ().color = Color.white;
			noCoinsText.GetComponent<Outline> ().enabled = false;
			payButton.interactable = true;
			// When the price is affordable, the pay button is moved to x = 0, keeping its y, while
			// the shop panel is hidden.
			payButton.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, payButton.gameObject.GetComponent<RectTransform> ().anchoredPosition.y);
			shopButtonsPanel.SetActive (false);

		} else {
			shopButtonsPanel.SetActive (true);
			payButton.interactable = false;
			noCoinsText.GetComponent<Text> ().color = noCoinsColor;
			noCoinsText.GetComponent<Outline> ().enabled = true;
		}
		noCoinsText.GetComponent<Text> ().text = "You have " + ProfileAssistant.main.local_profile.inventory ["seed"] + " Gold Bars";
	}

	public void Check ()
	{
		// Applies the same rule as Start, so the popup can be refreshed after the seed count
		// changes.
		int price = GHSettings.Instance.KeepPlayingValues [Mathf.Clamp (SessionAssistant.main.keepPlayingCount - 1, 0, GHSettings.Instance.KeepPlayingValues.Count - 1)];
		costText.text = price.ToString ();
		if (price <= ProfileAssistant.main.local_profile.inventory ["seed"]) {
			payButton.interactable = true;
			payButton.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, payButton.gameObject.GetComponent<RectTransform> ().anchoredPosition.y);
			shopButtonsPanel.SetActive (false);
			noCoinsText.GetComponent<Text> ().color = Color.white;
			noCoinsText.GetComponent<Outline> ().enabled = false;
		} else {
			shopButtonsPanel.SetActive (true);
			payButton.interactable = false;
			noCoinsText.GetComponent<Text> ().color = noCoinsColor;
			noCoinsText.GetComponent<Outline> ().enabled = true;
		}
		noCoinsText.GetComponent<Text> ().text = "You have " + ProfileAssistant.main.local_profile.inventory ["seed"] + " Gems";
	}
	public void KeepButtonClick ()
	{
		int price = GHSettings.Instance.KeepPlayingValues [Mathf.Clamp (SessionAssistant.main.keepPlayingCount - 1, 0, GHSettings.Instance.KeepPlayingValues.Count - 1)];
		// Affordability is checked again here rather than relying on the button state, so the
		// inventory is never charged more than it holds.
		if (price <= ProfileAssistant.main.local_profile.inventory ["seed"]) {
			ProfileAssistant.main.local_profile.inventory ["seed"] -= price;
			if (LevelProfile.main.limitation == Limitation.Movements) {
				ProfileAssistant.main.local_profile ["move"]++;
				SessionAssistant.main.AddExtraMoves ();
				if (Analytics_Manager.Instance != null) {
					Analytics_Manager.Instance.TrackMovesAdded ();
				}
			} else if (LevelProfile.main.limitation == Limitation.Time) {
				ProfileAssistant.main.local_profile ["time"]++;
				SessionAssistant.main.AddExtraTime ();
				if (Analytics_Manager.Instance != null) {
					Analytics_Manager.Instance.TrackSecondsAdded ();
				}
			}
			SessionAssistant.main.wait = false;
			// Not clickable again while the popup closes.
			payButton.interactable = false;
			ClosePopup ();
		}
	}

	public void ShowShopsButtons ()
	{
	}

	public void ClosePopup ()
	{
		if (popupAnimator) {
			popupAnimator.SetTrigger ("Close");
		}
		// Destruction is delayed 0.3 seconds so the Close animation can play first; the delay goes
		// through CoroutineUtil.WaitForRealSeconds.
		StartCoroutine (DestroyRoutine (0.3f));
	}

	IEnumerator DestroyRoutine (float waitTime)
	{
		// wait is cleared at the start of closing, so dismissing the popup without paying also
		// clears SessionAssistant.main.wait.
		SessionAssistant.main.wait = false;
		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (waitTime));
		Destroy (gameObject);
	}

	#region ShopButtons

	public void FreeShopButtonClick ()
	{
		// If no UIManager is in the scene, the click does nothing and no analytics event is sent.
		UIManager ui = (UIManager)FindObjectOfType (typeof(UIManager));
		if (ui != null) {
			ui.ShowFreeShop ();
			if (Analytics_Manager.Instance != null) {
				Analytics_Manager.Instance.TrackShowedFreeShop ();
			}
		}
	}

	public void ClassicShopButtonClick ()
	{
		UIManager ui = (UIManager)FindObjectOfType (typeof(UIManager));
		if (ui != null) {
			ui.ShowShopPopup ();
			if (Analytics_Manager.Instance != null) {
				Analytics_Manager.Instance.TrackShowedShop ();
			}
		}
	}

	#endregion ShopButtons
}
