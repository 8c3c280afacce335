/*
 * Runs the free-coins popup, where the player earns Gold Bars (the profile's "seed" amount) by
 * rating the game, watching a rewarded video, logging in, inviting friends or sharing. Start sets
 * each button's reward label and its first state from PlayerPrefs flags and the login state. It
 * then starts coroutines that keep the video, invite and share buttons disabled until their
 * conditions hold, and only then attach click handlers. Rewards go through
 * BerryStoreAssistant.Purchase, analytics are recorded when an Analytics_Manager exists, and
 * Update shows the balance every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using CalnoTec;

public class FreeCoinsPopup : MonoBehaviour {

	[SerializeField]
	private GameObject rateButton;
	public Text rateButtonText;
	[SerializeField]
	private GameObject videoRewardButton;
	public Text videoRewardButtonText;
	[SerializeField]
	private GameObject loginButton;
	public Text loginButtonText;
	[SerializeField]
	private GameObject inviteButton;
	public Text inviteButtonText;
	[SerializeField]
	private GameObject shareButton;
	public Text shareButtonText;
	public Color disableColor;
	public Color activeColor;
	public Text currentCoins;

	public Animator popupAnimator;


	/// <summary>
	/// Kept in a field so that this popup holds a reference to the listener passed to
	/// ShowRewardedAds.
	/// </summary>
	private Advertisement_Manager.RewardedAdsCallbackListener currentRewardEventHandler;
	private RewardEventHandler currentRewardFBHandler;

	static UnityAction gr;

	void Update(){
		// Rebuilt every frame from the profile, so rewards granted elsewhere show up without a
		// separate refresh.
		currentCoins.text = "You have " + ProfileAssistant.main.local_profile ["seed"] + " Gold Bars";
	}

	// Use this for initialization
	void Start () {
		rateButtonText.text = "+" + GamePlatformManager.Instance.rateReward;
		// GetInt returns 0 for a key that was never set, so the login reward is shown until
		// IsFirstFBLogin is stored as nonzero.
		if (PlayerPrefs.GetInt ("IsFirstFBLogin") == 0) {
			loginButtonText.text = "+" + FacebookManager.Instance.RewardForLogin;
		} else {
			loginButtonText.text = "+0";
		}
		shareButtonText.text = "+" + FacebookManager.Instance.ShareRewardAmount;
		inviteButtonText.text = "+" + FacebookManager.Instance.RewardForInvite;
		videoRewardButtonText.text = "+" + GHSettings.Instance.CoinsVideoRw;

		// A rated game hides the button. Otherwise the button is shown and wired only when rate
		// rewards are enabled and the player is past level 10; in every other case it is left as
		// the scene set it.
		if (PlayerPrefs.GetInt ("GameRated") == 1) {
			rateButton.GetComponent<Button> ().interactable = false;
			rateButton.SetActive (false);
		} else if(GamePlatformManager.Instance.enableRateReward && ProfileAssistant.main.local_profile.current_level > 10){
			rateButton.SetActive (true);
			rateButton.GetComponent<Button> ().onClick.AddListener (delegate() {
				RateGame ();
			});			
		}
		// A logged-out player can only log in, so invite and share start disabled. A logged-in
		// player's login button is locked and shows no reward.
		if (!Facebook.Unity.FB.IsLoggedIn) {
			loginButton.GetComponent<Button> ().onClick.AddListener (delegate() {
				FacebookManager.Instance.Login ();
			});
			inviteButton.GetComponent<Button> ().interactable = false;
			inviteButtonText.color = disableColor;
			DisableShareButton ();
		}
		else{
			loginButton.GetComponent<Button> ().interactable = false;
			loginButtonText.text = "+0";
		}
		// Both reward coroutines also lock the login button once logged in.
		if (FacebookManager.Instance.EnableRewardedInvitation) {
			StartCoroutine (EnableInviteButton ());
		}
		if (FacebookManager.Instance.EnableShareReward) {
			StartCoroutine (EnableShareButton ());
		}
		StartCoroutine (EnableRWVideoButton ());
	}

	IEnumerator EnableRWVideoButton(){
		// Polled every frame. This coroutine only changes interactability and colour; it adds no
		// click listener.
		while (!Advertisement_Manager.Instance.IsRewardedAdReady ()) {
			videoRewardButton.GetComponent<Button> ().interactable = false;
			videoRewardButtonText.color = disableColor;
			yield return null;
		}
		videoRewardButton.GetComponent<Button> ().interactable = true;
		videoRewardButtonText.color = activeColor;
	}

	IEnumerator EnableInviteButton(){
		if (Facebook.Unity.FB.IsLoggedIn) {
			loginButton.GetComponent<Button> ().interactable = false;
			loginButtonText.text = "+0";
			loginButtonText.color = disableColor;
		}
		// Waits one frame at a time until today's invite reward is available. The listener is
		// added once, when the loop ends, and InviteFriends itself handles a player who is logged
		// out.
		while (!FacebookManager.Instance.InviteRewardController.IsRewardAvaiableToday) {
			yield return null;
		}
		inviteButtonText.color = activeColor;
		inviteButton.GetComponent<Button> ().interactable = true;
		inviteButton.GetComponent<Button> ().onClick.AddListener (delegate() {
			InviteFriends ();
		});
	}

	IEnumerator EnableShareButton(){
		if (Facebook.Unity.FB.IsLoggedIn) {
			loginButton.GetComponent<Button> ().interactable = false;
			loginButtonText.text = "+0";
			loginButtonText.color = disableColor;
		}
		while (!FacebookManager.Instance.ShareRewardController.IsRewardAvaiableToday) {
			yield return null;
		}
		// The friend count is checked again only every 300 seconds. For example, with a minimum of
		// 5 and only 3 friends, the button stays disabled for at least five more minutes.
		while (FacebookManager.Instance.FacebookUserFriends.Count < FacebookManager.Instance.MinimFriendsToBeRewarded) {
			yield return new WaitForSeconds (300);
		}
		shareButtonText.color = activeColor;
		shareButton.GetComponent<Button> ().interactable = true;
		shareButton.GetComponent<Button> ().onClick.AddListener (delegate() {
			ShareGame ();
		});
	}

	void AddShareReward()
	{
		BerryStoreAssistant.main.Purchase (0, "seed", FacebookManager.Instance.ShareRewardAmount);
	}

	public void RateGame(){
		var androidUrl = GamePlatformManager.Instance.rateAndroidURL;
		// The reward is granted only the first time, while GameRated is absent; later presses
		// still open the rating URL.
		if (!PlayerPrefs.HasKey ("GameRated")) {
			PlayerPrefs.SetInt ("GameRated", 1);
			PlayerPrefs.Save ();
			AddRateReward ();
		}
		Application.OpenURL (androidUrl);
		rateButton.GetComponent<Button> ().interactable = false;
	}


	IEnumerator AddRateRewardIOS(){
		// Delays the grant by ten seconds of scaled time. Analytics run only when an
		// Analytics_Manager exists, and the coin-tracking events only when rate rewards are
		// enabled.
		yield return new WaitForSeconds (10);
		BerryStoreAssistant.main.Purchase (0, "seed", GamePlatformManager.Instance.rateReward);
		this.UpdateCoinAmountLabel ();
		if (Analytics_Manager.Instance) {
			if(GamePlatformManager.Instance.enableRateReward){
				Analytics_Manager.Instance.TrackObtainedCoins ("Gems Rate", GamePlatformManager.Instance.rateReward);
				Analytics_Manager.Instance.TrackObtainedCoins ("Gems Global", GamePlatformManager.Instance.rateReward);
			}
			Analytics_Manager.Instance.TrackRate (GamePlatformManager.Instance.enableRateReward);
		}

	}

	public void AddRateReward()
	{
		BerryStoreAssistant.main.Purchase (0, "seed", GamePlatformManager.Instance.rateReward);
		this.UpdateCoinAmountLabel ();
	}



	public void UpdateCoinAmountLabel()
	{
		if (GameObject.Find ("MapScene")) {
		}
	}
	public void InviteFriends()
	{
        // A logged-out player is sent to log in with LaunchInviteWhenLogin set, which leaves the
        // invite to FacebookManager after login. A logged-in player gets the invite popup through
        // UIManager, when that object exists.
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            FacebookManager.Instance.LaunchInviteWhenLogin = true;
            FacebookManager.Instance.Login();
        }
        else if (GameObject.Find("UIManager"))
        {
            GameObject.Find("UIManager").GetComponent<UIManager>().ShowInviteFriendsPopup();
        }
	}
	public void DisableShareButton(){
		shareButton.GetComponent<Button> ().interactable = false;
		shareButtonText.color = disableColor;
	}

	public void DisableInviteButton(){
		inviteButton.GetComponent<Button> ().interactable = false;
		inviteButtonText.color = disableColor;
	}

	public void ShareGame(){
		if (!Facebook.Unity.FB.IsLoggedIn) {
			FacebookManager.Instance.Login ();
		}else{
			// AddShareReward and DisableShareButton are passed to FacebookManager as callbacks,
			// and FacebookManager decides when they run.
			FacebookManager.Instance.ShareGame (new RewardEventHandler (AddShareReward), new UIEventHandler (DisableShareButton));
        }
	}
	public void ShowVideoReward()
	{
		currentRewardEventHandler = new Advertisement_Manager.RewardedAdsCallbackListener (AddReward);
		Advertisement_Manager.Instance.ShowRewardedAds (currentRewardEventHandler);
	}

	void AddReward()
	{

		// Grants the configured video reward, then records the reward and the coins under both the
		// video and the global category.
		BerryStoreAssistant.main.Purchase (0, "seed", GHSettings.Instance.CoinsVideoRw);
		if (Analytics_Manager.Instance != null) {
			Analytics_Manager.Instance.TrackVideoReward ("Gems", true);
			Analytics_Manager.Instance.TrackObtainedCoins ("Gems VReward", GHSettings.Instance.CoinsVideoRw);
			Analytics_Manager.Instance.TrackObtainedCoins ("Gems Global", GHSettings.Instance.CoinsVideoRw);
		}
		UpdateCoinAmountLabel ();
	}

	public void ClosePopup(){
		if(popupAnimator)
			popupAnimator.SetTrigger ("Close");
		// Before this popup goes, any OutOfMovesPopup2 clone found by name has its Check run; the
		// popup is destroyed 0.3 seconds later.
		if (GameObject.Find ("OutOfMovesPopup2(Clone)")) {
			GameObject.Find ("OutOfMovesPopup2(Clone)").GetComponent<OutOfMovesPopup2> ().Check ();
		}
		StartCoroutine (DestroyRoutine(0.3f));
	}

	private IEnumerator DestroyRoutine(float waitTime){
		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds(waitTime));
		Destroy (gameObject);
	}
}
