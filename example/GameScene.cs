/*
 * Creates in code the scene's GameObjects and components and fills their fields as the inspector
 * would. Build resets the host and the template registry, then hands BuildObjects to Host.Load.
 * BuildObjects adds the manager components, then calls BuildMap, BuildPages and BuildTemplates in
 * that order, because later steps look up objects that earlier ones made, using GameObject.Find or
 * FindObjectOfType. Pages join the UIAssistant's list, popups are registered in Templates for
 * Program's open command, and buttons get persistent listeners that Program's click command fires.
 * Small helpers make named children, labels, captioned buttons and placeholder sprites, and Set
 * writes fields that may be private through reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using CalnoTec;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's Unity scene holds: the managers with their inspector values,
/// the map, the pages, the prefab templates and the button bindings.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Popup templates keyed by the name passed to Popup; a repeated name keeps the last template.
	/// Program's open command instantiates from here and lists these keys when it gets an unknown
	/// name.
	/// </summary>
	public static readonly Dictionary<string, GameObject> Templates = new Dictionary<string, GameObject>();

	public static void Build()
	{
		Host.Reset();
		// Cleared before loading so that a second Build keeps no templates from an earlier scene.
		Templates.Clear();
		Host.Load(BuildObjects);
	}

	static void BuildObjects()
	{
		UserProfile profile = Add<ProfileAssistant>(Obj("ProfileAssistant")).local_profile;
		// Starting balance of 100 seeds, the currency that BerryStoreAssistant.Purchase checks and
		// spends.
		profile.inventory["seed"] = 100;
		Add<SessionAssistant>(Obj("SessionAssistant"));
		Add<BerryStoreAssistant>(Obj("BerryStoreAssistant"));
		Add<AudioAssistant>(Obj("AudioAssistant"));
		GamePlatformManager platform = Add<GamePlatformManager>(Obj("GamePlatformManager"));
		platform.rateReward = 10;
		platform.enableRateReward = true;
		platform.rateAndroidURL = "https://play.example/store/apps/details?id=match3";
		GHSettings settings = Add<GHSettings>(Obj("GHSettings"));
		settings.CoinsVideoRw = 20;
		settings.KeepPlayingValues = new List<int> { 5, 10, 20 };
		StoreSettings store = Add<StoreSettings>(Obj("StoreSettings"));
		for (int i = 0; i < 5; i++)
		{
			// Five packages whose order matches the Buy index passed by the ShopPopup buttons: i =
			// 0 gives seeds_1 at 0.99 for 100, and i = 4 gives seeds_5 at 4.99 for 500.
			store.Packages.Add(new StoreSettings.Package { Sku = "seeds_" + (i + 1), Price = 0.99f + i, Amount = 100 * (i + 1) });
		}

		GameObject ads = Obj("Advertisement_Manager");
		// The manager and the ad network (added below) share this GameObject, where IAdManager
		// expects networks to sit.
		Advertisement_Manager adManager = Add<Advertisement_Manager>(ads);
		Set(adManager, "enableInterstitial", true);
		adManager.startShowAdsAtLevel = 3;
		Set(adManager, "enableRewardedVideo", true);
		Set(adManager, "AdManagers", new[] { "HeyZapManager" });
		// The chooser lists the single network named in AdManagers with a proportion of 1, so that
		// network gets the whole share.
		Set(adManager, "AdManagerChooser", new AdManagerChooser
		{
			AdManagerIDs = new[] { "HeyZapManager" },
			AdDistribution = new ShuffledDistribution { Proportion = new[] { 1 } }
		});
		Set(Add<HeyZapManager>(ads), "publisherId", "match3-publisher");

		Add<LeaderboardManager>(Obj("LeaderboardManager")).gameID = "1";
		FacebookManager facebook = Add<FacebookManager>(Obj("FacebookManager"));
		Set(facebook, "gameName", "Match Three");
		Set(facebook, "rewardForLogin", 50);
		Set(facebook, "shareDaysBetweenRewards", 1);
		Set(facebook, "shareRewardAmount", 10);
		Set(facebook, "ShareURL", "https://match3.example/play");
		Set(facebook, "shareIconURI", "https://match3.example/icon.png");
		Set(facebook, "inviteDaysBetweenRewards", 1);
		Set(facebook, "rewardForInvite", 20);

		GameObject analytics = Obj("Analytics_Manager");
		Analytics_Manager analyticsManager = Add<Analytics_Manager>(analytics);
		// Turns on every bool field that Analytics_Manager itself declares as non-public. Public
		// bools and fields inherited from a base class are left as they are, because of the
		// NonPublic and DeclaredOnly flags.
		foreach (FieldInfo field in typeof(Analytics_Manager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (field.FieldType == typeof(bool))
			{
				field.SetValue(analyticsManager, true);
			}
		}
		Set(analyticsManager, "levelsToTrack", new List<int> { 5, 10 });
		Add<FBAnalytics_Manager>(analytics);
		Set(Add<AppsFlyerManager>(Obj("AppsFlyerManager")), "enableEvents", true);
		Notifications_Manager notifications = Add<Notifications_Manager>(Obj("Notifications_Manager"));
		notifications.scheduleNotifications = new List<ScheduleNotification>
		{
			Notification("Spin", 86400, "Free spin", "Your free spin is ready!"),
			Notification("Lives", 1800, "Lives", "Your lives are full again."),
			Notification("Comeback", 259200, "We miss you", "Come back and beat the next level!")
		};
		GameObject audience = Obj("OneAudienceManager");
		Set(Add<OneAudienceManager>(audience), "appKey", "match3-audience-key");
		Add<OneAudienceUnity>(audience);

		// The order is required: BuildMap creates Map, FooterBarController and UIManager, which
		// BuildPages and BuildTemplates then look up.
		BuildMap();
		BuildPages();
		BuildTemplates();
	}

	static void BuildMap()
	{
		// The map's world objects stay active whatever page shows; the "Map" page holds its UI.
		GameObject levels = Obj("Levels");
		GameObject map = Obj("Map");
		for (int i = 1; i <= 12; i++)
		{
			GameObject button = Obj("Level" + i, levels.transform);
			// Levels stack upward 150 units apart, so Level12 sits at y = 1800.
			button.transform.localPosition = new Vector3(0, 150 * i);
			Level level = Add<Level>(button);
			// Values depend on the level number i. It gets a Time limit when i is a multiple of 3
			// and Movements otherwise, its target is i % 5 as a FieldTarget, and its star scores
			// scale with i. For i = 6 that gives Time, SugarDrop and stars of 6000, 12000 and
			// 18000.
			level.profile = new LevelProfile
			{
				level = i,
				limitation = i % 3 == 0 ? Limitation.Time : Limitation.Movements,
				target = (FieldTarget)(i % 5),
				firstStarScore = 1000 * i,
				secondStarScore = 2000 * i,
				thirdStarScore = 3000 * i,
				targetSugarDropsCount = 3,
				jelly = new[] { 0, 2, 1, 0 },
				block = new[] { 1, 0, 3 },
				countOfEachTargetCount = new[] { 10, 5 }
			};
			// Clicking LevelN calls OpenLevel on that level's own Level component.
			Bind(Add<Button>(button), level.OpenLevel);
		}
		CharacterMap character = Add<CharacterMap>(Obj("CharacterMap", levels.transform));
		character.basicCharacter = Obj("Basic", character.transform);
		character.facebookCharacterObj = Obj("Facebook", character.transform);
		// The Facebook character and its Frame and Image children start inactive, while Basic
		// stays active.
		character.facebookCharacterObj.SetActive(false);
		Obj("Frame", character.facebookCharacterObj.transform).SetActive(false);
		GameObject image = Obj("Image", character.facebookCharacterObj.transform);
		Add<SpriteRenderer>(image);
		image.SetActive(false);

		GameObject avatar = Host.Template("FriendAvatar");
		Add<SpriteRenderer>(avatar);
		FriendsMapController friendsMap = Add<FriendsMapController>(Obj("FriendsMapController"));
		// Both fields get the Levels object, whose children are the level buttons, the character
		// map and the LevelMap.
		friendsMap.parentCanvas = levels.transform;
		friendsMap.levelPaths = levels;
		friendsMap.characterPrefab = avatar;
		Add<LevelMap>(Obj("LevelMap", levels.transform));
		GameObject spin = Obj("Spin_Button", map.transform);
		Add<SpinCDController>(spin).timerText = Label("Timer", spin.transform);

		FooterBarController footer = Add<FooterBarController>(Obj("Footer"));
		footer.footerBar = Obj("FooterBar", footer.transform);
		UIManager ui = Add<UIManager>(Obj("UIManager"));
		Bind(Button("FreeCoins", footer.footerBar.transform), ui.ShowFreeShop);
		Bind(Button("Shop", footer.footerBar.transform), ui.ShowShopPopup);
		Bind(Button("Invite", footer.footerBar.transform), ui.ShowInviteFriendsPopup);
		// Finds the FacebookManager made in BuildObjects, which runs before BuildMap.
		Bind(Button("Login", footer.footerBar.transform), Object.FindObjectOfType<FacebookManager>().Login);
		ui.spinPriceText = Label("SpinPrice", ui.transform);
		// The spin price label exists but starts hidden.
		ui.spinPriceText.gameObject.SetActive(false);

		GameObject field = Obj("Field");
		Add<Ladybird>(Obj("Ladybird1", field.transform));
		Add<Ladybird>(Obj("Ladybird2", field.transform));
		// These ids match names in BoosterType.
		foreach (string booster in new[] { "rainbow", "ladybird", "bombs" })
		{
			Add<SUBoosterButton>(Obj("Booster_" + booster, field.transform)).boosterItemId = booster;
		}
		Add<BoosterShake>(field);
	}

	static void BuildPages()
	{
		UIAssistant pages = Add<UIAssistant>(Obj("UIAssistant"));
		// Map is registered first and stays active, unlike the pages made by Page; Find succeeds
		// because BuildMap has already run.
		pages.pages.Add(GameObject.Find("Map"));

		GameObject target = Page(pages, "LevelTarget");
		LevelTargetController controller = Add<LevelTargetController>(target);
		controller.textTargetAmount = Label("TargetAmount", target.transform);
		controller.plusText = Label("Plus", target.transform, "+").gameObject;
		controller.targetScoreText = Label("TargetScore", target.transform);
		// Adding Text gives the label's GameObject a RectTransform, which is what makes this cast
		// valid.
		controller.targetScore = (RectTransform)controller.targetScoreText.transform;
		LeaderboardUI leaderboard = Add<LeaderboardUI>(target);
		leaderboard.noPhotoSprite = Art("NoPhoto");
		leaderboard.player1 = Player("Player1", target.transform);
		leaderboard.player2 = Player("Player2", target.transform);
		leaderboard.player3 = Player("Player3", target.transform);
		Button back = Button("Back", target.transform);
		// Back has two listeners, which run in binding order: ShowPreviousPage first, then
		// EnableFooterBar.
		Bind(back, pages.ShowPreviousPage);
		Bind(back, Object.FindObjectOfType<FooterBarController>().EnableFooterBar);

		GameObject win = Page(pages, "Win");
		WinPopup winPopup = Add<WinPopup>(win);
		winPopup.shareButton = Button("Share", win.transform).gameObject;
		// shareButton is stored as a GameObject, so its Button is fetched again in order to bind
		// it.
		Bind(winPopup.shareButton.GetComponent<Button>(), winPopup.Share);
		winPopup.nextButton = Button("Next", win.transform);
		Bind(winPopup.nextButton, pages.ShowPreviousPage);

		GameObject life = Page(pages, "Life");
		LifePopup lifePopup = Add<LifePopup>(life);
		lifePopup.videoButton = Button("Video", life.transform).gameObject;
		Bind(lifePopup.videoButton.GetComponent<Button>(), lifePopup.ShowVideoReward);
		lifePopup.rateButton = Button("Rate", life.transform).gameObject;
		Bind(lifePopup.rateButton.GetComponent<Button>(), lifePopup.RateGame);
		Bind(Button("Shop", life.transform), lifePopup.ShowShop);
		Bind(Button("Back", life.transform), pages.ShowPreviousPage);

		GameObject loading = Page(pages, "Loading");
		LoadingPopup loadingPopup = Add<LoadingPopup>(loading);
		loadingPopup.bgImage = Add<Image>(Obj("Background", loading.transform));
		loadingPopup.loadingSprites = new[] { Art("LoadingPortrait1"), Art("LoadingPortrait2") };
		loadingPopup.landscapeLoadingSprites = new[] { Art("LoadingLandscape1"), Art("LoadingLandscape2") };

		foreach (string booster in new[] { "BoosterFinger", "BoosterHand", "BoosterActivate", "BoosterShaker", "BoosterSpoon" })
		{
			// Each booster page holds only a title label carrying the page's name.
			Label("Title", Page(pages, booster).transform, booster);
		}

		GameObject test = Page(pages, "Test");
		TestGameManager tester = Add<TestGameManager>(test);
		// These labels start with sample values. After page Test makes them active, Program can
		// change them, e.g. set Test/Level Text.text 3; GameObject.Find skips inactive objects.
		tester.facebookID = Label("FacebookID", test.transform, "10001");
		tester.level = Label("Level", test.transform, "1");
		tester.score = Label("Score", test.transform, "1500");
		tester.stars = Label("Stars", test.transform, "1");
		Bind(Button("AddPlayer", test.transform), tester.AddPlayer);
		Bind(Button("SendScore", test.transform), tester.SendScore);
		Bind(Button("GetScores", test.transform), tester.GetScores);
		Bind(Button("GetLeaderboard", test.transform), tester.GetLeaderboard);
	}

	static void BuildTemplates()
	{
		// Popup also registers the template under this name for the open command.
		GameObject coins = Popup("FreeCoinsPopup");
		FreeCoinsPopup freeCoins = Add<FreeCoinsPopup>(coins);
		freeCoins.disableColor = new Color(0.5f, 0.5f, 0.5f);
		freeCoins.activeColor = Color.white;
		freeCoins.currentCoins = Label("Coins", coins.transform);
		foreach (string kind in new[] { "rate", "videoReward", "login", "invite", "share" })
		{
			// Names are derived from kind: videoReward gives the GameObject VideoRewardButton, the
			// field videoRewardButton and the field videoRewardButtonText. GetField without flags
			// sees only public fields, while Set also reaches private ones.
			Button button = Button(char.ToUpper(kind[0]) + kind.Substring(1) + "Button", coins.transform);
			Set(freeCoins, kind + "Button", button.gameObject);
			typeof(FreeCoinsPopup).GetField(kind + "ButtonText").SetValue(freeCoins, button.GetComponentText());
		}
		// The Find names come from the loop above. RateButton is hidden, and InviteButton and
		// ShareButton start non-interactable, so Program's click refuses them.
		coins.transform.Find("RateButton").gameObject.SetActive(false);
		coins.transform.Find("InviteButton").GetComponent<Button>().interactable = false;
		coins.transform.Find("ShareButton").GetComponent<Button>().interactable = false;
		Bind(coins.transform.Find("VideoRewardButton").GetComponent<Button>(), freeCoins.ShowVideoReward);
		Bind(Button("Close", coins.transform), freeCoins.ClosePopup);

		GameObject shop = Popup("ShopPopup");
		ShopPopup shopPopup = Add<ShopPopup>(shop);
		for (int i = 0; i < 5; i++)
		{
			Button package = Button("Package" + (i + 1), shop.transform);
			package.GetComponentText().text = "seeds_" + (i + 1);
			package.onClick.AddPersistentListener(shopPopup.Buy, i);
		}
		Bind(Button("Close", shop.transform), shopPopup.ClosePopup);

		GameObject invite = Popup("InviteFriendsPopup");
		InviteFriendsPopup invitePopup = Add<InviteFriendsPopup>(invite);
		invitePopup.friendsList = Obj("Friends", invite.transform).transform;
		invitePopup.friendPrefab = Host.Template("FriendToggle");
		Add<Toggle>(invitePopup.friendPrefab);
		Label("Name", invitePopup.friendPrefab.transform);
		Bind(Button("Send", invite.transform), invitePopup.SendInvites);
		Bind(Button("Close", invite.transform), invitePopup.ClosePopup);

		UIManager ui = Object.FindObjectOfType<UIManager>();
		// This is the UIManager built in BuildMap; it now holds the three popup templates.
		ui.freeCoinsPopupPrefab = coins;
		ui.shopPopupPrefab = shop;
		ui.inviteFriendsPopupPrefab = invite;

		GameObject wheel = Popup("FortuneWheel");
		FortuneWheelManager wheelManager = Add<FortuneWheelManager>(wheel);
		wheelManager.PaidTurnButton = Button("PaidTurnButton", wheel.transform).gameObject;
		wheelManager.FreeTurnButton = Button("FreeTurnButton", wheel.transform).gameObject;
		Bind(wheelManager.FreeTurnButton.GetComponent<Button>(), wheelManager.TurnWheelButtonClick);
		wheelManager.Circle = Obj("Circle", wheel.transform);
		for (int i = 1; i <= 12; i++)
		{
			// Fills Sector1Text to Sector12Text with labels under Circle; each of these fields
			// must be public for GetField without flags to find it.
			typeof(FortuneWheelManager).GetField("Sector" + i + "Text").SetValue(wheelManager, Label("Sector" + i, wheelManager.Circle.transform));
		}
		wheelManager.DeltaCoinsText = Label("DeltaCoins", wheel.transform);
		wheelManager.CurrentCoinsText = Label("CurrentCoins", wheel.transform);
		wheelManager.NextTurnTimerWrapper = Obj("NextTurnTimer", wheel.transform);
		wheelManager.nextTurnText = Label("NextTurn", wheelManager.NextTurnTimerWrapper.transform, "Next free spin in");
		wheelManager.NextFreeTurnTimerText = Label("Timer", wheelManager.NextTurnTimerWrapper.transform);
		Bind(Button("Close", wheel.transform), wheelManager.ClosePopup);

		GameObject options = Popup("Options");
		OptionsPopup optionsPopup = Add<OptionsPopup>(options);
		// The Image goes on the button's own GameObject, so one object serves as both the shown
		// sprite and the click target.
		optionsPopup.notificationsImage = Add<Image>(Button("Notifications", options.transform).gameObject);
		optionsPopup.enableNotificationsSprite = Art("NotificationsOn");
		optionsPopup.disableNotificationsSprite = Art("NotificationsOff");
		Bind(optionsPopup.notificationsImage.GetComponent<Button>(), optionsPopup.ButtonNotificationsClick);
		optionsPopup.musicImage = Add<Image>(Button("Music", options.transform).gameObject);
		optionsPopup.enableMusicSprite = Art("MusicOn");
		optionsPopup.disableMusicSprite = Art("MusicOff");
		Bind(optionsPopup.musicImage.GetComponent<Button>(), optionsPopup.OnMuteButtonClick);
		Bind(Button("Close", options.transform), optionsPopup.ClosePopup);

		GameObject outOfMoves = Popup("OutOfMovesPopup2");
		OutOfMovesPopup2 keepPlaying = Add<OutOfMovesPopup2>(outOfMoves);
		keepPlaying.backgroundImage = Add<Image>(Obj("Background", outOfMoves.transform));
		keepPlaying.outOfMovesSprite = Art("OutOfMoves");
		keepPlaying.outOfTimeSprite = Art("OutOfTime");
		keepPlaying.payButton = Button("Pay", outOfMoves.transform);
		Bind(keepPlaying.payButton, keepPlaying.KeepButtonClick);
		keepPlaying.costText = Label("Cost", outOfMoves.transform);
		// noCoinsText holds the label's GameObject rather than the Text, and the Outline is added
		// to that object.
		keepPlaying.noCoinsText = Label("Coins", outOfMoves.transform).gameObject;
		Add<Outline>(keepPlaying.noCoinsText);
		keepPlaying.noCoinsColor = new Color(1, 0, 0);
		keepPlaying.shopButtonsPanel = Obj("ShopButtons", outOfMoves.transform);
		keepPlaying.freeShopButton = Button("FreeShop", keepPlaying.shopButtonsPanel.transform).gameObject;
		Bind(keepPlaying.freeShopButton.GetComponent<Button>(), keepPlaying.FreeShopButtonClick);
		keepPlaying.classicShopButton = Button("Shop", keepPlaying.shopButtonsPanel.transform).gameObject;
		Bind(keepPlaying.classicShopButton.GetComponent<Button>(), keepPlaying.ClassicShopButtonClick);
		Bind(Button("Close", outOfMoves.transform), keepPlaying.ClosePopup);

		GameObject boosterPopup = Popup("UI_Booster");
		UI_Booster booster = Add<UI_Booster>(boosterPopup);
		booster.cost1 = Label("Cost", boosterPopup.transform);
		booster.videoButton = Button("Video", boosterPopup.transform);
		// The video button stays bound but starts non-interactable.
		booster.videoButton.interactable = false;
		Bind(booster.videoButton, booster.ShowVideoReward);
		Bind(Button("Buy", boosterPopup.transform), booster.BuyButtonClick);
		Bind(Button("Close", boosterPopup.transform), booster.ClosePopup);
	}

	/// <summary>
	/// A null parent leaves the object at the scene root, and Program's Path prints it as the first
	/// segment.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Add<Text>(Obj(name, parent));
		label.text = text;
		return label;
	}

	static Button Button(string name, Transform parent)
	{
		Button button = Add<Button>(Obj(name, parent));
		// Each button gets a child label named Text that shows the button's own name;
		// GetComponentText and Program's Screen output depend on it.
		Label("Text", button.transform, name);
		return button;
	}

	static Text GetComponentText(this Button button)
	{
		// Works only for buttons made by Button. Without a Text child, Find returns null and
		// GetComponent throws.
		return button.transform.Find("Text").GetComponent<Text>();
	}

	static void Bind(Button button, UnityAction action)
	{
		// Listeners on one button run in the order they were bound.
		button.onClick.AddPersistentListener(action);
	}

	static GameObject Page(UIAssistant assistant, string name)
	{
		GameObject page = Obj(name);
		// Pages start inactive and are appended after Map in the assistant's list.
		page.SetActive(false);
		assistant.pages.Add(page);
		return page;
	}

	static GameObject Popup(string name)
	{
		GameObject popup = Host.Template(name);
		// Host.Template supplies the object; registering it here is what lets open find it.
		Templates[name] = popup;
		return popup;
	}

	static GameObject Player(string name, Transform parent)
	{
		LeaderboardPlayerUI player = Add<LeaderboardPlayerUI>(Obj(name, parent));
		player.playerImage = Add<Image>(Obj("Image", player.transform));
		player.playerName = Label("Name", player.transform);
		player.playerScore = Label("Score", player.transform);
		// Returns the GameObject, because the leaderboard's player fields hold GameObjects.
		return player.gameObject;
	}

	/// <summary>
	/// A blank placeholder for the game's art.
	/// </summary>
	static Sprite Art(string name)
	{
		// An 8x8 texture with a centred pivot. The name is set so that Screen prints it instead of
		// picture 8x8.
		Sprite sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static ScheduleNotification Notification(string name, int spawnTime, string title, string text)
	{
		ScheduleNotification notification = new ScheduleNotification();
		// Fields are written through Set, so their access level does not matter.
		Set(notification, "name", name);
		Set(notification, "spawnTime", spawnTime);
		Set(notification, "title", title);
		Set(notification, "text", text);
		return notification;
	}

	/// <summary>
	/// Sets a serialized field as the inspector does.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		// Searches the fields of the runtime type, which covers public and non-private inherited
		// ones but not private fields of base classes. An unknown name makes GetField return null
		// and throws NullReferenceException, and a value of the wrong type makes SetValue throw
		// ArgumentException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
