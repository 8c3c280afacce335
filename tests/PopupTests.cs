/*
 * Exercises the popups that trade seeds, lives and boosters: the fortune wheel, free coins, lives,
 * loading, options, keep playing, boosters, winning and the shop. Each test opens a popup with a
 * command, clicks its buttons by scene path, then checks the profile, prefs, console output and
 * scheduled notifications. A popup is reopened only after a 0.4-second wait. Seeds start at 100 in
 * these tests, so each expected total is 100 plus or minus the trade.
 */
using System;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests
{
	/// <summary>
	/// Prize for each 30-degree wheel sector, with sector 0 starting at angle 0. An angle of 95.4
	/// rounds to 95, and 95 / 30 = 3 gives 40; 359.7 rounds to 360, and % 12 wraps it back to
	/// sector 0.
	/// </summary>
	static readonly int[] Sectors = { 50, 15, 10, 40, 10, 25, 30, 20, 15, 60, 20, 5 };

	[Fact]
	public void TheFreeSpinPaysTheSectorItRestsOnOncePer24Hours()
	{
		using (Game game = new Game())
		{
			LevelProfile.main = UnityEngine.Object.FindObjectsOfType<Level>()[9].profile;
			for (int spin = 0; spin < 4; spin++)
			{
				// Deleting the last free-turn time makes the free turn available on every pass;
				// after the loop, the last spin's time stays and starts the 24-hour timer.
				PlayerPrefs.DeleteKey("LastFreeTurnTimeTicks");
				int seeds = Game.Profile["seed"];
				game.Run("open FortuneWheel", "wait 0", "wait 0");
				// Clicked without a command, whose frame would count its real time toward the 4-second spin.
				Button freeTurn = Game.Find<Button>("FortuneWheel(Clone)/FreeTurnButton");
				Assert.True(freeTurn.interactable);
				freeTurn.onClick.Invoke();
				// The angle is read 0.01 seconds before the 4-second spin ends, and the last step
				// lets the spin finish and pay, so the wheel is taken to rest where it stood at
				// 3.99 seconds.
				Host.Step(3.99f);
				float angle = GameObject.Find("FortuneWheel(Clone)/Circle").transform.eulerAngles.z;
				Host.Step(0.1f);
				int prize = Sectors[(int)Math.Round(angle) / 30 % 12];
				Assert.Equal(seeds + prize, Game.Profile["seed"]);
				Assert.Equal("+" + prize, Game.Find<Text>("UIManager/SpinPrice").text);
				game.Run("click FortuneWheel(Clone)/Close", "wait 0.4");
			}
			// Just after a spin, both timers show under 24 hours left and notification key 1 is
			// scheduled.
			Assert.StartsWith("23:59:", Game.Find<Text>("Map/Spin_Button/Timer").text);
			Assert.Contains(1, UTNotifications.Manager.Instance.Scheduled.Keys);
			game.Run("open FortuneWheel", "wait 0.1");
			Assert.Null(GameObject.Find("FortuneWheel(Clone)/FreeTurnButton"));
			Assert.StartsWith("  23:59:", Game.Find<Text>("FortuneWheel(Clone)/NextTurnTimer/Timer").text);
		}
	}

	[Fact]
	public void TheFreeCoinsPopupPaysTheRateRewardOnce()
	{
		using (Game game = new Game())
		{
			Game.Profile.current_level = 11;
			// The second rate click pays nothing and opens no second URL, so seeds reach 110 once
			// and one OpenURL line is logged.
			game.Run("open FreeCoinsPopup", "click FreeCoinsPopup(Clone)/RateButton", "click FreeCoinsPopup(Clone)/RateButton");
			Assert.Equal(110, Game.Profile["seed"]);
			Assert.Equal(1, game.Count("OpenURL https://play.example"));
			Assert.Equal("+50", Game.Find<Text>("FreeCoinsPopup(Clone)/LoginButton/Text").text);
			Assert.True(Game.Find<Button>("FreeCoinsPopup(Clone)/LoginButton").interactable);
			Assert.True(Game.Find<Button>("FreeCoinsPopup(Clone)/InviteButton").interactable);
			Assert.False(Game.Find<Button>("FreeCoinsPopup(Clone)/ShareButton").interactable);
			game.Run("click FreeCoinsPopup(Clone)/Close", "wait 0.4", "open FreeCoinsPopup");
			Assert.Null(GameObject.Find("FreeCoinsPopup(Clone)/RateButton"));
		}
	}

	[Fact]
	public void TheLivesPopupGivesFiveLivesForARateOrAVideo()
	{
		using (Game game = new Game())
		{
			// The Video button is absent on the first opening. Rate and video each grant five
			// lives, 5 then 10, and the shop button opens the shop popup.
			game.Run("page Life");
			Assert.Null(GameObject.Find("Life/Video"));
			game.Run("click Life/Rate");
			Assert.Equal(5, Game.Profile["live"]);
			Assert.True(GameObject.Find("Map"));
			game.Answer("y");
			game.Run("page Life", "click Life/Video");
			Assert.Equal(10, Game.Profile["live"]);
			Assert.Null(GameObject.Find("Life"));
			game.Run("page Life", "click Life/Shop");
			Assert.True(GameObject.Find("ShopPopup(Clone)"));
		}
	}

	[Fact]
	public void TheLoadingScreenSwapsItsSpriteOnResize()
	{
		using (Game game = new Game())
		{
			game.Run("page Loading");
			string portrait = Game.Find<Image>("Loading/Background").sprite.name;
			Assert.StartsWith("LoadingPortrait", portrait);
			// The frame after resizing swaps in the landscape sprite whose name otherwise matches.
			game.Run("resize 1920 1080", "wait 0");
			Assert.Equal(portrait.Replace("Portrait", "Landscape"), Game.Find<Image>("Loading/Background").sprite.name);
		}
	}

	[Fact]
	public void OptionsToggleNotificationsAndMute()
	{
		using (Game game = new Game())
		{
			game.Run("open Options");
			Assert.Equal("NotificationsOn", Game.Find<Image>("Options(Clone)/Notifications").sprite.name);
			Assert.Equal("MusicOn", Game.Find<Image>("Options(Clone)/Music").sprite.name);
			game.Run("click Options(Clone)/Notifications", "click Options(Clone)/Music");
			Assert.Equal(0, PlayerPrefs.GetInt("EnableNotifications"));
			Assert.Equal("NotificationsOff", Game.Find<Image>("Options(Clone)/Notifications").sprite.name);
			Assert.True(AudioAssistant.main.mute);
			Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
			Assert.Equal("MusicOff", Game.Find<Image>("Options(Clone)/Music").sprite.name);
			game.Run("click Options(Clone)/Notifications");
			Assert.Equal(1, PlayerPrefs.GetInt("EnableNotifications"));
		}
	}

	[Fact]
	public void KeepPlayingCostsByTheCountAndAddsMovesOrTime()
	{
		using (Game game = new Game())
		{
			// With two keep-playings used, the cost is 10; the second Pay click charges nothing,
			// leaving 90, and 5 moves are added. With the profile at index 2 and a count of 9, the
			// cost is 20, taking seeds from 90 to 70, and 15 seconds are added.
			SessionAssistant.main.keepPlayingCount = 2;
			SessionAssistant.main.outOfLimit = true;
			game.Run("open OutOfMovesPopup2");
			Assert.Equal("10", Game.Find<Text>("OutOfMovesPopup2(Clone)/Cost").text);
			Assert.Equal("OutOfMoves", Game.Find<Image>("OutOfMovesPopup2(Clone)/Background").sprite.name);
			game.Run("click OutOfMovesPopup2(Clone)/Pay", "click OutOfMovesPopup2(Clone)/Pay");
			Assert.Equal(90, Game.Profile["seed"]);
			Assert.Equal(5, SessionAssistant.main.movesLeft);
			Assert.False(SessionAssistant.main.outOfLimit);
			LevelProfile.main = UnityEngine.Object.FindObjectsOfType<Level>()[2].profile;
			SessionAssistant.main.keepPlayingCount = 9;
			game.Run("wait 0.4", "open OutOfMovesPopup2", "click OutOfMovesPopup2(Clone)/Pay");
			Assert.Equal(70, Game.Profile["seed"]);
			Assert.Equal(15, SessionAssistant.main.timeLeft);
		}
	}

	[Fact]
	public void KeepPlayingOffersTheShopsWhenShort()
	{
		using (Game game = new Game())
		{
			// With 4 seeds against a cost of 5, Pay is disabled and clicking it charges nothing;
			// the coins outline shows, and FreeShop opens the free coins popup.
			Game.Profile["seed"] = 4;
			game.Run("open OutOfMovesPopup2");
			Assert.Equal("5", Game.Find<Text>("OutOfMovesPopup2(Clone)/Cost").text);
			Assert.False(Game.Find<Button>("OutOfMovesPopup2(Clone)/Pay").interactable);
			Assert.True(Game.Find<Outline>("OutOfMovesPopup2(Clone)/Coins").enabled);
			game.Run("click OutOfMovesPopup2(Clone)/Pay", "click OutOfMovesPopup2(Clone)/ShopButtons/FreeShop");
			Assert.Equal(4, Game.Profile["seed"]);
			Assert.True(GameObject.Find("FreeCoinsPopup(Clone)"));
		}
	}

	[Fact]
	public void BoostersAreBoughtForFiveSeedsOrAVideo()
	{
		using (Game game = new Game())
		{
			// Buying costs 5 seeds and equips the booster's field button. After a queued yes, the
			// video path grants the finger booster without seeds; with 4 seeds, Buy opens the shop
			// instead.
			game.Run("open UI_Booster", "click UI_Booster(Clone)/Buy");
			Assert.Equal(95, Game.Profile["seed"]);
			Assert.Equal(1, Game.Profile["rainbow"]);
			Assert.True(Game.Find<SUBoosterButton>("Field/Booster_rainbow").equiped);
			game.Run("wait 0.4", "open UI_Booster", "set UI_Booster(Clone) UI_Booster.booster finger");
			game.Answer("y");
			game.Run("click UI_Booster(Clone)/Video");
			Assert.Equal(95, Game.Profile["seed"]);
			Assert.Equal(1, Game.Profile["finger"]);
			Assert.True(GameObject.Find("BoosterFinger"));
			Game.Profile["seed"] = 4;
			game.Run("wait 0.4", "open UI_Booster", "click UI_Booster(Clone)/Buy");
			Assert.True(GameObject.Find("ShopPopup(Clone)"));
		}
	}

	[Fact]
	public void WinningRemovesLadybirdsAndSharesTheScore()
	{
		using (Game game = new Game())
		{
			game.Login();
			// The share text carries the session score and level 1, and the queued yes answers the
			// share dialog.
			SessionAssistant.main.score = 1500;
			game.Answer("y");
			game.Run("page Win", "click Win/Share");
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<Ladybird>());
			Assert.Contains("\"I've got 1500 scores at level 1! Try to beat me!\"", game.Output);
		}
	}

	[Fact]
	public void TheShopGrantsOnlyAPaidPurchase()
	{
		using (Game game = new Game())
		{
			// Clicking a package only starts a purchase, which fails here and leaves 100 seeds. A
			// success event for seeds_2 adds 200 and logs the FirstInApp event and the content
			// type; once the shop is closed, the same event adds nothing.
			game.Run("click Footer/FooterBar/Shop", "click ShopPopup(Clone)/Package2");
			Assert.Equal(100, Game.Profile["seed"]);
			Assert.Contains("Purchase failed", game.Output);
			OpenIABEventManager.PurchaseSucceeded(new Purchase("seeds_2"));
			Assert.Equal(300, Game.Profile["seed"]);
			Assert.Contains("Firebase: FirstInApp", game.Output);
			Assert.Contains("af_content_type=seeds_2", game.Output);
			game.Run("click ShopPopup(Clone)/Close", "wait 0.4");
			OpenIABEventManager.PurchaseSucceeded(new Purchase("seeds_2"));
			Assert.Equal(300, Game.Profile["seed"]);
		}
	}
}
