using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//	Facebook
using Facebook.Unity;
using System.Collections;
using SimpleJSON;

/// <summary>
/// Singleton that signs the player in, loads friends, merges level scores with the online
/// leaderboard, and grants share and invite rewards.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	//	This script is a singleton, so to call it from external scripts use FacebookManager.Instance.method();
	private static FacebookManager instance;
	public static FacebookManager Instance
	{
		get
		{
			return instance;
		}
	}

	//	Event handlers to be called from external scripts
	private UIEventHandler currentUIHandler;
	private RewardEventHandler currentRewardHandler;

	//	Game name for the Share page in Facebook
	[Header("GENERAL SETTINGS")]
	[Space]
	[SerializeField] private string gameName;
	//	This is a simple property to set coin reward when login
	[Header("LOGIN SETTINGS")]
	[Space]
	[SerializeField] private bool enableRewardedLogin = true;
	[SerializeField] private int rewardForLogin;
	public int RewardForLogin
	{
		get
		{
			return rewardForLogin;
		}
	}
	[SerializeField] private bool  launchShareWhenLogin;

	//	This is a simple property to set coin reward when Share
	[Header("SHARE SETTINGS")]
	[Space]
	[SerializeField] private bool enableShareReward = true;
	public bool EnableShareReward
	{
		get
		{
			return enableShareReward;
		}
	}
	[SerializeField] private int shareDaysBetweenRewards;
	[SerializeField] private int  shareRewardAmount;
	public int ShareRewardAmount
	{
		get
		{
			return shareRewardAmount;
		}
	}
	[SerializeField] private string ShareURL;
	[SerializeField] private string shareIconURI;
	public string ShareIconURI
	{
		get
		{
			return shareIconURI;
		}
	}
	private DailyRewardController shareRewardController;
	public DailyRewardController ShareRewardController
	{
		get
		{
			return shareRewardController;
		}
	}

	//	This is a simple property to set coin reward when Invitation
	[SerializeField] private bool enableRewardedInvitation = true;
	public bool EnableRewardedInvitation
	{
		get
		{
			return enableRewardedInvitation;
		}
	}
	[Header("INVITE SETTINGS")]
	[Space]
	[SerializeField] private bool  launchInviteWhenLogin;
	public bool LaunchInviteWhenLogin
	{
		get
		{
			return launchInviteWhenLogin ;
		}
		set
		{
			launchInviteWhenLogin = value;
		}
	}
	[SerializeField] private string inviteMessage = "Come play this great game!";
	[SerializeField] private int inviteDaysBetweenRewards;
	//	Max number of friends to invite
	[SerializeField] [Range(0, 25)] private int maxFriendInList = 15;
	public int MaxFriendInList
	{
		get
		{
			return maxFriendInList;
		}
	}
    [SerializeField] [Range(1, 25)] private int minimFriendsToBeRewarded = 10;
	public int MinimFriendsToBeRewarded
	{
		get
		{
			return minimFriendsToBeRewarded;

		}
	}
	//	This is a simple property to set coin reward when Login or Invitation
	[SerializeField] private int rewardForInvite;
	public int RewardForInvite
	{
		get
		{
			return rewardForInvite;
		}
	}
	//	This is the limit of friends to import from Facebook
	[SerializeField] [Range(1, 500)] private int friendsImportLimit = 500;
	private DailyRewardController inviteRewardController;
	public DailyRewardController InviteRewardController
	{
		get
		{
			return inviteRewardController;
		}
	}
	private List<FacebookUserFriend> facebookUserFriends = new List<FacebookUserFriend>();
	public List<FacebookUserFriend> FacebookUserFriends
	{
		get
		{
			return instance.facebookUserFriends;
		}
	}

	//	Global friends in Facebook that have this game installed
	public JSONNode friends;
	private int friendsInvited;
	private static InitDelegate initHandler;
	private static InitDelegate secondInitHandler;
	private static Action loginHandler;
	private static Action<JSONNode> friendsHandler;



	/// <summary>
	/// The first instance becomes the singleton and later copies destroy their own object. Friends
	/// and scores are then loaded from OnInitComplete or AuthCallBack.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != null)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
		FB.Init(OnInitComplete, OnHideUnity);
	}

	private void Start()
	{
		if (enableShareReward)
		{
			shareRewardController = new DailyRewardController("Share", shareDaysBetweenRewards);
		}
		// When the matching flag is off, that reward controller stays null.
		if (enableRewardedInvitation)
		{
			inviteRewardController = new DailyRewardController("Invite", inviteDaysBetweenRewards);
		}

		if(FB.IsLoggedIn && !PlayerPrefs.HasKey("LoginTracked"))
		{
			PlayerPrefs.SetInt("LoginTracked",1);
			PlayerPrefs.Save();
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Logs an app activation each time the game returns to the foreground, initialising the
		// SDK first if needed.
		if (!pauseStatus)
		{
			if (FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				FB.Init(() =>
				        {
					FB.ActivateApp();
				});
			}
		}
	}

	private void ActivateFacebookControl()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			FB.Init(() =>
			{
				FB.ActivateApp();
			});
		}
	}

	//	This function invokes the user login window
	public void Login()
	{
		var perms = new List<string>() { "public_profile", "email", "user_friends" };
		FB.LogInWithReadPermissions(perms, AuthCallBack);
	}

	//	Callback after user login completed, here we activate scores and local game progress methods
	void AuthCallBack(ILoginResult result)
	{
		if (FB.IsLoggedIn)
		{
			AccessToken aToken = AccessToken.CurrentAccessToken;
			Debug.Log(aToken.UserId);
			if(Analytics_Manager.Instance != null)
			{
				Analytics_Manager.Instance.TrackFBLogin();
				Analytics_Manager.Instance.TrackObtainedCoins("Gems Login",RewardForLogin);
				Analytics_Manager.Instance.TrackObtainedCoins("Gems Global",RewardForLogin);
			}
			// The login reward is paid once, on the first login.
			if (enableRewardedLogin && PlayerPrefs.GetInt("IsFirstFBLogin") == 0)
			{
				BerryStoreAssistant.main.Purchase(0, "seed", rewardForLogin);
				PlayerPrefs.SetInt("IsFirstFBLogin", 1);
				PlayerPrefs.Save();
			}

			// The invitable list is only requested while it is empty, so signing in again does not
			// add duplicate entries.
			if(instance.facebookUserFriends.Count == 0)
				GetFriendList();
			SetUserImage();
			GetFriends();
			GetScores();
		}
		else
		{
			Debug.Log("User cancelled login");
			Debug.Log(result.Error);
		}
	}

	//	Simple callback after FB.Init function
	//	If user is logged, the profile scores will be obtained
	private void OnInitComplete()
	{
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
	    // FB.ActivateApp is only called once the SDK has finished initialising.
	    ActivateFacebookControl();

		if (FB.IsLoggedIn)
		{
			Debug.Log("logged in: yes");

			if (instance.facebookUserFriends.Count == 0)
				GetFriendList();
			SetUserImage();
			GetFriends();
			GetScores();
		}
		else
		{
			Debug.Log("logged in: no");
		}
	}

	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}

	private void SetUserImage()
	{
		Debug.Log("Set User Image");

		string url = "https://graph.facebook.com/" + AccessToken.CurrentAccessToken.UserId + "/picture?width=" + 256 + "&height=" + 256;

		StartCoroutine(UserImage_Extension.LoadUserImage(url));
	}

	//	Obtain the friends list with the limit of users specified in Facebook_Manager Script
	private void GetFriendList()
	{
		if (FB.IsLoggedIn)
		{
			if(instance.facebookUserFriends.Count  == 0)
			{
				instance.facebookUserFriends.Clear();
				// With friendsImportLimit 500 the query is
				// "/me?fields=invitable_friends.limit(500).fields(id,name,picture)".
				FB.API("/me?fields=invitable_friends.limit(" + friendsImportLimit.ToString() + ").fields(id,name,picture)", HttpMethod.GET, FBAPICallbackFriends);
			}
		}
	}

	/// <summary>
	/// 	Get sets scores and set global progress and local progress
	/// </summary>
	private void GetScores()
	{
		FB.API("/me?fields=first_name", HttpMethod.GET, FBAPICallbackName);
	}

	void FBAPICallbackName(IResult result)
	{
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}

		IDictionary<string, object> rdict = result.ResultDictionary;

		object firstname;
		if (rdict.TryGetValue("first_name", out firstname))
		{
			// Runs after AddPlayer has registered the first name. It then fetches the online
			// scores and merges them with the local profile.
			CalnoTec.LeaderboardManager.Instance.continueAction = delegate {
				Action<JSONNode> get = delegate (JSONNode scores) {
					//сначала установим скоры
					Debug.Log ("DELEGATE CALLED WITH SCORES:");
					Debug.Log(scores);
					int i = 0, j = 0;
					SortedList<int, int> local_scores = new SortedList<int, int> ();
					if (ProfileAssistant.main.local_profile.score != null) {
						local_scores.AddAllKVPFrom<int, int> (ProfileAssistant.main.local_profile.score);
					}
					//sorted "local" list

					//now устанавливаем максимальные прогрессы в профиле
					int max_level = ProfileAssistant.main.local_profile.current_level;

					// Two-pointer merge over entries ascending by level. It pairs entries
					// correctly only when the online list is ascending as well. In both pairs the
					// _s value holds the level and the _l value holds the score.
					while (i < scores.Count || j < local_scores.Count) {
						//сравниваем значения
						//set global, send local
						int global_s = 99999;//IMPORTANT
						int global_l = 0;
						if (i < scores.Count) {
							global_s = int.Parse (scores [i] ["l"]);
							global_l = int.Parse (scores [i] ["s"]);
						}
						//set local, send global
						int local_s = 99999;//IMPORTANT
						int local_l = 0;
						if (j < local_scores.Count) {
							local_s = local_scores.Keys [j];
							local_l = local_scores.Values [j];
						}

						//ставим более свежий счет в профиль, отправляем более свежий в облако
						if (local_s < global_s) {
							//локальное лучше!
							CalnoTec.LeaderboardManager.Instance.SendScore (local_s, local_l, ScoreStarFromMemory.HowManyStars (local_s));
							j++;
						} else if (global_s < local_s) {
							//глобальное лучше!
							ProfileAssistant.main.local_profile.SetScore (global_s, global_l);
							//обновляем профиль
							if (max_level <= global_s) {
								// The profile unlocks the level after the highest one found
								// online. For example, current_level 5 with online level 8 gives
								// 9.
								max_level = global_s + 1;
							}
							i++;
						} else {
							//равенство
							//сравниваем NoS
							if (local_l > global_l) {
								CalnoTec.LeaderboardManager.Instance.SendScore (local_s, local_l, Level.NumberOfStars (local_s, local_l));
							} else if (local_l < global_l) {
								ProfileAssistant.main.local_profile.SetScore (global_s, global_l);
								//update profile locally
								if (max_level <= global_s) {
									max_level = global_s + 1;
								}
							}
							j++;
							i++;
						}
					}
					// max_level starts at current_level, so progress is only ever raised, never
					// lowered.
					ProfileAssistant.main.local_profile.current_level = max_level;
					//update profile locally
                    if (LevelMap.main != null)
						{
							LevelMap.main.TeleportToCharacter();
						LevelMap.main.UpdateMap();
					}
					// Set only when at least one entry was handled on either side. It is not set
					// when both lists are empty.
					if(j>0 || i>0) PlayerPrefs.SetInt("FirstPass",1);
				};
				CalnoTec.LeaderboardManager.Instance.GetScores (get);
			};
			//send first_name then continue
			CalnoTec.LeaderboardManager.Instance.AddPlayer (AccessToken.CurrentAccessToken.UserId, firstname.ToString());
		}
	}

	//	This callback sorts Global Firends and add to the List if they has this game installed
	void FBAPICallbackFriends(IResult result)
	{
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}

		IDictionary<string, object> rdict = result.ResultDictionary;
		object invitableFriends;
		List<object> usersData = new List<object> ();
		// Every entry needs id, name and picture.data.url. Entries are appended to the existing
		// list.
		if (rdict.TryGetValue ("invitable_friends", out invitableFriends)) {
			usersData = (List<object>)((Dictionary<string, object>)invitableFriends)["data"];

			for (int i = 0; i < usersData.Count; i++)
			{
				Dictionary<string, object> dataUser = (Dictionary<string, object>)usersData[i];
				Dictionary<string, object> pictureData = (Dictionary<string, object>)dataUser["picture"];
				Dictionary<string, object> urlImage = (Dictionary<string, object>)pictureData["data"];
				instance.facebookUserFriends.Add(new FacebookUserFriend(dataUser["id"].ToString(), dataUser["name"].ToString(), urlImage["url"].ToString()));
			}
		}

		// The invite popup opens only when the invite reward is enabled and open, auto-launch is set
		// and a UIManager object is in the scene.
		if(enableRewardedInvitation && inviteRewardController.IsRewardAvaiableToday  && launchInviteWhenLogin  && launchInviteWhenLogin  && GameObject.Find("UIManager"))
        {
            GameObject.Find("UIManager").GetComponent<UIManager>().ShowInviteFriendsPopup();
        }
	}

	//	Share app link in Facebook
	public void ShareLink()
	{
		// Does nothing when the player is not signed in.
		if (FB.IsLoggedIn)
		{
			FB.ShareLink(new System.Uri(ShareURL), gameName, null, new Uri(shareIconURI), ShareCallback);
		}
	}

	//	Share score and set some text
	public void ShareScore(int score, int level)
	{
		// When not signed in, this starts the login and does not share. The call has to be made
		// again afterwards.
		if (!FB.IsLoggedIn)
		{
			Login();
			Debug.Log("not logged, logging");
		}
		else
		{
			Uri url = new Uri(ShareURL);

			FB.FeedShare(
				string.Empty,
				url,
				gameName,
				"I've got " + score + " scores at level " + level + "! Try to beat me!"
				, string.Empty,
				new Uri(shareIconURI),
				string.Empty,
				ShareCallback
			);
		}
	}

	//	Share the game with no message, handling reward in Shop Rewards
	public void ShareGame( RewardEventHandler rewardEventHandler, UIEventHandler uiEventHandler)
	{
		//	Check current event handlers
		currentRewardHandler = new RewardEventHandler(rewardEventHandler);
		// The handlers are stored before the login check and stay in place for the next
		// ShareCallback.
		currentUIHandler = new UIEventHandler(uiEventHandler);

		if (!FB.IsLoggedIn)
		{
			Login();
			Debug.Log("not logged, logging");
		}
		else
		{
			Uri url = new Uri(ShareURL);

			FB.FeedShare(
				string.Empty,
				url,
				gameName,
				"I want to play with you!"
				, string.Empty,
				new Uri(shareIconURI),
				string.Empty,
				ShareCallback
			);
		}
	}

	//	After user post in FB and close the window, the reward will be sent
	void ShareCallback(IShareResult result)
	{
		// A cancelled share counts as a failure, tracked with true.
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("ShareLink Error: " + result.Error);
			if(Analytics_Manager.Instance != null) Analytics_Manager.Instance.TrackFBShare(true);
		}
		else
		{
			// The flag check comes first, so the controller is only read when it was created. The
			// reward is granted once, then locked until the window reopens.
			if(enableShareReward && shareRewardController.IsRewardAvaiableToday)
			{
				if (currentRewardHandler != null) currentRewardHandler();
				shareRewardController.DisableRewardAvailability();
				if(Analytics_Manager.Instance != null)
				{
					Analytics_Manager.Instance.TrackObtainedCoins("Gems Share",shareRewardAmount);
					Analytics_Manager.Instance.TrackObtainedCoins("Gems Global",shareRewardAmount);
				}
			}
			// The UI handler runs on every successful share, with or without a reward.
			if (currentUIHandler != null) currentUIHandler();
			if(Analytics_Manager.Instance != null) Analytics_Manager.Instance.TrackFBShare(false);
			Debug.Log("ShareLink success!");
		}
	}

	//	Send invitations to the given friends.
	//	If friends are invited, reward will be sent depending on settings
	public void SendInvites(string[] InviteTokens, RewardEventHandler rewardEventHandler, UIEventHandler uiEventHandler)
	{
		currentRewardHandler = new RewardEventHandler(rewardEventHandler);
		currentUIHandler = new UIEventHandler(uiEventHandler);

		try
		{
			FB.AppRequest(
					inviteMessage,
					InviteTokens,
					null,
					null,
					null,
					null,
					null,
					InviteCallback
			);
			// Counted only after AppRequest returns without throwing. InviteCallback reports this
			// count.
			friendsInvited = InviteTokens.Length;
		}
		catch (Exception e)
		{
			Debug.Log(e.Data);
		}


	}

	void InviteCallback(IResult response)
	{
		Debug.Log("Invite CallBack" + response.RawResult);

		// Only a response that is neither cancelled nor an error is handled as a sent invitation.
		if (!response.Cancelled && string.IsNullOrEmpty(response.Error))
		{
			if(enableRewardedInvitation && instance.inviteRewardController.IsRewardAvaiableToday)
			{
				currentRewardHandler();
				if(Analytics_Manager.Instance != null)
				{
					Analytics_Manager.Instance.TrackObtainedCoins("Gems Invite",rewardForInvite);
					Analytics_Manager.Instance.TrackObtainedCoins("Gems Global",rewardForInvite);
				}
				currentUIHandler();
			}

			// Locks the invite reward, when enabled, whether or not it was paid this time.
			if(enableRewardedInvitation) instance.inviteRewardController.DisableRewardAvailability();

			if(GameObject.Find("FreeCoinsPopup(Clone)")) GameObject.Find("FreeCoinsPopup(Clone)").GetComponent<FreeCoinsPopup>().DisableInviteButton();
			if(Analytics_Manager.Instance != null) Analytics_Manager.Instance.TrackFBInvitation(friendsInvited,maxFriendInList,false);

		}
		else
		{
			if(Analytics_Manager.Instance != null) Analytics_Manager.Instance.TrackFBInvitation(friendsInvited, maxFriendInList,true);
		}
		// Cleared so the next report does not reuse this count.
		friendsInvited = 0;
	}
	//	Get Global Friends list and initialize the Friends Map
	public void GetFriends()
	{
		if (FB.IsLoggedIn)
		{
			FB.API("/me/friends?fields=id", HttpMethod.GET, APICallbackApplicationFriends);
		}
		else
		{
			Debug.Log("friends: not logged in");
		}
	}
	void APICallbackApplicationFriends(IResult result)
	{
		if (result.Error != null)
		{
			Debug.LogError("RESULT ERROR" + result.Error);
			return;
		}

		//	Saving my data
		JSONNode data = JSON.Parse(result.RawResult);
		// The friends map reads this field, so it must be set before InitMapController runs.
		friends = data["data"];

		//	Call the function to initialize the Friends Map Controller
		FriendsMapController.instance.InitMapController();
	}
}


//
//	Facebook friend user class, holding id, name, profile image url
//	and the toggle used to select the friend
//
public class FacebookUserFriend
{
	private string id;
	private string name;
	private string urlImage;
	private Toggle toggleSelected;

	public FacebookUserFriend(string _id, string _name, string _url)
	{
		id = _id;
		name = _name;
		urlImage = _url;
	}

    public string Id
	{
		get { return id; }
	}

    public string Name
	{
		get { return name; }
	}

    public string UrlImage
	{
		get { return urlImage; }
	}

    /// <summary>
    /// Null until the invite UI assigns a toggle.
    /// </summary>
    public Toggle ToggleSelected
	{
		get { return toggleSelected; }
		set { toggleSelected = value; }
	}
}
