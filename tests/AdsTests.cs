/*
 * Runs the ad code inside a scripted Game session and checks four things: how network shares come
 * from the ads backend, how game parameters switch interstitials and the NoAds pref, when an
 * interstitial follows a won level, and that rewarded videos pay only after a full watch. Each
 * test builds its own Game in a using block. It then steps frames, runs text commands or queues
 * answers. Finally it asserts on components, prefs, profile values and counts of output lines.
 */
using CalnoTec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
	/// <summary>
	/// The chooser is read by its field name on the Advertisement_Manager singleton through
	/// Game.Field.
	/// </summary>
	static AdManagerChooser Chooser
	{
		get { return (AdManagerChooser)Game.Field(Advertisement_Manager.Instance, "AdManagerChooser"); }
	}

	[Fact]
	public void SharesComeFromTheAdsBackendAndBadRecordsAreSkipped()
	{
		// Records are split on '#' and fields on '|'. The "broken" record has no share and is
		// skipped. The expected ID list still has three slots for the three records, with the last
		// one left null.
		using (new Game(distribution: "HeyZapManager|3#broken#Other|1"))
		{
			Assert.Equal(new[] { "HeyZapManager", "Other", null }, Chooser.AdManagerIDs);
			Assert.Equal(3, Chooser.GetProportion("HeyZapManager"));
			Assert.Equal(1, Chooser.GetProportion("Other"));
			Assert.Equal(0, Chooser.GetProportion("Unknown"));
		}
	}

	[Fact]
	public void AnUnreachableAdsBackendKeepsTheInspectorShares()
	{
		using (new Game(serverUp: false))
		{
			// With the backend down, only the single network set in the inspector remains, with a
			// share of 1.
			Assert.Equal(new[] { "HeyZapManager" }, Chooser.AdManagerIDs);
			Assert.Equal(1, Chooser.GetProportion("HeyZapManager"));
		}
	}

	[Fact]
	public void GameParametersTurnInterstitialsOnAndArePolledEvery600Seconds()
	{
		using (Game game = new Game(parameters: "ads|1"))
		{
			Assert.True(Advertisement_Manager.Instance.EnableInterstitial);
			Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
			Assert.True(HeyZapManager.Instance.enabled);
			// The count stays at the one request made at start until 600 seconds have passed. The
			// next two steps cross that mark and add a second request.
			game.Frames(599, 1);
			Assert.Equal(1, game.Count("gameParameters.php"));
			game.Frames(2, 1);
			Assert.Equal(2, game.Count("gameParameters.php"));
		}
	}

	[Fact]
	public void OtherGameParametersTurnAdsOffAndAZeroShareDisablesTheNetwork()
	{
		// The inspector hook runs before start-up and gives the only network a share of 0. The
		// test expects that network's component to end up disabled.
		using (new Game(parameters: "ads|0", inspector: () => Chooser.AdDistribution.Proportion = new[] { 0 }))
		{
			Assert.False(Advertisement_Manager.Instance.EnableInterstitial);
			Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
			Assert.False(HeyZapManager.Instance.enabled);
		}
	}

	[Fact]
	public void WinningALevelShowsAnInterstitialAfterTheStarDelay()
	{
		using (Game game = new Game())
		{
			Game.Profile.SetScore(5, 6000);
			LevelProfile.main = Object.FindObjectsOfType<Level>()[4].profile;
			// Shown without a command, whose frame would count its real time toward the star delay.
			UIAssistant.main.ShowPage("Win");
			Button next = Game.Find<Button>("Win/Next");
			// At 1.8 seconds the star delay is still running, so Next stays locked and nothing is
			// shown. At 2.0 seconds the button unlocks and exactly one interstitial is shown and
			// tracked.
			game.Frames(1.8f);
			Assert.False(next.interactable);
			Assert.Equal(0, game.Count("Firebase: Interstitial"));
			game.Frames(0.2f);
			Assert.True(next.interactable);
			Assert.Equal(1, game.Count("Heyzap: show interstitial"));
			Assert.Equal(1, game.Count("Firebase: Interstitial"));
		}
	}

	[Fact]
	public void NoInterstitialBeforeStartShowAdsAtLevel()
	{
		using (Game game = new Game())
		{
			// Level index 1 comes before the level where ads begin, so the Win page unlocks Next
			// at once and a direct ShowInterstitial call shows nothing.
			LevelProfile.main = Object.FindObjectsOfType<Level>()[1].profile;
			game.Run("page Win");
			Assert.True(Game.Find<Button>("Win/Next").interactable);
			game.Frames(3);
			Advertisement_Manager.Instance.ShowInterstitial(2);
			Assert.Equal(0, game.Count("Heyzap: show interstitial"));
		}
	}

	[Fact]
	public void ARewardedVideoPaysOnlyWhenWatchedToTheEndWhateverTheNetworksShare()
	{
		// The network's share is 0, yet the rewarded video still runs. This shows that the share
		// does not gate rewarded videos.
		using (Game game = new Game(inspector: () => Chooser.AdDistribution.Proportion = new[] { 0 }))
		{
			game.Run("open FreeCoinsPopup");
			// A "n" answer stands for a video left before its end: the seed stays at 100. A "y"
			// answer adds 20, giving 120, and is tracked as complete.
			game.Answer("n");
			game.Run("click FreeCoinsPopup(Clone)/VideoRewardButton");
			Assert.Equal(100, Game.Profile["seed"]);
			game.Answer("y");
			game.Run("click FreeCoinsPopup(Clone)/VideoRewardButton");
			Assert.Equal(120, Game.Profile["seed"]);
			Assert.Contains("Firebase: VideoReward rewardType=Gems complete=True", game.Output);
		}
	}

	[Fact]
	public void TheVideoButtonWaitsUntilAnAdIsReady()
	{
		using (Game game = new Game())
		{
			// The listener is cleared and the one ready ad is shown with a "n" answer. This leaves
			// no ad ready, so the button starts disabled until Fetch loads another.
			Heyzap.HZIncentivizedAd.SetDisplayListener(null);
			game.Answer("n");
			Heyzap.HZIncentivizedAd.Show();
			game.Run("open UI_Booster");
			Button video = Game.Find<Button>("UI_Booster(Clone)/Video");
			game.Frames(1);
			Assert.False(video.interactable);
			Heyzap.HZIncentivizedAd.Fetch();
			game.Frames(0.1f);
			Assert.True(video.interactable);
		}
	}
}
