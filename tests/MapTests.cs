/*
 * Checks the level map, the level start page, daily rewards, notification scheduling, OneAudience
 * start-up and ShuffledDistribution. Most tests set the profile or player prefs, run click
 * commands and read scene objects by path; the last test needs no Game.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
	[Fact]
	public void LevelsOpenUpToTheCurrentLevelAndALevelShowsItsStartPage()
	{
		using (Game game = new Game())
		{
			// With current level 3, levels up to 3 are clickable and level 4 is not, and
			// teleporting puts the map's character at y 450.
			Game.Profile.current_level = 3;
			LevelMap.main.UpdateMap();
			LevelMap.main.TeleportToCharacter();
			Assert.True(Game.Find<Button>("Levels/Level3").interactable);
			Assert.False(Game.Find<Button>("Levels/Level4").interactable);
			Assert.Equal(450, GameObject.Find("Levels/CharacterMap").transform.position.y);
			// Opening a level sets LevelProfile.main's level and swaps the map and footer bar for
			// the LevelTarget page; Back restores both.
			game.Run("click Levels/Level2");
			Assert.Equal(2, LevelProfile.main.level);
			Assert.True(GameObject.Find("LevelTarget"));
			Assert.Null(GameObject.Find("Map"));
			Assert.Null(GameObject.Find("Footer/FooterBar"));
			game.Run("click LevelTarget/Back");
			Assert.True(GameObject.Find("Map"));
			Assert.True(GameObject.Find("Footer/FooterBar"));
		}
	}

	[Fact]
	public void TheLevelTargetShowsTheCountAndStarScorePerTargetKind()
	{
		using (Game game = new Game())
		{
			// Level 5 is made current so levels 1 to 5 can all be clicked.
			Game.Profile.current_level = 5;
			LevelMap.main.UpdateMap();
			// Target counts for levels 1 to 4, empty where a level shows no count; the target
			// score is 1000 per level number, so level 3 shows 3000.
			string[] expected = { "3", "2", "2", "" };
			for (int level = 1; level <= 4; level++)
			{
				game.Run("click Levels/Level" + level);
				Assert.Equal(expected[level - 1], Game.Find<Text>("LevelTarget/TargetAmount").text);
				Assert.Equal((1000 * level).ToString(), Game.Find<Text>("LevelTarget/TargetScore").text);
				game.Run("click LevelTarget/Back");
			}
			game.Run("click Levels/Level5");
			// Level 5 shows no count or plus sign and a score of 15000, off the 1000-per-level
			// pattern.
			Assert.Null(GameObject.Find("LevelTarget/TargetAmount"));
			Assert.Null(GameObject.Find("LevelTarget/Plus"));
			Assert.Equal("15000", Game.Find<Text>("LevelTarget/TargetScore").text);
		}
	}

	[Fact]
	public void DailyRewardsAreClaimedAndReopenAfterTheDaysPass()
	{
		using (new Game())
		{
			// The prefs key is the name plus SavedDay. A saved day after today keeps the reward
			// closed; once today reaches it, the reward reopens and the saved day moves 3 days on,
			// the constructor's second argument.
			DailyRewardController controller = new DailyRewardController("Test", 3);
			Assert.True(controller.IsRewardAvaiableToday);
			controller.DisableRewardAvailability();
			Assert.False(controller.IsRewardAvaiableToday);
			PlayerPrefs.SetString("TestSavedDay", DateTime.Today.AddDays(1).ToString());
			controller.Update();
			Assert.False(controller.IsRewardAvaiableToday);
			PlayerPrefs.SetString("TestSavedDay", DateTime.Today.ToString());
			controller.Update();
			Assert.True(controller.IsRewardAvaiableToday);
			Assert.Equal(DateTime.Today.AddDays(3).ToString(), PlayerPrefs.GetString("TestSavedDay"));
		}
	}

	[Fact]
	public void NotificationsAreScheduledFromStartAtLevelWhenEnabled()
	{
		using (new Game())
		{
			Assert.Empty(UTNotifications.Manager.Instance.Scheduled);
			LevelProfile.main = UnityEngine.Object.FindObjectsOfType<Level>()[9].profile;
			Notifications_Manager.instance.AddScheduleNotification(1, 2);
			Assert.Contains("Lives", UTNotifications.Manager.Instance.Scheduled[2]);
			// With EnableNotifications at 0 the next schedule adds nothing, and cancelling empties
			// the map.
			PlayerPrefs.SetInt("EnableNotifications", 0);
			Notifications_Manager.instance.AddScheduleNotification(2, 3);
			Assert.False(UTNotifications.Manager.Instance.Scheduled.ContainsKey(3));
			Notifications_Manager.instance.CancellNotifications();
			Assert.Empty(UTNotifications.Manager.Instance.Scheduled);
		}
	}

	[Fact]
	public void OneAudienceStartsWithTheAppKeyOrLogsTheMissingComponent()
	{
		using (Game game = new Game())
		{
			Assert.Contains("OneAudience: init match3-audience-key", game.Output);
			// A manager on an object with no other component logs the missing component on its
			// first frame.
			new GameObject("Bare").AddComponent<OneAudienceManager>();
			game.Frames(0.1f);
			Assert.Contains("OneAudienceUnity Component not attached to Gameobject", game.Output);
		}
	}

	[Fact]
	public void TheShuffledDistributionDrawsEachIndexByItsShare()
	{
		// Shares 3, 0 and 1 sum to 4, so 12 draws come out exactly 9, 0 and 3. A zero share is
		// never drawn, and all-zero shares make nextIndex return -1.
		ShuffledDistribution distribution = new ShuffledDistribution { Proportion = new[] { 3, 0, 1 } };
		distribution.GenerateDistribution();
		int[] drawn = new int[3];
		for (int i = 0; i < 12; i++)
		{
			drawn[distribution.nextIndex()]++;
		}
		Assert.Equal(new[] { 9, 0, 3 }, drawn);
		distribution.Proportion = new[] { 0 };
		distribution.GenerateDistribution();
		Assert.Equal(-1, distribution.nextIndex());
	}
}
